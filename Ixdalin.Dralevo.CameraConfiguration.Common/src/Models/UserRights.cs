namespace Ixdalin.Dralevo.CameraConfiguration.Common.Models;

/// <summary>
/// The rights a role can be given; each name is also the id of its security action.
/// </summary>
public enum UserRights
{
    AllowFullConfig,
    AllowVideoConfig,
    AllowHardwareConfig,
}
