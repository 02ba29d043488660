namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Models
{
    /// <summary>
    /// The overlay settings that the settings panel saves and every overlay applies.
    /// </summary>
    public class CameraLoadOverlaySettings
    {
        public RenderCameraLoadOption RenderCameraLoadOption { get; set; } = RenderCameraLoadOption.Always;

        public RenderingOption RenderingOption { get; set; } = RenderingOption.SummarizedCpuAndSd;

        public OverlayPosition OverlayPosition { get; set; } = OverlayPosition.TopLeft;

        /// <summary>
        /// One second, the interval the scheduler starts with.
        /// </summary>
        public UpdateInterval UpdateInterval { get; set; } = UpdateInterval.OneSecond;
    }
}
