// Stand-in for the host SDK (VideoOS.Platform.Messaging): a receiver of messages.
namespace VideoOS.Platform.Messaging
{
    public delegate object MessageReceiver(Message message, FQID destination, FQID sender);
}
