/*
 * Builds Digest Authorization values for RTSP requests from a stored credential and the server's
 * Digest challenge. Initialize must supply the challenge before Authorize is called. Each
 * Authorize call raises the shared nonce count and takes a new client nonce from RandomHelper. It
 * then hashes these values with the single MD5 instance through DigestAuthentication.CalcResponse
 * and packages them into a DigestAuthorizationRequest. Dispose releases that MD5 instance.
 */
using Ixdalin.Dralevo.Rtsp.Common;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Random;
using Ixdalin.Dralevo.Rtsp.Common.Requests;
using System;
using System.Net;
using System.Security.Cryptography;

namespace Ixdalin.Dralevo.Rtsp.Client
{
    internal sealed class DigestClientAuthentication : IDisposable
    {
        private readonly MD5 md5 = MD5.Create();

        private readonly NetworkCredential credential;
        /// <summary>
        /// Persists across Authorize calls and is not reset by Initialize, so the first request
        /// sends 1, the second 2, and so on.
        /// </summary>
        private uint nonceCount;

        private DigestWwwAuthenticateResponse? wwwAuthenticate;

        public DigestClientAuthentication(NetworkCredential credential)
        {
            this.credential = credential ?? throw new ArgumentNullException(nameof(credential));
        }

        public bool Initialized => wwwAuthenticate != null;

        /// <summary>
        /// Replaces any earlier challenge, but the nonce count keeps counting from its current
        /// value.
        /// </summary>
        public void Initialize(DigestWwwAuthenticateResponse digestWwwAuthenticateResponse)
        {
            wwwAuthenticate = digestWwwAuthenticateResponse;
        }

        public DigestAuthorizationRequest Authorize(Request request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (wwwAuthenticate == null)
            {
                throw new InvalidOperationException("Has to be initialized");
            }

            // Incremented before hashing so the same count appears in both the hash and the
            // returned header.
            nonceCount++;
            var cnonce = RandomHelper.GetHexString(8);

            // Only the URI's absolute path is hashed, and that same path is sent as the digest uri
            // below so client and server hash an identical value.
            var response = DigestAuthentication.CalcResponse(
                md5,
                credential.UserName, wwwAuthenticate.Realm, credential.Password, 
                request.RequestLine.Method, request.RequestLine.Uri.AbsolutePath,
                wwwAuthenticate.Nonce, nonceCount, cnonce, wwwAuthenticate.QualityOfProtection);

            return new DigestAuthorizationRequest(
                credential.UserName,
                wwwAuthenticate.Realm,
                wwwAuthenticate.Nonce,
                request.RequestLine.Uri.AbsolutePath,
                wwwAuthenticate.QualityOfProtection,
                nonceCount,
                cnonce,
                response,
                wwwAuthenticate.Opaque);
        }

        public void Dispose()
        {
            md5.Dispose();
        }
    }
}
