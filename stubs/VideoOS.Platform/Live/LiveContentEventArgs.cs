// Stand-in for the host SDK (VideoOS.Platform.Live): what a live source's LiveContentEvent carries.
using System;

namespace VideoOS.Platform.Live
{
    public class LiveContentEventArgs : EventArgs
    {
        public LiveContentEventArgs(LiveSourceContent liveContent)
        {
            LiveContent = liveContent;
        }

        public LiveSourceContent LiveContent { get; }
    }
}
