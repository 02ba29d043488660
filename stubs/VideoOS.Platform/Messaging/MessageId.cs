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

        public static class System
        {
            public const string ModeChangedIndication = "System.ModeChangedIndication";
        }

        public static class SmartClient
        {
            public const string ThemeChangedIndication = "SmartClient.ThemeChangedIndication";
            public const string SelectedCameraChangedIndication = "SmartClient.SelectedCameraChangedIndication";
            public const string SetCameraInViewCommand = "SmartClient.SetCameraInViewCommand";
        }
    }
}
