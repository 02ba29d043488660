/*
 * Builds the import list and carries it out. LoadItemsFromFileAndVmsAsync reads the file, matches
 * its cameras by MAC with the system's, and sets each item's state and default action.
 * ValidateImportItemsAsync hands the New and Correct items to the system for scanning, and
 * ImportItemsAsync runs each CreateNew or Override action one at a time. All three work on the
 * shared ImportItems, so validation and import see only what the load put there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;

/// <summary>
/// Reads the project file with IReaderService and works on the system through ISystemAccessService.
/// </summary>
public sealed class ImportDataModelService : IImportDataModelService, IStorageService
{
    private readonly ISystemAccessService systemAccessService;
    private readonly IReaderService readerService;

    public ImportDataModelService(ISystemAccessService systemAccessService, IReaderService readerService)
    {
        this.systemAccessService = systemAccessService;
        this.readerService = readerService;
    }

    /// <summary>
    /// Items are only ever added in this class; a MAC present from an earlier load keeps its item,
    /// and the file's camera with that MAC is skipped.
    /// </summary>
    public Dictionary<PhysicalAddress, ImportItem> ImportItems { get; } = new();

    public ReadOnlyCollection<RecorderServerData> GetRecordingServers() => this.systemAccessService.GetRecordingServers();

    public async Task LoadItemsFromFileAndVmsAsync(string path, SecureString password, CancellationToken ct)
    {
        // The file is read on a worker thread; the token only stops it before it starts.
        var cameras = await Task.Run(() => this.readerService.ReadCameras(path, password), ct).ConfigureAwait(false);
        var recorders = this.GetRecordingServers();
        var systemCameras = new Dictionary<PhysicalAddress, CameraData>();
        foreach (var camera in await this.systemAccessService.GetCamerasAsync(ct).ConfigureAwait(false))
        {
            var key = PhysicalAddress.Parse(camera.MAC);
            // Of system cameras sharing a MAC, the first one returned is kept.
            if (!systemCameras.ContainsKey(key))
            {
                systemCameras.Add(key, camera);
            }
        }

        foreach (var camera in cameras)
        {
            // The first camera of the file with a MAC wins; a later one with the same MAC is left out.
            var key = PhysicalAddress.Parse(camera.MAC);
            if (this.ImportItems.ContainsKey(key))
            {
                continue;
            }

            systemCameras.TryGetValue(key, out var destination);
            // The file names its recording server; an unknown name keeps the system's server of the
            // camera, or none (unassigned) for a new one.
            var item = new ImportItem
            {
                Source = camera with
                {
                    RecordingServer = recorders.FirstOrDefault(r => r.Name == camera.RecordingServer?.Name) ?? destination?.RecordingServer,
                },
                Destination = destination,
            };
            // Order matters: a bad IP makes the item Invalid even when the camera exists, and an
            // empty IP, the reader's default, counts as bad. Otherwise a camera absent from the
            // system is New, one whose compared values are all equal is Duplicate, and any
            // difference makes it Correct.
            item.State = Uri.CheckHostName(camera.IP) == UriHostNameType.Unknown ? DataItemState.Invalid
                : destination == null ? DataItemState.New
                : new ImportDataTableRowViewModel(item).ItemSourceDestinationDiff.All(d => d.IsEqual) ? DataItemState.Duplicate
                : DataItemState.Correct;
            // Invalid and Duplicate items are skipped by default.
            item.ImportAction = item.State switch
            {
                DataItemState.New => ImportAction.CreateNew,
                DataItemState.Correct => ImportAction.Override,
                _ => ImportAction.Skip,
            };
            this.ImportItems.Add(key, item);
        }
    }

    public Task ValidateImportItemsAsync(IProgress<ProgressData> progress, CancellationToken ct)
    {
        // Items shared with ImportItems, so the scan results land in them.
        var toValidate = this.ImportItems
            .Where(i => i.Value.State is DataItemState.New or DataItemState.Correct)
            .ToDictionary(i => i.Key, i => i.Value);
        return this.systemAccessService.ValidateSourceDataAsync(toValidate, progress, ct);
    }

    public async Task<ReadOnlyCollection<VmsError>> ImportItemsAsync(IProgress<ProgressData> progress, CancellationToken ct)
    {
        // Only items whose action changes the system are run, in the dictionary's order.
        var items = this.ImportItems.Values
            .Where(i => i.ImportAction is ImportAction.CreateNew or ImportAction.Override)
            .ToList();
        var errors = new List<VmsError>();
        var start = DateTime.Now;
        progress.Report(new ProgressData(0, items.Count, Strings.ImportDataModelService_Label_StartImport, default));
        for (var i = 0; i < items.Count; i++)
        {
            // Cancelling stops before the next item; items already done stay in the system.
            ct.ThrowIfCancellationRequested();
            var error = await this.ImportItemAsync(items[i], ct).ConfigureAwait(false);
            if (error != null)
            {
                items[i].State = DataItemState.Error;
                items[i].ErrorText = error.Message;
                errors.Add(error);
            }

            var done = i + 1;
            // Eta is the average time per item so far times the items left: 4 of 10 done after 20
            // s gives 5 s each and 30 s left.
            var secondsPerItem = (DateTime.Now - start).TotalSeconds / done;
            progress.Report(new ProgressData(done, items.Count, Strings.ImportDataModelService_Label_Importing, TimeSpan.FromSeconds(secondsPerItem * (items.Count - done))));
        }

        return errors.AsReadOnly();
    }

    /// <summary>
    /// Storage of recent files is passed straight to the system access service.
    /// </summary>
    public Task<ReadOnlyCollection<string>> GetLastOpenedFilesAsync() => this.systemAccessService.GetLastOpenedFilesAsync();

    public Task StoreLastOpenedFilesAsync(ReadOnlyCollection<string> pathsToStore) => this.systemAccessService.StoreLastOpenedFilesAsync(pathsToStore);

    /// <summary>
    /// New devices are added; one in the system is updated (Override) or, for CreateNew, deleted
    /// from its server and added again, which loses its recordings.
    /// </summary>
    private async Task<VmsError?> ImportItemAsync(ImportItem item, CancellationToken ct)
    {
        var server = item.Source.RecordingServer;
        if (server == null)
        {
            // An item without a recording server is reported as an error, and the system is left
            // untouched.
            return new VmsError(item.Source.IP + ": " + Strings.ImportDataTable_Label_Unassigned);
        }

        if (item.Destination != null)
        {
            if (item.ImportAction == ImportAction.Override)
            {
                // Override of an existing camera updates it in place on the file's server.
                return await this.systemAccessService.SetCameraToAsync(server.Id, item.Source, ct).ConfigureAwait(false);
            }

            // CreateNew of an existing camera deletes it from the server it is on now; if that
            // fails, nothing is added.
            var deleteError = await this.systemAccessService.DeleteCameraFromAsync(item.Destination.RecordingServer.Id, item.Destination, ct).ConfigureAwait(false);
            if (deleteError != null)
            {
                return deleteError;
            }
        }

        // New cameras, and recreated ones after their delete, are added to the file's server with
        // an empty group name; without a Destination, both actions end here.
        return await this.systemAccessService.AddCameraToAsync(server.Id, item.Source, string.Empty, ct).ConfigureAwait(false);
    }
}
