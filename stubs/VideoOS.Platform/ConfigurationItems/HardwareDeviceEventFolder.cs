// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a device's hardware events, one
// set per device, carrying the device's id.
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDeviceEventFolder
    {
        internal HardwareDeviceEventFolder(Item device)
        {
            HardwareDeviceEvents = new List<HardwareDeviceEvent> { new HardwareDeviceEvent(device) };
        }

        public List<HardwareDeviceEvent> HardwareDeviceEvents { get; }
    }
}
