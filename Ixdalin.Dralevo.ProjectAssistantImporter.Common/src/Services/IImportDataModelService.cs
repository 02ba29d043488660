using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;

/// <summary>
/// The cameras of the loaded project file, matched with the system, and the steps run on them.
/// </summary>
public interface IImportDataModelService
{
    /// <summary>
    /// The items of the last load, keyed by MAC address.
    /// </summary>
    Dictionary<PhysicalAddress, ImportItem> ImportItems { get; }

    /// <summary>
    /// Reads the project file and adds one item per camera to ImportItems, with its state and
    /// action from the match against the system's cameras and recording servers.
    /// </summary>
    Task LoadItemsFromFileAndVmsAsync(string path, SecureString password, CancellationToken ct);

    /// <summary>
    /// Scans the new items and those that differ from the system on the recording servers.
    /// </summary>
    Task ValidateImportItemsAsync(IProgress<ProgressData> progress, CancellationToken ct);

    /// <summary>
    /// Runs each item's action on the system; an item that fails becomes DataItemState.Error.
    /// </summary>
    /// <returns>The errors, one per failed item.</returns>
    Task<ReadOnlyCollection<VmsError>> ImportItemsAsync(IProgress<ProgressData> progress, CancellationToken ct);

    ReadOnlyCollection<RecorderServerData> GetRecordingServers();
}
