using Ixdalin.Dralevo.CameraLoadOverlay.Common.Helpers;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.RcpPlusCommandBuilder;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CameraLoadOverlay
{
    public class RcpHelperTests
    {
        [Fact]
        public void LoadRequestIsTheQueryStringOfTheRcpCommand()
        {
            Assert.Equal("command=0x0cb5&type=P_OCTET&direction=READ&num=1",
                RcpHelper.GetCgiQueryString(0x0CB5U, PayloadTypes.P_OCTET, Direction.READ, 1));
        }

        [Fact]
        public void LoadReplyGivesEachCpusPartsAndEachSdCardsLoad()
        {
            // Two CPUs (15/5/30 % and 20/10/40 %), then one SD card at 50 %.
            CameraLoadData? load = RcpHelper.ParseResponse(Reply("P_OCTET", "<str>0x020f051e140a2832</str>"));

            Assert.NotNull(load);
            Assert.Equal(new[] { new CpuLoadData(0.15, 0.05, 0.3), new CpuLoadData(0.2, 0.1, 0.4) }, load!.CpuLoads);
            Assert.Equal(new[] { 0.5 }, load.SdLoads);
        }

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
