using System.Net;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.Services;

/// <summary>
/// Gives the credentials with which the firmware web pages of a device log in.
/// </summary>
public interface ICredentialService
{
    /// <summary>
    /// Gets the credential of the device with the given id and kind, or null when there is none.
    /// </summary>
    NetworkCredential GetCredential(Guid cameraEntity, Guid typeIdentity);

    void InvalidateCredentialsFor(Guid cameraEntity);

    bool IsCredentialFromServer(Guid cameraEntity);
}
