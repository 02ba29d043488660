/*
 * Checks that the overlay's setting enums turn into descriptors carrying their display text, and
 * that a descriptor turns back into its own value.
 */
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Extensions;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CameraLoadOverlay
{
    public class EnumExtensionsTests
    {
        [Fact]
        public void ChoicesShowTheirStringsAndComeBackAsTheirValue()
        {
            // The descriptor's ToString gives the display text, not the enum name.
            Assert.Equal("Top right", OverlayPosition.TopRight.ToDescriptor().ToString());
            Assert.Equal("Only in view", RenderCameraLoadOption.InView.ToDescriptor().Description);
            Assert.Equal("1 Sec", UpdateInterval.OneSecond.ToDescriptor().Description);
            Assert.Equal("5 Secs", UpdateInterval.FiveSeconds.ToDescriptor().Description);
            // ToEnum round-trips the descriptor to the value it came from.
            Assert.Equal(RenderingOption.DetailedCpu, RenderingOption.DetailedCpu.ToDescriptor().ToEnum());
        }
    }
}
