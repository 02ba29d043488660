// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a recording server: its hardware and drivers, and the
// scan and add of hardware on its network (the stand-in's NetworkDevice list).
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;

namespace VideoOS.Platform.ConfigurationItems
{
    public class RecordingServer
    {
        private readonly Item _item;

        internal RecordingServer(Item item)
        {
            _item = item;
        }

        public string Id => _item.FQID.ObjectId.ToString();
        public string Name => _item.Name;
        public string DisplayName => _item.Name;
        public ServerId ServerId => _item.FQID.ServerId;
        public string Path => "RecordingServer[" + Id + "]";
        public HardwareFolder HardwareFolder => new HardwareFolder(_item);
        public HardwareDriverFolder HardwareDriverFolder => new HardwareDriverFolder(_item);

        public AddHardwareServerTask AddHardware()
        {
            return new AddHardwareServerTask(_item);
        }

        /// <summary>
        /// Looks for the device at the address with the drivers (numbers joined by ';'); on success
        /// the task holds HardwareDriverPath, HardwareAddress, HardwareScanValidated and MacAddress.
        /// </summary>
        public ServerTask HardwareScan(string hardwareAddress, string hardwareDriverIds, string userName, SecureString password, bool useDefaultCredentials)
        {
            return new ServerTask(task =>
            {
                var device = NetworkDevice.Find(hardwareAddress, _item.FQID.ObjectId);
                if (device == null)
                    return "No hardware answered at " + hardwareAddress;
                Thread.Sleep(device.ResponseTime);
                var driver = HardwareDriverFolder.HardwareDrivers.FirstOrDefault(d => d.Number == device.DriverNumber);
                if (driver == null || !hardwareDriverIds.Split(';').Contains(driver.Number.ToString()))
                    return "None of the drivers " + hardwareDriverIds + " fits the hardware at " + hardwareAddress;
                if (!device.Accepts(userName, new NetworkCredential(string.Empty, password).Password, useDefaultCredentials))
                    return "The hardware at " + hardwareAddress + " refused the user name or password";
                task.SetProperty("HardwareDriverPath", driver.Path);
                task.SetProperty("HardwareAddress", "http://" + hardwareAddress + "/");
                task.SetProperty("HardwareScanValidated", "True");
                task.SetProperty("MacAddress", device.MacAddress);
                return null;
            });
        }
    }
}
