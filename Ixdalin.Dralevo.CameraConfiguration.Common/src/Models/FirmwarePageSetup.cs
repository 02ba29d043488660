namespace Ixdalin.Dralevo.CameraConfiguration.Common.Models;

/// <summary>
/// One firmware web page: its section, the identifier its tab is named after, the label shown, the
/// right a user needs to see it, and its address relative to the camera's address.
/// </summary>
public sealed record FirmwarePageSetup(
    NavigationSection Section,
    string PageIdentifier,
    string PageLabel,
    UserRights AccessRight,
    string PageExtension);
