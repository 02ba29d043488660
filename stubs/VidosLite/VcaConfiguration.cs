// Stand-in for the maker's VCA configuration (Vcs.VidosLite, native, served by no registry). It
// reads and writes a plain layout of its own, no proprietary format: the UTF-8 text of
// <VcaConfiguration><Script>rule script</Script></VcaConfiguration>.
using System;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Vcs.VidosLite
{
    public class VcaConfiguration
    {
        private readonly VcaScriptTag scriptTag;

        /// <summary>
        /// Bytes that are not this layout give an empty script.
        /// </summary>
        public VcaConfiguration(byte[] configuration)
        {
            string script = string.Empty;
            try
            {
                script = XDocument.Parse(Encoding.UTF8.GetString(configuration)).Root?.Element("Script")?.Value ?? string.Empty;
            }
            catch (XmlException)
            {
            }
            scriptTag = new VcaScriptTag(script);
        }

        public VcaConfiguration(string script)
        {
            scriptTag = new VcaScriptTag(script ?? string.Empty);
        }

        public VcaScriptTag GetScriptTag() => scriptTag;

        /// <summary>
        /// Line breaks are written as character references, so the script reads back unchanged.
        /// </summary>
        public byte[] ToArray()
        {
            var text = new StringBuilder();
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { OmitXmlDeclaration = true, NewLineHandling = NewLineHandling.Entitize }))
            {
                new XElement("VcaConfiguration", new XElement("Script", scriptTag.Text)).WriteTo(writer);
            }
            return Encoding.UTF8.GetBytes(text.ToString());
        }
    }
}
