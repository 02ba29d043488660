// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a camera's configuration,
// read from the site's camera item.
namespace VideoOS.Platform.ConfigurationItems
{
    public class Camera
    {
        public Camera(FQID fqid)
        {
            var item = Configuration.Instance.GetItem(fqid) ?? throw new System.ArgumentException("No such camera");
            _edit = new ItemEdit(item);
            Name = item.Name;
            ParentItemPath = "Hardware[" + item.FQID.ParentId + "]";
            Guid = item.FQID.ObjectId;
        }

        public string Name { get; set; }

        /// <summary>Path of the hardware the camera belongs to.</summary>
        public string ParentItemPath { get; }

        public System.Guid Guid { get; }

        /// <summary>The camera's hardware events, read from its item.</summary>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder => new HardwareDeviceEventFolder(Configuration.Instance.GetItem(Guid, Kind.Camera));

        private readonly ItemEdit _edit;

        public string Path => "Camera[" + _edit.SiteItem.FQID.ObjectId + "]";
        public bool Enabled { get => _edit["Enabled"] == "True"; set => _edit["Enabled"] = value.ToString(); }
        /// <summary>Position as "POINT (longitude latitude [elevation])" in degrees, or "POINT EMPTY".</summary>
        public string GisPoint { get => _edit["GisPoint"] ?? "POINT EMPTY"; set => _edit["GisPoint"] = value; }

        public void Save()
        {
            _edit["Name"] = Name;
            _edit.Save();
        }
    }
}
