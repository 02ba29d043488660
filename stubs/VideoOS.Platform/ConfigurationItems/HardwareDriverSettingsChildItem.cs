// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): driver setting keys and values,
// the hardware item's properties other than Model and Address.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDriverSettingsChildItem
    {
        private readonly Item _hardware;

        internal HardwareDriverSettingsChildItem(Item hardware)
        {
            _hardware = hardware;
        }

        public List<string> GetPropertyKeys()
        {
            return _hardware.Properties.Keys.Where(k => k != "Model" && k != "Address").ToList();
        }

        public string GetProperty(string key)
        {
            return _hardware.Properties.TryGetValue(key, out var value) ? value : null;
        }
    }
}
