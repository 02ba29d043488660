using System.Collections.ObjectModel;
using System.Security;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;

/// <summary>
/// Reads the cameras of a password-protected project file.
/// </summary>
public interface IReaderService
{
    /// <exception cref="Exceptions.ReadException">The file is missing, corrupt, or the password is wrong.</exception>
    Collection<CameraData> ReadCameras(string path, SecureString password);
}
