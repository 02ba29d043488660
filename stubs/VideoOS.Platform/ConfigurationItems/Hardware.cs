// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a hardware's configuration,
// read from the site's hardware item: "Model" and "Address" properties, the others its driver
// settings.
using System;

namespace VideoOS.Platform.ConfigurationItems
{
    public class Hardware
    {
        public Hardware(ServerId serverId, string path)
        {
            var id = new Guid(path.Substring(path.IndexOf('[') + 1).TrimEnd(']'));
            var item = Configuration.Instance.GetItem(new FQID(serverId, Guid.Empty, id, Kind.Hardware)) ?? throw new ArgumentException("No such hardware");
            item.Properties.TryGetValue("Model", out var model);
            item.Properties.TryGetValue("Address", out var address);
            Model = model;
            Address = address;
            HardwareDriverSettingsFolder = new HardwareDriverSettingsFolder(item);
        }

        public string Model { get; }
        public string Address { get; }
        public HardwareDriverSettingsFolder HardwareDriverSettingsFolder { get; }
    }
}
