/*
 * Checks the RTSP layer the client relies on. TryDeserialize returns null with its out flag set
 * until the headers and the Content-Length body have arrived, then parses the reply and hands back
 * whatever follows it. Deserialize refuses a reply without CSeq or with an unknown status. Digest
 * checks and SDP parsing reject bad input.
 */
using System;
using System.Net;
using System.Security.Cryptography;
using Ixdalin.Dralevo.Rtsp.Common;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Exceptions;
using Ixdalin.Dralevo.Rtsp.Common.Requests;
using Ixdalin.Dralevo.Rtsp.Common.Responses;
using Ixdalin.Dralevo.Rtsp.Common.Rtsp;
using Ixdalin.Dralevo.Rtsp.Common.Sdp;
using Xunit;

namespace Ixdalin.Dralevo.Tests.Rtsp
{
    /// <summary>
    /// Rules of 014's protocol code that the client's jobs rest on.
    /// </summary>
    public class RtspProtocolTests
    {
        [Fact]
        public void TryDeserializeWaitsForTheWholeReplyAndLeavesWhatFollows()
        {
            // Content-Length 5 matches the body "v=0\r\n" exactly, so the reply is complete only
            // with its last character.
            const string reply = "RTSP/1.0 200 OK\r\nCSeq: 2\r\nContent-Type: application/sdp\r\nContent-Length: 5\r\n\r\nv=0\r\n";

            // The first 30 characters end inside the Content-Type header, before the blank line
            // that closes the headers.
            Assert.Null(RtspSerializer.TryDeserialize<Response>(reply.Substring(0, 30), out _, out bool noHeaderEnd));
            // Dropping the last two characters leaves 3 of the 5 body bytes.
            Assert.Null(RtspSerializer.TryDeserialize<Response>(reply.Substring(0, reply.Length - 2), out _, out bool shortBody));
            // Bytes after a complete reply must come back untouched in the out string and must not
            // be read as body.
            var whole = RtspSerializer.TryDeserialize<DescribeResponse>(reply + "$\u0000\u0000\u000c", out string left, out bool more);

            Assert.True(noHeaderEnd && shortBody);
            Assert.False(more);
            Assert.Equal("$\u0000\u0000\u000c", left);
            Assert.Equal(2u, whole.Header.CSeq);
            Assert.Equal("v=0\r\n", whole.Body.Content);
        }

        [Fact]
        public void ReplyWithoutCSeqOrWithUnknownStatusIsRefused()
        {
            Assert.Throws<RtspException>(() => RtspSerializer.Deserialize<Response>("RTSP/1.0 200 OK\r\nSession: 1\r\n\r\n"));
            Assert.Throws<RtspException>(() => RtspSerializer.Deserialize<Response>("RTSP/1.0 299 Odd\r\nCSeq: 1\r\n\r\n"));
        }

        [Fact]
        public void DigestCheckCountsOnlyAcceptedRequests()
        {
            var digest = new DigestAuthentication(new[] { new NetworkCredential("user", "pass") }, "realm");
            var challenge = digest.Response;
            var uri = new Uri("rtsp://127.0.0.1/camera");
            Request Signed(string password, uint nc, string cnonce)
            {
                using var md5 = MD5.Create();
                // The digest is computed with the password given, so a wrong password yields a
                // response the check must reject.
                string response = DigestAuthentication.CalcResponse(md5, "user", challenge.Realm, password, RtspMethod.DESCRIBE, uri.ToString(), challenge.Nonce, nc, cnonce, "auth");
                var request = new DescribeRequest(uri, nc, "application/sdp", null);
                var authorization = new DigestAuthorizationRequest("user", challenge.Realm, challenge.Nonce, uri.ToString(), "auth", nc, cnonce, response, challenge.Opaque);
                return request with { Header = request.Header with { Authorization = authorization } };
            }

            // The refused request with nc 1 must not use up that count: a later nc 1 with the
            // right password is still accepted, and then nc 2.
            Assert.False(digest.Check(Signed("wrong", 1, "a")));
            Assert.True(digest.Check(Signed("pass", 1, "b")));
            Assert.True(digest.Check(Signed("pass", 2, "c")));
        }

        [Fact]
        public void MalformedSdpLineIsRefused()
        {
            // An m= line with too few fields and a blank document are both errors, not empty
            // results.
            Assert.Throws<RtspException>(() => SdpParser.Parse("v=0\r\nm=application 0\r\n"));
            Assert.Throws<RtspException>(() => SdpParser.Parse(" "));
        }
    }
}
