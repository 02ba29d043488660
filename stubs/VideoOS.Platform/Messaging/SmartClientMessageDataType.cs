// Stand-in for the host SDK (VideoOS.Platform.Messaging): the kind of a message bar text.
namespace VideoOS.Platform.Messaging
{
    public enum SmartClientMessageDataType
    {
        Warning
    }
}
