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

        private readonly Dictionary<string, string> _options = new Dictionary<string, string>();

        /// <summary>The item with this object id and kind, or null.</summary>
        public Item GetItem(System.Guid objectId, System.Guid kind)
        {
            return Items.FirstOrDefault(i => i.FQID.ObjectId == objectId && i.FQID.Kind == kind);
        }

        /// <summary>
        /// A copy of the options configuration last saved under this id (for this user, or for all
        /// users), or null when none was saved.
        /// </summary>
        public System.Xml.XmlNode GetOptionsConfiguration(System.Guid id, bool userPrivate)
        {
            string xml;
            lock (_options)
            {
                if (!_options.TryGetValue(id.ToString() + userPrivate, out xml))
                    return null;
            }
            var document = new System.Xml.XmlDocument();
            document.LoadXml(xml);
            return document.DocumentElement;
        }

        public void SaveOptionsConfiguration(System.Guid id, bool userPrivate, System.Xml.XmlNode configuration)
        {
            lock (_options)
            {
                if (configuration == null)
                    _options.Remove(id.ToString() + userPrivate);
                else
                    _options[id.ToString() + userPrivate] = configuration.OuterXml;
            }
        }

        public void RemoveItem(Item item)
        {
            lock (_items) { _items.Remove(item); }
        }

        /// <summary>The host reloads its items of this kind; the stand-in's items are always current.</summary>
        public void RefreshConfiguration(System.Guid kind)
        {
        }

        public List<Item> GetItems()
        {
            return Items.ToList();
        }
    }
}
