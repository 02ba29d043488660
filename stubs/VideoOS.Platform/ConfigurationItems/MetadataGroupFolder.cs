// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): the site's Metadata groups (on the master site).
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    public class MetadataGroupFolder
    {
        public List<MetadataGroup> MetadataGroups => Configuration.Instance.GetItemsByKind(Kind.MetadataGroup).Select(i => new MetadataGroup(i.FQID.ServerId, "MetadataGroup[" + i.FQID.ObjectId + "]")).ToList();

        /// <summary>Adds a group at once; the task's Path names it.</summary>
        public ServerTask AddDeviceGroup(string name, string description)
        {
            return new ServerTask(task =>
            {
                if (string.IsNullOrEmpty(name) || MetadataGroups.Any(g => g.Name == name))
                    return "A group needs a name of its own";
                var group = new Item(new FQID(EnvironmentManager.Instance.MasterSite?.ServerId, Guid.Empty, Guid.NewGuid(), Kind.MetadataGroup), name);
                group.Properties["Description"] = description;
                Configuration.Instance.AddItem(group);
                task.Path = "MetadataGroup[" + group.FQID.ObjectId + "]";
                return null;
            }, false);
        }
    }
}
