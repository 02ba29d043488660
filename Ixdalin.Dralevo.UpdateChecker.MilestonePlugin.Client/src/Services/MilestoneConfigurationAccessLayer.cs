/*
 * Reads and writes UpdateConfiguration as XML in the options configuration that the VideoOS
 * platform keeps under the plugin's GUID. Loading deserializes the stored node and falls back to a
 * new default configuration when nothing is stored or the XML cannot be read. Saving serializes
 * into a memory stream, parses that text back into an XmlDocument and hands its root node to the
 * platform. Both directions prohibit DTD processing.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Ixdalin.Dralevo.UpdateChecker.Common.Models;
using Ixdalin.Dralevo.UpdateChecker.Common.Services;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.UpdateChecker.MilestonePlugin.Client.Services;

internal sealed class MilestoneConfigurationAccessLayer : IConfigurationAccessService
{
    private readonly ILogger<MilestoneConfigurationAccessLayer> loggerField;

    public MilestoneConfigurationAccessLayer(ILogger<MilestoneConfigurationAccessLayer> logger)
    {
        loggerField = logger;
    }

    public UpdateConfiguration LoadProperties()
    {
        var xmlSerializer = new XmlSerializer(typeof(UpdateConfiguration));

        // With DTDs prohibited, stored XML that carries a document type declaration throws an
        // XmlException, which the catch below turns into the default configuration.
        var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };

        var node = VideoOS.Platform.Configuration.Instance.GetOptionsConfiguration(PluginDefinition.PluginGuid, true);
        if (node != null)
        {
            try
            {
                using var xmlNodeReader = new XmlNodeReader(node);
                using var xmlReader = XmlReader.Create(xmlNodeReader, readerSettings);
                return (UpdateConfiguration)xmlSerializer.Deserialize(xmlReader);
            }
            catch (Exception ex) when (ex is XmlException or InvalidOperationException)
            {
                loggerField.LogError("An exception occurred: {Message} Return the default configuration.", ex.Message);
            }
        }

        return new UpdateConfiguration();
    }

    public void SaveProperties(UpdateConfiguration configuration)
    {
        var xmlSerializer = new XmlSerializer(typeof(UpdateConfiguration));

        var writerSettings = new XmlWriterSettings
        {
            Indent = true,
            OmitXmlDeclaration = true
        };

        // The single empty namespace mapping stops the serializer from adding xsi and xsd
        // namespace declarations to the root element.
        var ns = new XmlSerializerNamespaces(new[]
        {
            XmlQualifiedName.Empty
        });

        var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit };

        try
        {
            using var memoryStream = new MemoryStream();

            // The writer is disposed in its own block so that its buffered output is flushed into
            // the stream before the stream is rewound.
            using (var writer = XmlWriter.Create(memoryStream, writerSettings))
            {
                xmlSerializer.Serialize(writer, configuration, ns);
            }

            // The stream is rewound, or the reader would start at the end and find no XML.
            memoryStream.Position = 0;

            var xmlDocument = new XmlDocument();
            using (var reader = XmlReader.Create(memoryStream, readerSettings))
            {
                xmlDocument.Load(reader);
            }

            // Because the XML declaration was omitted, the document's first child is the root
            // element and not a declaration node.
            VideoOS.Platform.Configuration.Instance.SaveOptionsConfiguration(PluginDefinition.PluginGuid, true, xmlDocument.FirstChild);
        }
        catch (XmlException ex)
        {
            loggerField.LogError("An XmlException occurred: {Message}", ex.Message);
        }
        
    }
}
