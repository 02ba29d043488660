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

        public List<Item> GetItems()
        {
            return Items.ToList();
        }
    }
}
