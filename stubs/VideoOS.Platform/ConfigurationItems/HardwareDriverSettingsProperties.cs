// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the keys of a hardware's driver settings.
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDriverSettingsProperties
    {
        internal HardwareDriverSettingsProperties(List<string> keys)
        {
            KeysFullName = keys;
        }

        public List<string> KeysFullName { get; }
    }
}
