// Stand-in for the host SDK (VideoOS.Platform.Messaging): a message id for the receivers of one
// window. The stand-in has one window, so it delivers by message id.
using VideoOS.Platform.Client;

namespace VideoOS.Platform.Messaging
{
    public class WindowFilter : MessageIdFilter
    {
        public WindowFilter(string messageId, WindowInformation windowInformation) : base(messageId)
        {
        }
    }
}
