// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a camera's configuration,
// read from the site's camera item.
namespace VideoOS.Platform.ConfigurationItems
{
    public class Camera
    {
        public Camera(FQID fqid)
        {
            var item = Configuration.Instance.GetItem(fqid) ?? throw new System.ArgumentException("No such camera");
            Name = item.Name;
            ParentItemPath = "Hardware[" + item.FQID.ParentId + "]";
            Guid = item.FQID.ObjectId;
        }

        public string Name { get; }

        /// <summary>Path of the hardware the camera belongs to.</summary>
        public string ParentItemPath { get; }

        public System.Guid Guid { get; }

        /// <summary>The camera's hardware events, read from its item.</summary>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder => new HardwareDeviceEventFolder(Configuration.Instance.GetItem(Guid, Kind.Camera));
    }
}
