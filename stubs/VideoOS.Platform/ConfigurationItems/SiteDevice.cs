// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a device of a hardware (or group member) with a name and
// an enabled state.
namespace VideoOS.Platform.ConfigurationItems
{
    public abstract class SiteDevice
    {
        private readonly ItemEdit _edit;

        internal SiteDevice(Item item)
        {
            _edit = new ItemEdit(item);
        }

        public string Name { get => _edit["Name"]; set => _edit["Name"] = value; }
        public bool Enabled { get => _edit["Enabled"] == "True"; set => _edit["Enabled"] = value.ToString(); }
        public string Path => GetType().Name + "[" + _edit.SiteItem.FQID.ObjectId + "]";

        public void Save()
        {
            _edit.Save();
        }
    }
}
