// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the recording servers of the site (its server items).
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class RecordingServerFolder
    {
        public List<RecordingServer> RecordingServers => Configuration.Instance.GetItemsByKind(Kind.Server).Select(i => new RecordingServer(i)).ToList();
    }
}
