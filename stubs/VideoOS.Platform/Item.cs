// Stand-in for the host SDK (VideoOS.Platform): an item of the site (server, hardware, camera,
// metadata device) with its properties.
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform
{
    public class Item
    {
        public Item(FQID fqid, string name)
        {
            FQID = fqid;
            Name = name;
        }

        public FQID FQID { get; }
        public string Name { get; set; }
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        /// <summary>The items of the site whose parent is this item.</summary>
        public List<Item> GetChildren()
        {
            return Configuration.Instance.Items.Where(i => i.FQID.ParentId == FQID.ObjectId).ToList();
        }

        /// <summary>The other devices of this item's hardware (same parent), e.g. a camera's metadata device.</summary>
        public HasRelated HasRelated => GetRelated().Count > 0 ? HasRelated.Yes : HasRelated.No;

        public List<Item> GetRelated()
        {
            return Configuration.Instance.Items.Where(i => i.FQID.ParentId == FQID.ParentId && !i.FQID.EqualGuids(FQID)).ToList();
        }

        /// <summary>The item's name and address as XML, which <see cref="Deserialize"/> reads.</summary>
        public string Serialize()
        {
            var doc = new System.Xml.XmlDocument();
            var e = doc.CreateElement("Item");
            e.SetAttribute("Name", Name);
            e.AppendChild(doc.ImportNode(FQID.ToXmlNode(), true));
            return e.OuterXml;
        }

        /// <summary>The site's item at the serialized address, or a new item with its name.</summary>
        public static Item Deserialize(string xml)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            var fqid = new FQID(doc.DocumentElement.FirstChild.OuterXml);
            return Configuration.Instance.GetItem(fqid) ?? new Item(fqid, doc.DocumentElement.GetAttribute("Name"));
        }
    }
}
