// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): adds hardware to a recording server: the device at the
// address, with the driver and credentials given, becomes a hardware item with a camera and a
// metadata device per channel.
using System;
using System.Linq;
using System.Net;
using System.Security;

namespace VideoOS.Platform.ConfigurationItems
{
    public class AddHardwareServerTask
    {
        private readonly Item _recorder;

        internal AddHardwareServerTask(Item recorder)
        {
            _recorder = recorder;
        }

        public string HardwareAddress { get; set; }
        public string HardwareDriverPath { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public SecureString SecurePassword { get; set; }

        public ServerTask ExecuteDefault()
        {
            return new ServerTask(task =>
            {
                // The device comes from NetworkDevice.Find, using the address's host name and the
                // recorder's id, whereas the real recording server probes the hardware at that
                // address over the network.
                var device = NetworkDevice.Find(new Uri(HardwareAddress).Host, _recorder.FQID.ObjectId);
                var driver = ItemEdit.Find(HardwareDriverPath);
                var password = SecurePassword == null ? Password : new NetworkCredential(string.Empty, SecurePassword).Password;
                if (device == null || driver == null || driver.Properties["Number"] != device.DriverNumber.ToString())
                    return "No hardware with this driver answered at " + HardwareAddress;
                if (!device.Accepts(UserName, password, string.IsNullOrEmpty(password)))
                    return "The hardware at " + HardwareAddress + " refused the user name or password";
                if (Configuration.Instance.GetItemsByKind(Kind.Hardware).Any(h => h.Properties.TryGetValue("Address", out var a) && a == HardwareAddress))
                    return "The hardware at " + HardwareAddress + " is already on the site";

                var server = _recorder.FQID.ServerId;
                var hardware = new Item(new FQID(server, _recorder.FQID.ObjectId, Guid.NewGuid(), Kind.Hardware), driver.Name);
                hardware.Properties["Model"] = driver.Name;
                hardware.Properties["Address"] = HardwareAddress;
                hardware.Properties["GmsCamMac"] = device.MacAddress;
                hardware.Properties["UserName"] = UserName;
                hardware.Properties["Password"] = password ?? "";
                Configuration.Instance.AddItem(hardware);
                for (var channel = 1; channel <= device.Channels; channel++)
                {
                    Configuration.Instance.AddItem(new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Camera), "Camera " + channel));
                    Configuration.Instance.AddItem(new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Metadata), "Metadata " + channel));
                }
                task.Path = "Hardware[" + hardware.FQID.ObjectId + "]";
                return null;
            });
        }
    }
}
