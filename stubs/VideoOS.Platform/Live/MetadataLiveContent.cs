// Stand-in for the host SDK (VideoOS.Platform.Live): one live metadata document of a device.
using System;

namespace VideoOS.Platform.Live
{
    public class MetadataLiveContent : EventArgs
    {
        public MetadataLiveContent(string content)
        {
            Content = content;
        }

        /// <summary>The metadata XML.</summary>
        public string Content { get; }
    }
}
