// Stand-in for the recording server's metadata storage: once started by the host, it records
// every live metadata document (MetadataLiveSource.LiveMetadataMessageId) sent to a metadata
// device, such as the camera stand-in's, with the time it arrived; MetadataPlaybackSource plays
// the recording back, over a connection that it counts while it is open.
using System;
using System.Collections.Generic;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Metadata;

namespace VideoOS.Platform.Data
{
    public static class MetadataRecorder
    {
        private static readonly Dictionary<Guid, List<MetadataPlaybackData>> Recordings = new Dictionary<Guid, List<MetadataPlaybackData>>();
        private static object _receiver;
        private static int _playbacks;

        /// <summary>The playback connections open on the recording server: MetadataPlaybackSource.Init opens one, its Close ends it.</summary>
        public static int Playbacks => _playbacks;

        public static void Start()
        {
            lock (Recordings)
            {
                if (_receiver == null)
                    _receiver = EnvironmentManager.Instance.RegisterReceiver(OnMetadata, new MessageIdFilter(MetadataLiveSource.LiveMetadataMessageId));
            }
        }

        internal static void Connect(int change) => System.Threading.Interlocked.Add(ref _playbacks, change);

        /// <summary>The record of the device at this index of its recording, or null past its end.</summary>
        internal static MetadataPlaybackData Get(FQID device, int index)
        {
            lock (Recordings)
            {
                return Recordings.TryGetValue(device.ObjectId, out var records) && index < records.Count ? records[index] : null;
            }
        }

        /// <summary>The index of the first record at or after the time (the count if none is).</summary>
        internal static int IndexOf(FQID device, DateTime time)
        {
            lock (Recordings)
            {
                if (!Recordings.TryGetValue(device.ObjectId, out var records))
                    return 0;
                int index = records.FindIndex(r => r.DateTime >= time);
                return index < 0 ? records.Count : index;
            }
        }

        private static object OnMetadata(Message message, FQID destination, FQID sender)
        {
            if (destination != null && message.Data is string xml)
            {
                lock (Recordings)
                {
                    if (!Recordings.TryGetValue(destination.ObjectId, out var records))
                        Recordings[destination.ObjectId] = records = new List<MetadataPlaybackData>();
                    records.Add(new MetadataPlaybackData(DateTime.UtcNow, new MetadataContent(xml)));
                }
            }
            return null;
        }
    }
}
