using System.Linq;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CameraConfiguration
{
    /// <summary>The pages the web-page tabs show and the right each needs (jobs 1 and 3).</summary>
    public class FirmwarePagesTests
    {
        private readonly DefaultFirmwareWebpageConfigService service =
            new DefaultFirmwareWebpageConfigService(NullLogger<DefaultFirmwareWebpageConfigService>.Instance);

        [Fact]
        public void EachSectionHasItsPagesUnderItsRight()
        {
            var video = service.GetFirmwarePageSetup(NavigationSection.Video);
            Assert.Equal(7, video.Count);
            Assert.All(video, p => Assert.Equal(UserRights.AllowVideoConfig, p.AccessRight));
            Assert.Equal("Display Stamping", video[0].PageLabel);
            Assert.Equal("singlepage.htm#page_privacymask", video[6].PageExtension);

            var hardware = service.GetFirmwarePageSetup(NavigationSection.Hardware);
            Assert.Equal(new[] { "LensWizard", "Position", "NetworkServices", "Overview", "Licenses" }, hardware.Select(p => p.PageIdentifier));
            Assert.All(hardware, p => Assert.Equal(UserRights.AllowHardwareConfig, p.AccessRight));
            Assert.All(hardware, p => Assert.False(string.IsNullOrEmpty(p.PageLabel)));
            Assert.Equal("backfocus.htm", hardware[0].PageExtension);

            // A section with no pages, such as the microphone's, hides its tab.
            Assert.Empty(service.GetFirmwarePageSetup(NavigationSection.AudioIn));
        }
    }
}
