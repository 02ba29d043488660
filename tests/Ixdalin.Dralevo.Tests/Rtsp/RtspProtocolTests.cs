using Ixdalin.Dralevo.Rtsp.Common.Exceptions;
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
            const string reply = "RTSP/1.0 200 OK\r\nCSeq: 2\r\nContent-Type: application/sdp\r\nContent-Length: 5\r\n\r\nv=0\r\n";

            Assert.Null(RtspSerializer.TryDeserialize<Response>(reply.Substring(0, 30), out _, out bool noHeaderEnd));
            Assert.Null(RtspSerializer.TryDeserialize<Response>(reply.Substring(0, reply.Length - 2), out _, out bool shortBody));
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
        public void MalformedSdpLineIsRefused()
        {
            Assert.Throws<RtspException>(() => SdpParser.Parse("v=0\r\nm=application 0\r\n"));
            Assert.Throws<RtspException>(() => SdpParser.Parse(" "));
        }
    }
}
