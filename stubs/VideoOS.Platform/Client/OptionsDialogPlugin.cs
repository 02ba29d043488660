// Stand-in for the host SDK (VideoOS.Platform.Client): a page of the Options dialog with the
// plug-in's kept properties. SetProperty changes the page's copy; SaveProperties keeps it for the
// user, and LoadProperties reads the kept ones back (for this page's Id).
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Platform.Client
{
    public abstract class OptionsDialogPlugin
    {
        private static readonly Dictionary<Guid, Dictionary<string, string>> _kept = new Dictionary<Guid, Dictionary<string, string>>();
        private Dictionary<string, string> _properties = new Dictionary<string, string>();

        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public abstract void Init();
        public abstract void Close();
        public abstract OptionsDialogUserControl GenerateUserControl();
        public abstract bool SaveChanges();

        public void LoadProperties(bool userProperties)
        {
            lock (_kept)
            {
                _properties = _kept.TryGetValue(Id, out var kept) ? new Dictionary<string, string>(kept) : new Dictionary<string, string>();
            }
        }

        public string GetProperty(string key)
        {
            return _properties.TryGetValue(key, out var value) ? value : null;
        }

        public void SetProperty(string key, string value)
        {
            _properties[key] = value;
        }

        public void SaveProperties(bool userProperties)
        {
            lock (_kept) { _kept[Id] = new Dictionary<string, string>(_properties); }
        }

        /// <summary>The page's properties as XML, which <see cref="Deserialize"/> reads back.</summary>
        public XmlNode SerializeToXmlNode()
        {
            var doc = new XmlDocument();
            var root = doc.CreateElement("Properties");
            foreach (var property in _properties)
            {
                var element = doc.CreateElement("Property");
                element.SetAttribute("Key", property.Key);
                element.SetAttribute("Value", property.Value);
                root.AppendChild(element);
            }
            doc.AppendChild(root);
            return root;
        }

        /// <summary>Takes the page's properties from what <see cref="SerializeToXmlNode"/> wrote.</summary>
        public void Deserialize(XmlNode node)
        {
            _properties = new Dictionary<string, string>();
            foreach (XmlElement element in node.SelectNodes("Property"))
                _properties[element.GetAttribute("Key")] = element.GetAttribute("Value");
        }
    }
}
