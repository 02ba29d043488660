// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the site's Camera groups (on the master site).
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class CameraGroupFolder
    {
        public List<CameraGroup> CameraGroups => Configuration.Instance.GetItemsByKind(Kind.CameraGroup).Select(i => new CameraGroup(i.FQID.ServerId, "CameraGroup[" + i.FQID.ObjectId + "]")).ToList();

        /// <summary>Adds a group at once; the task's Path names it.</summary>
        public ServerTask AddDeviceGroup(string name, string description)
        {
            return new ServerTask(task =>
            {
                if (string.IsNullOrEmpty(name) || CameraGroups.Any(g => g.Name == name))
                    return "A group needs a name of its own";
                var group = new Item(new FQID(EnvironmentManager.Instance.MasterSite?.ServerId, Guid.Empty, Guid.NewGuid(), Kind.CameraGroup), name);
                group.Properties["Description"] = description;
                Configuration.Instance.AddItem(group);
                task.Path = "CameraGroup[" + group.FQID.ObjectId + "]";
                return null;
            }, false);
        }
    }
}
