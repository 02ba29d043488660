/*
 * Keeps named string properties in a dictionary and moves them to and from XML. Deserialize
 * replaces the whole set with the Key and Value attributes of the Property elements under an
 * element. SerializeToString writes the current set back as one Configuration element. GetProperty
 * and SetProperty work on the same dictionary, so Deserialize discards anything set before it.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// A set of named string properties that is stored as a small XML document:
    /// &lt;Configuration&gt;&lt;Property Key="..." Value="..." /&gt;&lt;/Configuration&gt;.
    /// </summary>
    public class ConfigurationItemBase
    {
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        /// <summary>
        /// An unknown key gives an empty string.
        /// </summary>
        public string GetProperty(string key) => properties.TryGetValue(key, out string value) ? value : string.Empty;

        public void SetProperty(string key, string value) => properties[key] = value;

        public void Deserialize(XmlElement element)
        {
            // Clearing first means a property that is missing from the XML is gone afterwards
            // rather than kept from before.
            properties.Clear();
            foreach (XmlElement property in element.GetElementsByTagName("Property"))
            {
                // A missing attribute gives an empty string, and a repeated Key keeps the last
                // Value.
                properties[property.GetAttribute("Key")] = property.GetAttribute("Value");
            }
        }

        public string SerializeToString()
        {
            var writer = new StringWriter();
            using (var xml = XmlWriter.Create(writer, new XmlWriterSettings { Indent = true }))
            {
                xml.WriteStartElement("Configuration");
                foreach (KeyValuePair<string, string> property in properties)
                {
                    xml.WriteStartElement("Property");
                    xml.WriteAttributeString("Key", property.Key);
                    xml.WriteAttributeString("Value", property.Value);
                    xml.WriteEndElement();
                }
                xml.WriteEndElement();
            }
            // The XmlWriter is disposed before this read, so its buffered output has been flushed
            // into the StringWriter.
            return writer.ToString();
        }
    }
}
