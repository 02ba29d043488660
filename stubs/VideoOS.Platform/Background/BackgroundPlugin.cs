// Stand-in for the host SDK (VideoOS.Platform.Background): a plug-in part that runs in the
// background; the host calls Init once and Close at the end.
using System;

namespace VideoOS.Platform.Background
{
    public abstract class BackgroundPlugin
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
    }
}
