// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a Camera group and its members.
using System;

namespace VideoOS.Platform.ConfigurationItems
{
    public class CameraGroup
    {
        private readonly Item _item;

        public CameraGroup(ServerId serverId, string path)
        {
            _item = ItemEdit.Find(path) ?? throw new ArgumentException("No such group");
        }

        public string Name => _item.Name;
        public CameraFolder CameraFolder => new CameraFolder(_item);
    }
}
