using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common;

/// <summary>
/// The system's configuration as the importer uses it: its recording servers and cameras, and the
/// plug-in's options. The host plug-in implements it.
/// </summary>
public interface ISystemAccessService
{
    Task<VmsError?> AddCameraToAsync(Guid serverId, CameraData camera, string groupName, CancellationToken ct);

    Task<VmsError?> DeleteCameraFromAsync(Guid serverId, CameraData camera, CancellationToken ct);

    /// <summary>
    /// Updates the camera already in the system, moving it to the server first when needed.
    /// </summary>
    Task<VmsError?> SetCameraToAsync(Guid serverId, CameraData camera, CancellationToken ct);

    /// <summary>
    /// Scans each item on every recording server and fills its available and faulty servers; an
    /// item that no server reaches becomes DataItemState.Error.
    /// </summary>
    Task ValidateSourceDataAsync(Dictionary<PhysicalAddress, ImportItem> importItems, IProgress<ProgressData> progress, CancellationToken ct);

    ReadOnlyCollection<RecorderServerData> GetRecordingServers();

    /// <summary>
    /// The cameras in the system, with MACs written as "AA-BB-CC-DD-EE-FF".
    /// </summary>
    Task<Collection<CameraData>> GetCamerasAsync(CancellationToken ct);

    Task StoreLastOpenedFilesAsync(ReadOnlyCollection<string> pathsToStore);

    Task<ReadOnlyCollection<string>> GetLastOpenedFilesAsync();
}
