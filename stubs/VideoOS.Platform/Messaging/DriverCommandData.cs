// Stand-in for the host SDK (VideoOS.Platform.Messaging): a command passed through the camera's
// driver; the reply comes back as a Control.DriverResponse carrying the same SyncObject.
namespace VideoOS.Platform.Messaging
{
    public class DriverCommandData
    {
        public string Command { get; set; }
        public string Parameter { get; set; }
        public object SyncObject { get; set; }
    }
}
