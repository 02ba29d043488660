// Stand-in for the host SDK (VideoOS.Platform.Client): where an overlay sits on a camera view.
namespace VideoOS.Platform.Client
{
    public enum OverlayPlacement
    {
        TopLeft
    }
}
