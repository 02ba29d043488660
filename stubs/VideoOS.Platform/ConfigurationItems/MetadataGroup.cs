// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a Metadata group and its members.
using System;

namespace VideoOS.Platform.ConfigurationItems
{
    public class MetadataGroup
    {
        private readonly Item _item;

        public MetadataGroup(ServerId serverId, string path)
        {
            _item = ItemEdit.Find(path) ?? throw new ArgumentException("No such group");
        }

        public string Name => _item.Name;
        public MetadataFolder MetadataFolder => new MetadataFolder(_item);
    }
}
