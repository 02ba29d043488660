// Stand-in for the host SDK (VideoOS.Platform.Messaging): the host's message ids.
namespace VideoOS.Platform.Messaging
{
    public static class MessageId
    {
        public static class Control
        {
            public const string DriverCommand = "Control.DriverCommand";
            public const string DriverResponse = "Control.DriverResponse";
            public const string PTZAUXCommand = "Control.PTZAUXCommand";
        }
    }
}
