// Stand-in for the host SDK (VideoOS.Platform.Messaging): a playback command ("Play", "PlayStop",
// "Next", "Goto", ...) with its time.
using System;

namespace VideoOS.Platform.Messaging
{
    public class PlaybackCommandData
    {
        public string Command { get; set; }
        public DateTime DateTime { get; set; }
    }
}
