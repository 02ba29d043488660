// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the hardware events of a
// device. Each is a property of the device's item, "HardwareEvent:" + its name, whose value lists
// its flags ("Enabled", "EventUsed", comma separated); Save writes the children's flags back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDeviceEvent
    {
        internal const string Prefix = "HardwareEvent:";
        private readonly Item _device;

        internal HardwareDeviceEvent(Item device)
        {
            _device = device;
            Guid = device.FQID.ObjectId;
            HardwareDeviceEventChildItems = device.Properties.Where(p => p.Key.StartsWith(Prefix, StringComparison.Ordinal))
                .Select(p => new HardwareDeviceEventChildItem(p.Key.Substring(Prefix.Length), p.Value)).ToList();
        }

        public Guid Guid { get; }

        public List<HardwareDeviceEventChildItem> HardwareDeviceEventChildItems { get; }

        public void Save()
        {
            foreach (var e in HardwareDeviceEventChildItems)
                _device.Properties[Prefix + e.DisplayName] = e.Flags;
        }
    }
}
