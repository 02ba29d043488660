// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the drivers installed on a recording server (its
// driver items: properties Number and GroupName).
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDriverFolder
    {
        private readonly Item _recorder;

        internal HardwareDriverFolder(Item recorder)
        {
            _recorder = recorder;
        }

        public List<HardwareDriver> HardwareDrivers => ItemEdit.Members(_recorder, Kind.HardwareDriver).Select(i => new HardwareDriver(i)).ToList();
    }
}
