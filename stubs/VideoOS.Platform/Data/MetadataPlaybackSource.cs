// Stand-in for the host SDK (VideoOS.Platform.Data): recorded metadata of a device (held, not read).
namespace VideoOS.Platform.Data
{
    public class MetadataPlaybackSource
    {
    }
}
