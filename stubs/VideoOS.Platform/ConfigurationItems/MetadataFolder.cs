// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the Metadata devices of a hardware, or the members of a group.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class MetadataFolder
    {
        private readonly Item _owner;

        internal MetadataFolder(Item owner)
        {
            _owner = owner;
        }

        public List<Metadata> Metadatas => ItemEdit.Members(_owner, Kind.Metadata).Select(i => new Metadata(i)).ToList();

        public void AddDeviceGroupMember(string path)
        {
            ItemEdit.AddMember(_owner, path);
        }
    }
}
