// Stand-in for the host SDK (VideoOS.Platform.Data): plays back the recorded metadata of a device.
using System;

namespace VideoOS.Platform.Data
{
    public class MetadataPlaybackSource
    {
        private int _position;
        private bool _connected;

        /// <summary>Plays back what <see cref="MetadataRecorder"/> recorded for the metadata device.</summary>
        public MetadataPlaybackSource(Item item)
        {
            Item = item;
        }

        public Item Item { get; }

        public void Init()
        {
            _position = 0;
            if (!_connected)
            {
                _connected = true;
                MetadataRecorder.Connect(1);
            }
        }

        /// <summary>Moves to the first record at or after the time; only "Forward" playback is known.</summary>
        public void GoTo(DateTime time, string direction)
        {
            _position = MetadataRecorder.IndexOf(Item.FQID, time);
        }

        /// <summary>The next record, or null at the end of the recording.</summary>
        public MetadataPlaybackData GetNext()
        {
            var record = MetadataRecorder.Get(Item.FQID, _position);
            if (record != null)
                _position++;
            return record;
        }

        public void Close()
        {
            if (_connected)
            {
                _connected = false;
                MetadataRecorder.Connect(-1);
            }
        }
    }
}
