// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): one set of driver settings.
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDriverSettings
    {
        internal HardwareDriverSettings(Item hardware)
        {
            HardwareDriverSettingsChildItems = new List<HardwareDriverSettingsChildItem> { new HardwareDriverSettingsChildItem(hardware) };
        }

        public List<HardwareDriverSettingsChildItem> HardwareDriverSettingsChildItems { get; }
    }
}
