// Stand-in for the host SDK (VideoOS.Platform.Messaging): a message with its id and data.
namespace VideoOS.Platform.Messaging
{
    public class Message
    {
        public Message(string messageId, object data = null)
        {
            MessageId = messageId;
            Data = data;
        }

        public string MessageId { get; }
        public object Data { get; }
    }
}
