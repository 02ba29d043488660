// Stand-in for the host SDK (VideoOS.Platform.Messaging): a message id from the playback controller
// of one window. The stand-in has one controller, so it delivers by message id.
using VideoOS.Platform.Client;

namespace VideoOS.Platform.Messaging
{
    public class PlaybackControllerFilter : MessageIdFilter
    {
        public PlaybackControllerFilter(string messageId, WindowInformation windowInformation) : base(messageId)
        {
        }
    }
}
