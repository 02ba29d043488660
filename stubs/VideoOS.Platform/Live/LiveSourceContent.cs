// Stand-in for the host SDK (VideoOS.Platform.Live): one frame of a live source.
namespace VideoOS.Platform.Live
{
    public class LiveSourceContent
    {
        public byte[] Content { get; set; }
    }
}
