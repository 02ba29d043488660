// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a recording server's hardware.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareFolder
    {
        private readonly Item _recorder;

        internal HardwareFolder(Item recorder)
        {
            _recorder = recorder;
        }

        public List<Hardware> Hardwares => ItemEdit.Members(_recorder, Kind.Hardware).Select(i => new Hardware(i.FQID.ServerId, "Hardware[" + i.FQID.ObjectId + "]")).ToList();

        public DeleteHardwareServerTask DeleteHardware()
        {
            return new DeleteHardwareServerTask(_recorder);
        }
    }
}
