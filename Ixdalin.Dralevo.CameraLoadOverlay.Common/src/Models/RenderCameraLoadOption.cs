namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.Models
{
    /// <summary>
    /// When the overlay is shown.
    /// </summary>
    public enum RenderCameraLoadOption
    {
        Always,
        InView,
        Never,
    }
}
