// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the Camera devices of a hardware, or the members of a group.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class CameraFolder
    {
        private readonly Item _owner;

        internal CameraFolder(Item owner)
        {
            _owner = owner;
        }

        public List<Camera> Cameras => ItemEdit.Members(_owner, Kind.Camera).Select(i => new Camera(i.FQID)).ToList();

        public void AddDeviceGroupMember(string path)
        {
            ItemEdit.AddMember(_owner, path);
        }
    }
}
