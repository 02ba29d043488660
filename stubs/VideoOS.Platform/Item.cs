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

        /// <summary>The item's address and name as XML, which <see cref="Deserialize"/> reads.</summary>
        public string Serialize()
        {
            var node = (System.Xml.XmlElement)FQID.ToXmlNode();
            node.SetAttribute("Name", Name);
            return node.OuterXml;
        }

        public static Item Deserialize(string xml)
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            return new Item(new FQID(xml), doc.DocumentElement.GetAttribute("Name"));
        }
    }
}
