// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): edits of a site item, kept until Save.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.ConfigurationItems
{
    internal sealed class ItemEdit
    {
        private readonly Dictionary<string, string> _changes = new Dictionary<string, string>();

        public ItemEdit(Item item)
        {
            SiteItem = item;
        }

        public Item SiteItem { get; }

        /// <summary>"Name" is the item's name, other keys its properties.</summary>
        public string this[string key]
        {
            get
            {
                if (_changes.TryGetValue(key, out var value))
                    return value;
                if (key == "Name")
                    return SiteItem.Name;
                return SiteItem.Properties.TryGetValue(key, out value) ? value : null;
            }
            set { _changes[key] = value; }
        }

        public void Save()
        {
            if (!Configuration.Instance.Items.Contains(SiteItem))
                throw new MIPException("The item is no longer on the site");
            foreach (var change in _changes)
            {
                if (change.Key == "Name")
                    SiteItem.Name = change.Value;
                else
                    SiteItem.Properties[change.Key] = change.Value;
            }
            _changes.Clear();
        }

        /// <summary>The site item that a path such as "Hardware[guid]" names, or null.</summary>
        public static Item Find(string path)
        {
            var start = path?.IndexOf('[') ?? -1;
            if (start < 0 || !System.Guid.TryParse(path.Substring(start + 1).TrimEnd(']'), out var id))
                return null;
            return Configuration.Instance.Items.FirstOrDefault(i => i.FQID.ObjectId == id);
        }

        /// <summary>The items of a kind under the owner, and those added to it as group members.</summary>
        public static List<Item> Members(Item owner, System.Guid kind)
        {
            owner.Properties.TryGetValue("Members", out var members);
            var listed = (members ?? "").Split(';').Select(Find).Where(i => i != null);
            return owner.GetChildren().Concat(listed).Where(i => i.FQID.Kind == kind).ToList();
        }

        public static void AddMember(Item owner, string path)
        {
            owner.Properties.TryGetValue("Members", out var members);
            owner.Properties["Members"] = string.IsNullOrEmpty(members) ? path : members + ";" + path;
        }
    }
}
