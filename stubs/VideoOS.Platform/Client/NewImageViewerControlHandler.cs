// Stand-in for the host SDK (VideoOS.Platform.Client): told when the Smart Client opens a camera view.
namespace VideoOS.Platform.Client
{
    public delegate void NewImageViewerControlHandler(ImageViewerAddOn imageViewerAddOn);
}
