/*
 * Holds one camera's network address, location, device capabilities, credentials and recording
 * server, and maps each property to a label read from string resources.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Text;
using Ixdalin.Dralevo.Common.Exceptions;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

public record CameraData (string Unitname, string IP, string MAC, GeoReference GeoPosition, DeviceCaps DeviceInfo, string Username, SecureString Password, RecorderServerData RecordingServer)
{
    public static string GetPropertyName(PropertyInfo property)
    {
        ArgumentNullHelper.ThrowIfNull(property, nameof(property));

        // The lookup key is the property name with a prefix, so Password gives
        // CameraData_Label_Password; a missing resource throws NotImplementedException.
        return Strings.ResourceManager
            .GetString("CameraData_Label_" + property.Name, CultureInfo.InvariantCulture) ?? throw new NotImplementedException();
    }
}
