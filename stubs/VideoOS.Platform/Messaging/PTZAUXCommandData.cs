// Stand-in for the host SDK (VideoOS.Platform.Messaging): switch a PTZ camera's AUX output.
namespace VideoOS.Platform.Messaging
{
    public class PTZAUXCommandData
    {
        public int AuxNumber { get; set; }
        public bool On { get; set; }
    }
}
