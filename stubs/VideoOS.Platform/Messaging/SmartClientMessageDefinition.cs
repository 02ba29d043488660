// Stand-in for the host SDK (VideoOS.Platform.Messaging): Smart Client message ids.
namespace VideoOS.Platform.Messaging
{
    public static class SmartClientMessageDefinition
    {
        public const string SmartClientMessageCommand = "SmartClient.MessageCommand";
    }
}
