// Stand-in for the host SDK (VideoOS.Platform.Client): how an overlay is shown on a camera view.
namespace VideoOS.Platform.Client
{
    public class ActiveElementsOverlayRenderParameters
    {
    }
}
