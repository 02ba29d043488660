// Stand-in for the host SDK (VideoOS.Platform.Messaging): a message bar text for the Smart Client.
namespace VideoOS.Platform.Messaging
{
    public class SmartClientMessageData
    {
        public object MessageId { get; set; }
        public string Message { get; set; }
        public bool IsClosable { get; set; }
        public SmartClientMessageDataType MessageType { get; set; }
    }
}
