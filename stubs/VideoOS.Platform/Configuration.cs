// Stand-in for the host SDK (VideoOS.Platform): the site's configuration, a list of items that
// the test or example builds.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform
{
    public class Configuration
    {
        public static Configuration Instance { get; } = new Configuration();

        private readonly List<Item> _items = new List<Item>();

        public IReadOnlyList<Item> Items
        {
            get { lock (_items) { return _items.ToList(); } }
        }

        public void AddItem(Item item)
        {
            lock (_items) { _items.Add(item); }
        }

        public void Clear()
        {
            lock (_items) { _items.Clear(); }
        }

        /// <summary>The item with this object id and kind, or null.</summary>
        public Item GetItem(FQID fqid)
        {
            return fqid == null ? null : Items.FirstOrDefault(i => i.FQID.EqualGuids(fqid));
        }

        public List<Item> GetItemsByKind(System.Guid kind)
        {
            return Items.Where(i => i.FQID.Kind == kind).ToList();
        }

        public void RemoveItem(Item item)
        {
            lock (_items) { _items.Remove(item); }
        }

        /// <summary>The host reloads its items of this kind; the stand-in's items are always current.</summary>
        public void RefreshConfiguration(System.Guid kind)
        {
        }

        private readonly Dictionary<System.Guid, System.Xml.XmlNode> _options = new Dictionary<System.Guid, System.Xml.XmlNode>();

        /// <summary>Keeps a copy of a plug-in's options (per plug-in id; one user here).</summary>
        public void SaveOptionsConfiguration(System.Guid id, bool userPrivate, System.Xml.XmlNode node)
        {
            lock (_options) { _options[id] = node?.CloneNode(true); }
        }

        /// <summary>A copy of the options kept for the plug-in, or null.</summary>
        public System.Xml.XmlNode GetOptionsConfiguration(System.Guid id, bool userPrivate)
        {
            lock (_options) { return _options.TryGetValue(id, out var node) ? node?.CloneNode(true) : null; }
        }
    }
}
