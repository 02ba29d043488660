// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the driver settings of a hardware.
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDriverSettingsFolder
    {
        internal HardwareDriverSettingsFolder(Item hardware)
        {
            HardwareDriverSettings = new List<HardwareDriverSettings> { new HardwareDriverSettings(hardware) };
        }

        public List<HardwareDriverSettings> HardwareDriverSettings { get; }
    }
}
