// Stand-in for the host SDK (VideoOS.Platform.Live): one live metadata document of a device and
// the time it came.
using System;
using VideoOS.Platform.Metadata;

namespace VideoOS.Platform.Live
{
    public class MetadataLiveContent
    {
        public MetadataLiveContent(MetadataContent content, DateTime beginTime)
        {
            Content = content;
            BeginTime = beginTime;
        }

        public MetadataContent Content { get; }
        public DateTime BeginTime { get; }
    }
}
