// Stand-in for the host SDK (VideoOS.Platform.Client): what a view's live start and stop events pass.
using System;

namespace VideoOS.Platform.Client
{
    public class PassRequestEventArgs : EventArgs
    {
    }
}
