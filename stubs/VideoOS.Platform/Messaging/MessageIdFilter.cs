// Stand-in for the host SDK (VideoOS.Platform.Messaging): which messages a receiver gets: one
// message id, and, when a destination is named, only messages sent to that item.
namespace VideoOS.Platform.Messaging
{
    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId, FQID destination = null)
        {
            MessageId = messageId;
            Destination = destination;
        }

        public string MessageId { get; }
        public FQID Destination { get; }

        internal virtual bool Matches(Message message, FQID destination)
        {
            return message.MessageId == MessageId && (Destination == null || Destination.EqualGuids(destination));
        }
    }
}
