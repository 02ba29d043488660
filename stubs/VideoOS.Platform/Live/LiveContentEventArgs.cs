// Stand-in for the host SDK (VideoOS.Platform.Live): one live frame of a source, or the error that
// took its place.
using System;

namespace VideoOS.Platform.Live
{
    public class LiveContentEventArgs : EventArgs
    {
        public LiveContentEventArgs(LiveSourceContent liveContent, Exception exception = null)
        {
            LiveContent = liveContent;
            Exception = exception;
        }

        public LiveSourceContent LiveContent { get; }
        public Exception Exception { get; }
    }
}
