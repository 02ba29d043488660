/*
 * Stores settings as JSON text inside child elements of one XML node, kept in the platform options
 * configuration under the settings id. The node is read once at construction and falls back to an
 * empty root element. Load reads a child's text. Save writes it, stores the whole node again and
 * then broadcasts a change message.
 */
using System.Text.Json;
using System.Xml;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Messages;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Services;
using CommunityToolkit.Mvvm.Messaging;
using VideoOS.Platform;

namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Services;

/// <summary>
/// Implements settings storage which provides save and load mechanisms required, but overridden for Milestone service
/// </summary>
public class MilestoneSettingsStorage : ISettingsStorage
{
    private const string RootName = "root";
    private readonly XmlNode settings;

    /// <summary>
    /// Constructor for settings
    /// </summary>
    public MilestoneSettingsStorage()
    {
        settings = Configuration.Instance.GetOptionsConfiguration(Constants.SettingsGuid, false)
                   ?? new XmlDocument().CreateElement(RootName);
    }

    /// <inheritdoc />
    public T? Load<T>(string key) where T : class
    {
        // The key serves here as an XPath relative to the settings node and in Save as an element
        // name, so only simple names resolve to the same element.
        XmlNode? node = settings.SelectSingleNode(key);

        // A missing element or empty text gives null rather than a deserialization error.
        if (node?.InnerText is not { Length: > 0 } json)
        {
            return null;
        }

        return JsonSerializer.Deserialize<T>(json);
    }

    /// <inheritdoc />
    public void Save<T>(string key, T value) where T : class
    {
        string? json = JsonSerializer.Serialize(value);
        if (json is not null)
        {
            XmlNode? node = settings.SelectSingleNode(key);
            if (node is null)
            {
                node = settings.OwnerDocument!.CreateElement(key);
                settings.AppendChild(node);
            }

            node.InnerText = json;
            Configuration.Instance.SaveOptionsConfiguration(Constants.SettingsGuid, false, settings);
        }

        WeakReferenceMessenger.Default.Send(new SettingChangedMessage<T>(value));
    }
}
