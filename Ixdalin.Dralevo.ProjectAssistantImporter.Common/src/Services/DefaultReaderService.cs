/*
 * Reads cameras from a project file in two stages: a native wrapper decrypts and converts the file
 * to XML through a handle that is freed on every path, then each camera element's attributes
 * become a CameraData, with defaults for anything missing. Every failure the user should see
 * surfaces as ReadException, whether it comes from the wrapper's result code or from malformed
 * XML, MACs or attribute values.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Xml;
using System.Xml.Linq;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Exceptions;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Wrappers;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;

/// <summary>
/// Turns the project file into XML through PAImportWrapper and reads one CameraData from each
/// camera element (the README shows the XML). MACs come out as "AA-BB-CC-DD-EE-FF", positions in
/// radians (none without a latitude), and the recording server by name only (Guid.Empty) until it
/// is matched with the system.
/// </summary>
public sealed class DefaultReaderService : IReaderService
{
    public Collection<CameraData> ReadCameras(string path, SecureString password)
    {
        // The wrapper takes the password as plain text, so it is unwrapped from the SecureString
        // here.
        var handle = PAImportWrapper.ConvertToXml(path, new NetworkCredential(string.Empty, password).Password);
        string xml;
        try
        {
            xml = PAImportWrapper.GetResult(handle) switch
            {
                PAImportWrapper.PAImportResult.Success => PAImportWrapper.GetData(handle),
                PAImportWrapper.PAImportResult.InvalidFileStream => throw new ReadException(Strings.DefaultReaderService_Label_ErrorFileStream),
                PAImportWrapper.PAImportResult.DecryptionError => throw new ReadException(Strings.DefaultReaderService_Label_ErrorDecryption),
                _ => throw new ReadException(Strings.DefaultReaderService_Label_ErrorFileFormat),
            };
        }
        finally
        {
            // Runs even when a failed result throws, so the native handle is released on every
            // path.
            PAImportWrapper.Free(handle);
        }

        try
        {
            var cameras = new Collection<CameraData>();
            foreach (var e in XDocument.Parse(xml).Root.Elements("camera"))
            {
                var macText = (string?)e.Attribute("mac") ?? throw new FormatException("camera without mac");
                // Colons become hyphens so PhysicalAddress.Parse accepts the MAC;
                // "aa:bb:cc:dd:ee:ff" is stored as "AA-BB-CC-DD-EE-FF".
                var mac = PhysicalAddress.Parse(macText.Trim().Replace(':', '-').ToUpperInvariant());
                var pwd = (string?)e.Attribute("password");
                var recorder = (string?)e.Attribute("recorder");
                cameras.Add(new CameraData(
                    (string)e.Attribute("name") ?? string.Empty,
                    (string)e.Attribute("ip") ?? string.Empty,
                    BitConverter.ToString(mac.GetAddressBytes()),
                    e.Attribute("latitude") == null ? null : new GeoReference(Radians(e, "latitude"), Radians(e, "longitude"), (double?)e.Attribute("elevation") ?? 0.0),
                    new DeviceCaps(
                        Enum<DeviceTypes>(e, "deviceType"),
                        Enum<PlatformTypes>(e, "platform"),
                        (bool?)e.Attribute("ptz") ?? false,
                        (int?)e.Attribute("channels") ?? 1),
                    (string)e.Attribute("user") ?? string.Empty,
                    string.IsNullOrEmpty(pwd) ? null : new NetworkCredential(string.Empty, pwd).SecurePassword,
                    string.IsNullOrEmpty(recorder) ? null : new RecorderServerData(Guid.Empty, recorder)));
            }

            return cameras;
        }
        catch (Exception ex) when (ex is XmlException or FormatException)
        {
            // Bad numbers or booleans in attributes throw FormatException in the casts above and
            // land here too.
            throw new ReadException(Strings.DefaultReaderService_Label_ErrorFileFormat, ex);
        }
    }

    /// <summary>
    /// Degrees to radians, with a missing attribute counting as 0; 90 gives π/2, about 1.5708.
    /// </summary>
    private static double Radians(XElement e, string name) => ((double?)e.Attribute(name) ?? 0.0) * Math.PI / 180.0;

    /// <summary>
    /// Case-insensitive parse; a missing or unknown value gives default(T), which is Unknown for
    /// DeviceTypes and PlatformTypes.
    /// </summary>
    private static T Enum<T>(XElement e, string name)
        where T : struct
        => System.Enum.TryParse((string?)e.Attribute(name), true, out T value) ? value : default;
}
