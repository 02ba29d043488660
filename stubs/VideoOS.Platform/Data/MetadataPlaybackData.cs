// Stand-in for the host SDK (VideoOS.Platform.Data): one recorded metadata record (held, not read).
namespace VideoOS.Platform.Data
{
    public class MetadataPlaybackData
    {
    }
}
