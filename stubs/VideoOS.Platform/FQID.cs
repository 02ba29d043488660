// Stand-in for the host SDK (VideoOS.Platform): the full address of an item of the site.
using System;
using System.Xml;

namespace VideoOS.Platform
{
    public class FQID
    {
        public FQID() { }

        public FQID(ServerId serverId, Guid parentId, Guid objectId, Guid kind)
        {
            ServerId = serverId;
            ParentId = parentId;
            ObjectId = objectId;
            Kind = kind;
        }

        /// <summary>Reads what <see cref="ToXmlNode"/> wrote.</summary>
        public FQID(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            var e = doc.DocumentElement;
            ServerId = new ServerId(new Guid(e.GetAttribute("ServerId")));
            ParentId = new Guid(e.GetAttribute("ParentId"));
            ObjectId = new Guid(e.GetAttribute("ObjectId"));
            Kind = new Guid(e.GetAttribute("Kind"));
        }

        public ServerId ServerId { get; set; }
        public Guid ParentId { get; set; }
        public Guid ObjectId { get; set; }
        public Guid Kind { get; set; }

        /// <summary>Same object of the same kind.</summary>
        public bool EqualGuids(FQID other)
        {
            return other != null && other.ObjectId == ObjectId && other.Kind == Kind;
        }

        public XmlNode ToXmlNode()
        {
            var doc = new XmlDocument();
            var e = doc.CreateElement("FQID");
            e.SetAttribute("ServerId", (ServerId?.Id ?? Guid.Empty).ToString());
            e.SetAttribute("ParentId", ParentId.ToString());
            e.SetAttribute("ObjectId", ObjectId.ToString());
            e.SetAttribute("Kind", Kind.ToString());
            doc.AppendChild(e);
            return e;
        }
    }
}
