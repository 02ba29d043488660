// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a hardware driver of a recording server.
namespace VideoOS.Platform.ConfigurationItems
{
    public class HardwareDriver
    {
        internal HardwareDriver(Item item)
        {
            Name = item.Name;
            Number = int.Parse(item.Properties["Number"]);
            GroupName = item.Properties.TryGetValue("GroupName", out var group) ? group : "";
            Path = "HardwareDriver[" + item.FQID.ObjectId + "]";
        }

        public string Name { get; }
        public int Number { get; }
        public string GroupName { get; }
        public string Path { get; }
    }
}
