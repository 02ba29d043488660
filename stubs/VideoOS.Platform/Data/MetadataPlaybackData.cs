// Stand-in for the host SDK (VideoOS.Platform.Data): one recorded metadata record of a device.
using System;
using VideoOS.Platform.Metadata;

namespace VideoOS.Platform.Data
{
    public class MetadataPlaybackData
    {
        public MetadataPlaybackData(DateTime dateTime, MetadataContent content)
        {
            DateTime = dateTime;
            Content = content;
        }

        /// <summary>When the record was made (UTC).</summary>
        public DateTime DateTime { get; }

        public MetadataContent Content { get; }
    }
}
