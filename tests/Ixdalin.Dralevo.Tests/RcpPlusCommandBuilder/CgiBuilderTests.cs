/*
 * Pins the RCP+ CGI request text built by CgiBuilder and the reply parsing in
 * PayloadTypesExtension. Query parameters come in a fixed order, payloads are written as hex or
 * escaped by type, and replies are read by the type element they carry, with an err element raised
 * as RcpErrorException.
 */
using System;
using Ixdalin.Dralevo.RcpPlusCommandBuilder;
using Xunit;

namespace Ixdalin.Dralevo.Tests.RcpPlusCommandBuilder
{
    public class CgiBuilderTests
    {
        [Fact]
        public void RequestUriFromOpCodeCarriesTagTypeAndDirection()
        {
            var uri = new CgiBuilder(OpCodes.GetConfHdSizeMb).GetRelativeCgiUri();

            // A read op code with no payload, session or num adds only command, type and
            // direction, with the command as 0x and four hex digits.
            Assert.Equal("/rcp.xml?command=0x0000&type=T_DWORD&direction=READ", uri.ToString());
        }

        [Fact]
        public void RequestUriFromRawTagCarriesNumSessionAndPayload()
        {
            var builder = new CgiBuilder(0x0a10, PayloadTypes.P_OCTET, Direction.WRITE) { NumId = 2, SessionId = 77 }
                .SetPayload(new byte[] { 0x0a, 0xff });

            Assert.Equal(OpCodesExtension.OpCodeFrom(0x0a10, PayloadTypes.P_OCTET, Direction.WRITE), builder.OpCode);
            // sessionid comes before num although NumId is set first, and the two bytes become one
            // hex string, 0x0aff.
            Assert.Equal("/rcp.xml?command=0x0a10&type=P_OCTET&direction=WRITE&sessionid=77&num=2&payload=0x0aff",
                builder.GetRelativeCgiUri().ToString());
        }

        [Fact]
        public void StringPayloadStaysOneEscapedQueryValue()
        {
            var builder = new CgiBuilder(0x0a10, PayloadTypes.P_STRING, Direction.WRITE).SetPayload("a&num=3 b%");

            // Escaping &, =, space and % keeps the text from adding a second num parameter or
            // breaking the query.
            Assert.Equal("/rcp.xml?command=0x0a10&type=P_STRING&direction=WRITE&payload=a%26num%3D3%20b%25",
                builder.GetRelativeCgiUri().ToString());
        }

        [Fact]
        public void PayloadOfAnotherTypeThanTheOpCodesIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new CgiBuilder(OpCodes.GetConfHdSizeMb).SetPayload(5));
        }

        [Fact]
        public void ReplyIsReadAsTheTypeItNames()
        {
            const string reply = "<rcp><command><hex>0x0a10</hex></command><type>T_DWORD</type><direction>READ</direction>" +
                                 "<result><dec>4096</dec><hex>0x1000</hex></result></rcp>";

            // The reply names T_DWORD, so the result comes back as the ulong 4096.
            Assert.Equal(4096UL, PayloadTypesExtension.GetCommandResult(reply));
        }

        [Fact]
        public void FlagReplyReadsDec()
        {
            Assert.Equal(true, PayloadTypesExtension.GetCommandResult("<rcp><type>F_FLAG</type><result><dec>1</dec></result></rcp>"));
            Assert.Equal(false, PayloadTypesExtension.GetCommandResult("<rcp><type>F_FLAG</type><result><dec>0</dec></result></rcp>"));
        }

        [Fact]
        public void ErrorReplyThrowsWithItsError()
        {
            var e = Assert.Throws<RcpErrorException>(() =>
                PayloadTypesExtension.GetCommandResult("<rcp><type>T_INT</type><result><err>0x40</err></result></rcp>"));

            Assert.Equal(RcpErrors.RCP_ERROR_INVALID_CMD, e.Error);
        }

        [Fact]
        public void UnicodeHexStopsAtTheFirstZeroUnit()
        {
            // Each unit is four hex digits after 0x, with spaces between them; 0041 and 0042 give
            // AB, and the 0000 unit ends the string, so 0043 is dropped.
            Assert.Equal("AB", PayloadTypesExtension.PUnicodeToString("0x0041 0042 0000 0043"));
            Assert.Throws<ArgumentException>(() => PayloadTypesExtension.PUnicodeToString("0x004"));
        }

        [Fact]
        public void OctetHexBecomesBytes()
        {
            Assert.Equal(new byte[] { 0x0a, 0xff }, PayloadTypesExtension.POctetToByteArray("0x0a ff"));
            // Each byte takes two hex digits, so an odd count such as 0af is refused.
            Assert.Throws<ArgumentException>(() => PayloadTypesExtension.POctetToByteArray("0x0af"));
        }
    }
}
