// Stand-in for the host SDK (VideoOS.Platform.Live): the live metadata of one metadata device.
// The recording server's part is played by whoever sends LiveMetadataMessageId messages to the
// device's item (the camera stand-in does); the source raises LiveContentEvent for each while
// LiveModeStart is set.
using System;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Live
{
    public class MetadataLiveSource
    {
        /// <summary>Message id that carries a device's live metadata XML (string data).</summary>
        public const string LiveMetadataMessageId = "StandIn.LiveMetadata";

        private object _receiver;

        public MetadataLiveSource(Item item)
        {
            Item = item;
        }

        public Item Item { get; }
        public bool LiveModeStart { get; set; }

        public event MetadataLiveContentHandler LiveContentEvent;

        public void Init()
        {
            _receiver = EnvironmentManager.Instance.RegisterReceiver(OnMetadata, new MessageIdFilter(LiveMetadataMessageId, Item.FQID));
        }

        public void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_receiver);
            LiveContentEvent = null;
        }

        private object OnMetadata(Message message, FQID destination, FQID sender)
        {
            if (LiveModeStart && message.Data is string xml)
                LiveContentEvent?.Invoke(this, new MetadataLiveContent(new Metadata.MetadataContent(xml), DateTime.Now));
            return null;
        }
    }
}
