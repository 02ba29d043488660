// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): one hardware event of a device
// and whether it is enabled and used; kept until its HardwareDeviceEvent is saved.
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDeviceEventChildItem
    {
        internal HardwareDeviceEventChildItem(string displayName, string flags)
        {
            DisplayName = displayName;
            var set = (flags ?? "").Split(',').Select(f => f.Trim()).ToList();
            Enabled = set.Contains("Enabled");
            EventUsed = set.Contains("EventUsed");
        }

        public string DisplayName { get; }
        public bool Enabled { get; set; }
        public bool EventUsed { get; set; }

        internal string Flags => string.Join(",", new[] { Enabled ? "Enabled" : null, EventUsed ? "EventUsed" : null }.Where(f => f != null));
    }
}
