// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the hardware of a recording
// server, the site's hardware items whose parent is the server.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareFolder
    {
        internal HardwareFolder(Item server)
        {
            Hardwares = Configuration.Instance.GetItemsByKind(Kind.Hardware).Where(i => i.FQID.ParentId == server.FQID.ObjectId)
                .Select(i => new Hardware(i.FQID.ServerId, "Hardware[" + i.FQID.ObjectId + "]")).ToList();
        }

        public List<Hardware> Hardwares { get; }
    }
}
