using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Random;
using System.Net;
using Ixdalin.Dralevo.Rtsp.Common.Requests;

namespace Ixdalin.Dralevo.Rtsp.Common;

/// <summary>
/// Represents a Digest authentication challenge and validation
/// </summary>
public class DigestAuthentication
{
    /// <summary>
    /// Looked up by user name on each check; more than one credential with the same name makes the
    /// lookup throw.
    /// </summary>
    private readonly IEnumerable<NetworkCredential> credentials;

    // Digest authentication (RFC 2617) uses MD5 for the response value.
    // The server nonce is created once per DigestAuthentication instance.
    private readonly MD5 md5 = MD5.Create();

    // The nc (Nonce Count) increments on every request that passes the check.
    private uint nonceCount;

    // The client nonce of the last accepted request. A client must generate
    // a new cnonce per request, so a repeated cnonce is rejected.
    private string previousClientNonce = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="DigestAuthentication" /> class
    /// </summary>
    /// <param name="credentials">
    /// The credentials
    /// </param>
    /// <param name="realm">
    /// The realm
    /// </param>
    public DigestAuthentication(IEnumerable<NetworkCredential> credentials, string realm)
    {
        this.credentials = credentials;
        // Opaque and nonce are fixed for the life of this instance, so every client is checked
        // against the same challenge.
        var nonce = RandomHelper.GetHexString(34);
        var opaque = RandomHelper.GetHexString(32);
        // Both qop options are offered, but Check accepts only "auth"; a request using "auth-int"
        // is always rejected.
        this.Response = new DigestWwwAuthenticateResponse(realm, "auth,auth-int", nonce, opaque);
    }

    /// <summary>
    /// Gets the Digest WWW-Authenticate challenge.
    /// </summary>
    public DigestWwwAuthenticateResponse Response { get; }

    /// <summary>
    /// Calculates the response as defined in RFC 2617 from the method and the
    /// digest-uri-value.
    /// </summary>
    /// <param name="md5">
    /// The md5 algorithm.
    /// </param>
    /// <param name="username">
    /// The username.
    /// </param>
    /// <param name="realm">
    /// The realm.
    /// </param>
    /// <param name="password">
    /// The password.
    /// </param>
    /// <param name="method">
    /// The method.
    /// </param>
    /// <param name="uri">
    /// The uri.
    /// </param>
    /// <param name="nonce">
    /// The nonce.
    /// </param>
    /// <param name="nc">
    /// The nc.
    /// </param>
    /// <param name="cnonce">
    /// The cnonce.
    /// </param>
    /// <param name="qop">
    /// The quality of protection parameter.
    /// </param>
    /// <returns>
    /// The digest value.
    /// </returns>
    public static string CalcResponse(
        MD5 md5,
        string username,
        string realm,
        string password,
        RtspMethod method,
        string uri,
        string nonce,
        uint nc,
        string cnonce,
        string qop)
    {       
        if (md5 == null)
        {
            throw new ArgumentNullException(nameof(md5));
        }

        // HA1 is MD5 of "username:realm:password" and HA2 is MD5 of "method:uri", each as
        // lowercase hex.
        var ha1 = CalcHash(md5, username + ":" + realm + ":" + password);
        var ha2 = CalcHash(md5, $"{method}:{uri}");

        // nonce-count = "nc-value"
        // "nc-value  = 8LHEX; Hex numbers MUST be lowercase
        return CalcHash(md5, $"{ha1}:{nonce}:{nc:x8}:{cnonce}:{qop}:{ha2}");
    }

    /// <summary>
    /// Checks the request from the client for validity
    /// </summary>
    /// <param name="request">
    /// The request
    /// </param>
    /// <returns>
    /// True if the request is valid, otherwise false
    /// </returns>
    public bool Check(Request request)
    {
        if (request == null)
        {
            throw new ArgumentNullException(nameof(request));
        }

        var auth = request.Header.Authorization;
        if (auth == null)
        {
            return false;
        }

        // A request fails here before any counter or stored cnonce changes, so a rejected request
        // does not use up a nonce count.
        if (auth.Nonce != this.Response.Nonce
            || auth.QualityOfProtection != "auth"
            || auth.Realm != this.Response.Realm
            || auth.Opaque != this.Response.Opaque
            || auth.ClientNonce == this.previousClientNonce)
        {
            return false;
        }

        // Validate the nonce-count (sequential, one steps per request)
        // The client's nc must follow the server count exactly: after two accepted requests the
        // next one must carry nc 3. A rejected request leaves the count and the stored cnonce as
        // they were.
        if (auth.NonceCount != this.nonceCount + 1)
        {
            return false;
        }

        // Validate the cnonce/nc digest and check for matching response value
        var credential = this.credentials.SingleOrDefault(c => c.UserName == auth.Username);
        if (credential == null)
        {
            return false;
        }

        // The server's next count, not the client's value, goes into the digest; the comparison
        // above ensures the two are equal.
        var response = CalcResponse(
            this.md5,
            auth.Username,
            auth.Realm,
            credential.Password,
            request.RequestLine.Method,
            auth.Uri,
            auth.Nonce,
            this.nonceCount + 1,
            auth.ClientNonce,
            auth.QualityOfProtection);

        // Ordinal string comparison; the expected value is always lowercase hex, so an uppercase
        // response from the client fails.
        if (auth.Response != response)
        {
            return false;
        }

        this.nonceCount++;
        this.previousClientNonce = auth.ClientNonce;
        return true;
    }

    /// <summary>
    /// Calculates the MD5 hash of the data
    /// </summary>
    /// <param name="md5">
    /// The md5
    /// </param>
    /// <param name="data">
    /// The data.
    /// </param>
    /// <returns>
    /// The hash of data (in hex format).
    /// </returns>
    private static string CalcHash(MD5 md5, string data)
    {
        var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(data));
        var sBuilder = new StringBuilder();

        // Loop through each byte of the hashed data
        // and format each one as a hexadecimal string.
        for (var i = 0; i < hash.Length; i++)
        {
            // "x2" keeps leading zeros, so a 16-byte MD5 always gives 32 hex characters.
            sBuilder.Append(hash[i].ToString("x2", CultureInfo.InvariantCulture));    // lowercase
        }

        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}
