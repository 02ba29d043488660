// Stand-in for the host SDK (VideoOS.Platform.Messaging): the reply to a DriverCommandData.
namespace VideoOS.Platform.Messaging
{
    public class DriverResponseData
    {
        public bool Success { get; set; }
        public string Response { get; set; }
        public object SyncObject { get; set; }
    }
}
