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
        }

        public string Name { get; }

        /// <summary>Path of the hardware the camera belongs to.</summary>
        public string ParentItemPath { get; }
    }
}
