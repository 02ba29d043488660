/*
 * Feeds RcpHelper.ParseResponse RCP+ XML replies to the load command and checks that unusable
 * replies give null.
 */
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Helpers;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CameraLoadOverlay
{
    public class RcpHelperTests
    {
        /// <summary>
        /// One row carries a T_OCTET decimal result, the other a P_OCTET result wrapped in str;
        /// neither parses into load data.
        /// </summary>
        [Theory]
        [InlineData("T_OCTET", "<dec>7</dec>")]
        [InlineData("P_OCTET", "<str>0x020f051e</str>")]
        public void ReplyWithoutAWholeLoadByteStringGivesNoData(string type, string result)
        {
            Assert.Null(RcpHelper.ParseResponse(Reply(type, result)));
        }

        private static string Reply(string type, string result) =>
            $"<rcp><command><hex>0x0cb5</hex></command><type>{type}</type><direction>READ</direction><result>{result}</result></rcp>";
    }
}
