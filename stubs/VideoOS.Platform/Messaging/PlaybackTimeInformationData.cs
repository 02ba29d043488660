// Stand-in for the host SDK (VideoOS.Platform.Messaging): the frame a view shows and its neighbours' times.
using System;

namespace VideoOS.Platform.Messaging
{
    public class PlaybackTimeInformationData
    {
        public FQID Item { get; set; }
        public DateTime CurrentTime { get; set; }
        public DateTime NextTime { get; set; }
        public DateTime PreviousTime { get; set; }
    }
}
