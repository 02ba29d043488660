/*
 * Connects the import tool to the VMS configuration API through ISystemAccessService. It adds,
 * updates, moves and deletes camera hardware on recording servers, reads the existing cameras
 * back, and validates import rows by scanning every camera on every recording server in parallel.
 * Add and update first run a hardware scan to get the device address and driver path. They then
 * write the hardware, put its channels into camera and metadata groups, and rename the
 * sub-devices. Successful scans are cached per camera MAC and recorder name in a dictionary behind
 * a lock, so a scan made during validation is reused by a later add or update. Errors reported by
 * server tasks, and caught MIPExceptions, are logged and returned as localized VmsError values;
 * other exceptions propagate to the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

using Ixdalin.Dralevo.ProjectAssistantImporter.Common;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;
using Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Extensions;
using Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Helpers;
using Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Translation;

using Microsoft.Extensions.Logging;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Messaging;

using CommonStrings = Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation.Strings;
using Configuration = VideoOS.Platform.Configuration;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Services;

/// <summary>
/// Each operation builds fresh folder and item objects, so it reads the server configuration as it
/// is at that moment. The only mutable state kept between calls is the scan cache.
/// </summary>
internal sealed class MilestoneAccessLayer : ISystemAccessService
{
    /// <summary>
    /// Used as the element name when paths are written and in the "//" XPath query when they are
    /// read back, so both methods depend on this one value.
    /// </summary>
    private const string LastOpenedFilesPropertyID = "LastOpenedFiles";
    /// <summary>
    /// Upper bound on stored paths. With 14 distinct paths, entries 11 to 14 are dropped before
    /// saving.
    /// </summary>
    private const int LastOpenedFilesMaxEntries = 10;

    private readonly string defaultGroupName;
    private readonly string defaultGroupDescription;
    private readonly string defaultHardwareDescription;
    private readonly ILogger logger;
    /// <summary>
    /// The key is the camera MAC string joined directly with the recorder's Name, not its Id. Only
    /// successful scans are written, and nothing in this class removes entries. A camera therefore
    /// keeps its first successful scan result on a recorder for the lifetime of this instance.
    /// </summary>
    private readonly Dictionary<string, HardwareScanResultForCam> hardwareScanResultForCamCache;
    /// <summary>
    /// Guards only the lookup and the insert. The scan itself runs outside the lock, so two
    /// concurrent callers may both scan the same pair, and the later one overwrites the entry.
    /// </summary>
    private readonly object hardwareScanResultForCamCacheLock;

    public MilestoneAccessLayer(ILogger<MilestoneAccessLayer> logger)
    {
        this.defaultGroupName = Strings.MilestoneAccessLayer_DefaultGroupName;
        this.defaultGroupDescription = Strings.MilestoneAccessLayer_DefaultGroupDescription;
        this.defaultHardwareDescription = Strings.MilestoneAccessLayer_DefaultHardwareDescription;
        this.logger = logger;
        this.hardwareScanResultForCamCache = [];
        this.hardwareScanResultForCamCacheLock = new object();
    }

    /// <summary>
    /// Steps run in order: scan on the target recorder, add the hardware with the scanned address
    /// and driver path, save its name and description, add its channels to the group, then rename
    /// the sub-devices. It returns null on success. First throws InvalidOperationException for an
    /// unknown serverId, and that exception is not caught here.
    /// </summary>
    async Task<VmsError?> ISystemAccessService.AddCameraToAsync(
        Guid serverId,
        CameraData camera,
        string groupName,
        CancellationToken ct)
    {
        try
        {
            // Cancellation checks sit between steps. The OperationCanceledException they throw is
            // not caught, so work already saved on the server stays in place.
            ct.ThrowIfCancellationRequested();
            var recordingServerFolder = new RecordingServerFolder();
            RecordingServer rec = recordingServerFolder.RecordingServers.First(r => new Guid(r.Id) == serverId);

            // May return the cached result from an earlier validation run, without contacting the
            // device again.
            var scanResult = await this.HardwareScanAsync(camera, rec, ct).ConfigureAwait(false);
            ct.ThrowIfCancellationRequested();

            // A failed scan returns before anything is created on the server.
            if (!string.IsNullOrEmpty(scanResult.Error))
            {
                this.logger.LogError(
                    "AddCameraToAsync failed for camera {Cam} and ServerId {ServerId} at HardwareScanAsync for following reason: {Msg}",
                    camera.MAC,
                    serverId,
                    scanResult.Error);
                return new VmsError(string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.MilestoneAccessLayer_Error_AddCameraToAsync,
                        camera.IP,
                        scanResult.Error));
            }

            // Configures a server task object; nothing reaches the server until ExecuteDefault is
            // called below.
            AddHardwareServerTask addTask = rec.AddHardware();
            addTask.HardwareAddress = scanResult.Address;
            addTask.HardwareDriverPath = scanResult.DriverPath;
            addTask.UserName = camera.Username;
            addTask.SecurePassword = camera.Password;
            if (camera.Password == null)
            {
                // For some reason, MIP requires Password to be non-null (otherwise NullReferenceException is thrown)
                addTask.Password = string.Empty;
            }

            // Runs the add task and awaits it with the caller's token. The result's Path
            // identifies the newly created hardware item.
            var addResult = await addTask.ExecuteDefault()
                .WaitForTaskCompletion(ct)
                .ConfigureAwait(false);
            if (!string.IsNullOrEmpty(addResult.ErrorText))
            {
                this.logger.LogError(
                    "AddCameraToAsync failed for camera {Cam} and ServerId {ServerId} at AddHardware ServerTask (HwAddress: {HwAddr}, DriverPath: {DrPath}) for following reason: {Msg}",
                    camera.MAC,
                    serverId,
                    addTask.HardwareAddress,
                    addTask.HardwareDriverPath,
                    addResult.ErrorText);

                return new VmsError(string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.MilestoneAccessLayer_Error_AddCameraToAsync,
                        camera.IP,
                        addResult.ErrorText));
            }
            // Wraps the new hardware path so that its name, description and enabled flag can be
            // set and persisted.
            var hw = new Hardware(rec.ServerId, addResult.Path)
            {
                Name = camera.Unitname,
                Description = this.defaultHardwareDescription,
                Enabled = true,
            };
            // Saved before group membership, because AddCameraToGroup enumerates the channels
            // under this hardware object.
            hw.Save();

            ct.ThrowIfCancellationRequested();
            // A non-null error returns at once, so the sub-devices keep the names the server gave
            // them.
            var res = this.AddCameraToGroup(camera, groupName, hw, ct);
            if (res != null)
            {
                return res;
            }
            RenameSubDevices(camera, hw);

            // Always null at this point, which signals success.
            return res;
        }
        catch (MIPException mipEx)
        {
            // Only MIPException is turned into a generic error; any other exception reaches the
            // caller.
            this.logger.LogError(
                mipEx,
                "AddCameraToAsync failed for camera {Cam} and ServerId {ServerId}",
                camera.MAC,
                serverId);

            return new VmsError(string.Format(
                CultureInfo.CurrentCulture,
                Strings.MilestoneAccessLayer_Error_Unexpected,
                camera.IP));
        }
    }

    /// <summary>
    /// A null or empty groupName falls back to the default name. The group is found by exact,
    /// case-sensitive name, or created if missing. The hardware's camera channels are added to that
    /// camera group, and its metadata channels to a metadata group of the same name. Returns null
    /// on success, or a VmsError if a group cannot be created.
    /// </summary>
    private VmsError? AddCameraToGroup(CameraData camera, string groupName, Hardware hw, CancellationToken ct)
    {
        if (string.IsNullOrEmpty(groupName))
        {
            groupName = this.defaultGroupName;
        }

        var cameraGroupFolder = new CameraGroupFolder();
        // If several groups share the name, the first one listed is used.
        var camGroup =
            cameraGroupFolder.CameraGroups.Where(x => x.Name == groupName).FirstOrDefault();
        if (camGroup == null)
        {
            // CameraGroupFolder
            var grpRet = cameraGroupFolder.AddDeviceGroup(groupName, this.defaultGroupDescription);
            if (!string.IsNullOrEmpty(grpRet.ErrorText))
            {
                this.logger.LogError(
                    "CameraGroupFolder.AddDeviceGroup failed for camera {Cam} and groupName {GroupName} for following reason: {Msg}",
                    camera.MAC,
                    groupName,
                    grpRet.ErrorText);

                return new VmsError(string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.MilestoneAccessLayer_Error_Unexpected,
                    camera.IP));
            }
            // A newly created group is addressed on the master site, using the path returned by
            // the creation task.
            camGroup = new CameraGroup(EnvironmentManager.Instance.MasterSite.ServerId, grpRet.Path);
        }
        // see Form_AddCameraGroup_OnAddOK (VMS ConfigurationPlugin)
        foreach (Camera cam in hw.CameraFolder.Cameras)
        {
            // Each camera channel of the new hardware becomes a member, by path.
            camGroup.CameraFolder.AddDeviceGroupMember(cam.Path);
        }

        // A cancellation here leaves the cameras already added to the camera group.
        ct.ThrowIfCancellationRequested();
        var metadataGroupFolder = new MetadataGroupFolder();
        var metaGroup =
            metadataGroupFolder.MetadataGroups.Where(x => x.Name == groupName).FirstOrDefault();
        if (metaGroup == null)
        {
            // Same create-if-missing step as above, this time for the metadata group folder.
            var grpRet = metadataGroupFolder.AddDeviceGroup(groupName, this.defaultGroupDescription);
            if (!string.IsNullOrEmpty(grpRet.ErrorText))
            {
                this.logger.LogError(
                    "MetadataGroupFolder.AddDeviceGroup failed for camera {Cam} and groupName {GroupName} for following reason: {Msg}",
                    camera.MAC,
                    groupName,
                    grpRet.ErrorText);

                return new VmsError(string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.MilestoneAccessLayer_Error_Unexpected,
                    camera.IP));
            }
            metaGroup = new MetadataGroup(EnvironmentManager.Instance.MasterSite.ServerId, grpRet.Path);
        }
        // see Form_AddCameraGroup_OnAddOK (VMS ConfigurationPlugin)
        foreach (var meta in hw.MetadataFolder.Metadatas)
        {
            // Each metadata channel of the hardware becomes a member, by path.
            metaGroup.MetadataFolder.AddDeviceGroupMember(meta.Path);
        }

        // Null tells the caller that both groups now hold the channels.
        return null;
    }

    /// <summary>
    /// Numbers each kind of child device separately from 1, in the order its folder lists them, and
    /// saves every item on its own. For example, Unitname "Gate" with two camera channels gives
    /// "Gate - Camera 1" and "Gate - Camera 2". Camera names use a fixed invariant pattern; the
    /// other kinds use localized templates. Cameras and metadata channels are also enabled, while
    /// inputs, outputs, microphones and speakers are only renamed.
    /// </summary>
    private static void RenameSubDevices(CameraData camera, Hardware hwItem)
    {
        // "Refresh" object, because description (e.g. cam name) may have changed
        var hwItemClean = new Hardware(hwItem.ServerId, hwItem.Path);

        var camCntr = 1;
        foreach (Camera cam in hwItemClean.CameraFolder.Cameras)
        {
            cam.Enabled = true;
            // Every camera channel gets the same position, converted from the imported
            // GeoPosition.
            cam.GisPoint = ConfigParsingHelper.GeoRefToGisPoint(camera.GeoPosition);
            // Post-increment: the first channel gets 1, and the counter moves on for the next one.
            cam.Name = string.Format(CultureInfo.InvariantCulture, "{0} - Camera {1}", camera.Unitname, camCntr++);
            cam.Save();
        }

        var metaCntr = 1;
        foreach (Metadata meta in hwItemClean.MetadataFolder.Metadatas)
        {
            meta.Enabled = true;
            meta.Name = string.Format(CultureInfo.InvariantCulture, Strings.MilestoneAccessLayer_ItemNameTemplate_MetaData, camera.Unitname, metaCntr++);
            meta.Save();
        }

        var inputCntr = 1;
        foreach (InputEvent input in hwItemClean.InputEventFolder.InputEvents)
        {
            input.Name = string.Format(CultureInfo.InvariantCulture, Strings.MilestoneAccessLayer_ItemNameTemplate_InputEvents, camera.Unitname, inputCntr++);
            input.Save();
        }

        var outputCntr = 1;
        foreach (Output output in hwItemClean.OutputFolder.Outputs)
        {
            output.Name = string.Format(CultureInfo.InvariantCulture, Strings.MilestoneAccessLayer_ItemNameTemplate_Outputs, camera.Unitname, outputCntr++);
            output.Save();
        }

        var microphoneCntr = 1;
        foreach (Microphone microphone in hwItemClean.MicrophoneFolder.Microphones)
        {
            microphone.Name = string.Format(CultureInfo.InvariantCulture, Strings.MilestoneAccessLayer_ItemNameTemplate_Microphones, camera.Unitname, microphoneCntr++);
            microphone.Save();
        }

        var speakerCntr = 1;
        foreach (Speaker speaker in hwItemClean.SpeakerFolder.Speakers)
        {
            speaker.Name = string.Format(CultureInfo.InvariantCulture, Strings.MilestoneAccessLayer_ItemNameTemplate_Speakers, camera.Unitname, speakerCntr++);
            speaker.Save();
        }
    }

    /// <summary>
    /// Finds the hardware through the camera list that GetCamerasAsync reads from the server. The
    /// MAC is matched by plain string equality against the normalized values that method produces.
    /// The path is checked twice: once by item validation and once against the delete task's own
    /// selection list. Only then is the delete task run. Returns null on success.
    /// </summary>
    async Task<VmsError?> ISystemAccessService.DeleteCameraFromAsync(Guid serverId, CameraData camera, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        try
        {
            var recordingServerFolder = new RecordingServerFolder();
            RecordingServer rec = recordingServerFolder.RecordingServers.First(r => new Guid(r.Id) == serverId);

            var allCams = await this.GetCamerasAsync(ct).ConfigureAwait(false);
            // The cast holds because GetCamerasAsync adds only MilestoneCameraData entries. First
            // throws if no listed hardware has this MAC.
            var milestoneCam = (MilestoneCameraData)allCams.First(c => c.MAC == camera.MAC);
            var hwItemPath = milestoneCam.Hardware.Path;

            // Addressed through the target recorder's ServerId, using the hardware path found
            // above.
            var hwItem = new Hardware(rec.ServerId, hwItemPath);
            if (!hwItem.ValidateItem().ValidatedOk)
            {
                throw new InvalidOperationException("The Hardware path is not valid");
            }

            var deleteHardwareTask = rec.HardwareFolder.DeleteHardware();
            // Validates whether path is valid
            if (!deleteHardwareTask.ItemSelectionValues.ContainsValue(hwItemPath))
            {
                throw new InvalidOperationException("The Hardware path is not valid");
            }

            // Tells the delete task which hardware to remove; it must be one of the values checked
            // just above.
            deleteHardwareTask.ItemSelection = hwItemPath;
            var deleteHardware = await deleteHardwareTask.ExecuteDefault()
                .WaitForTaskCompletion(ct)
                .ConfigureAwait(false);

            if (!string.IsNullOrEmpty(deleteHardware.ErrorText))
            {
                this.logger.LogError(
                    "DeleteCameraFromAsync failed for camera {Cam} and ServerId {ServerId} for following reason: {Msg}",
                    camera.MAC,
                    serverId,
                    deleteHardware.ErrorText);

                return new VmsError(
                    string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.MilestoneAccessLayer_Error_DeleteHardware,
                        camera.IP,
                        deleteHardware.ErrorText));
            }

            // Null means the hardware was removed.
            return null;
        }
        catch (MIPException mipEx)
        {
            this.logger.LogError(mipEx, "DeleteCameraFromAsync failed for camera {Cam} and ServerId {ServerId}", camera.MAC, serverId);

            return new VmsError(string.Format(
                CultureInfo.CurrentCulture,
                Strings.MilestoneAccessLayer_Error_Unexpected,
                camera.IP));
        }
    }

    /// <summary>
    /// Updates existing hardware found by MAC. If it sits on another recorder, it is moved first.
    /// The camera is then scanned on the target recorder, and the hardware's address, name and user
    /// are saved. The stored password is changed only if it differs. Finally the position and
    /// sub-device names are refreshed. Returns null on success or the first error met.
    /// </summary>
    async Task<VmsError?> ISystemAccessService.SetCameraToAsync(Guid serverId, CameraData camera, CancellationToken ct)
    {
        try
        {
            var recordingServerFolder = new RecordingServerFolder();
            RecordingServer rec = recordingServerFolder.RecordingServers.First(r => new Guid(r.Id) == serverId);

            var allCams = await this.GetCamerasAsync(ct).ConfigureAwait(false);
            var cam = (MilestoneCameraData)allCams.First(c => c.MAC == camera.MAC);
            if (cam.RecordingServer == null)
            {
                throw new InvalidOperationException("SetCameraToAsync requires camera to have a RecordingServer set");
            }

            // Compares the recorder Id that was read from the server with the requested target.
            if (cam.RecordingServer.Id != serverId)
            {
                // Move camera to other recording server first
                var moveErr = await this.MoveCameraToAsync(serverId, camera, ct).ConfigureAwait(false);
                if (moveErr != null)
                {
                    return moveErr;
                }

                // Only Recorder and RecordingServer are replaced in the copy. Hardware still
                // refers to the item that was read before the move.
                cam = cam with
                {
                    // after move, we are now on the new Recorder and RecordingServer
                    Recorder = rec,
                    RecordingServer = new RecorderServerData(serverId, rec.Name),
                };
            }

            // scan always needs to happen on the recorder where the device is registered (use cam.Recorder after the
            // move above or rec in case HW is new in case of "Add camera")
            var scanResult = await this.HardwareScanAsync(camera, rec, ct).ConfigureAwait(false);
            // A failed scan returns here, after any move above has already taken effect.
            if (!string.IsNullOrEmpty(scanResult.Error))
            {
                this.logger.LogError(
                    "SetCameraToAsync failed for camera {Cam} and ServerId {ServerId} at HardwareScanAsync for following reason: {Msg}",
                    camera.MAC,
                    serverId,
                    scanResult.Error);
                return new VmsError(string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.MilestoneAccessLayer_Error_SetCameraToAsync,
                        camera.IP,
                        scanResult.Error));
            }

            // Update data in MIP
            var camHw = cam.Hardware;
            // The scan returns a full address string. GetCamerasAsync later reduces it to its host
            // part with Uri.
            camHw.Address = scanResult.Address;
            camHw.Name = camera.Unitname;
            camHw.UserName = camera.Username;
            // Important! Do this first, such that operations following are performed on the updated
            // device address
            camHw.Save();

            // Password Change: password differs from MIP password -> Save it to device
            var currentCredential = new NetworkCredential(string.Empty, cam.Password); // Original MIP password
            // Both SecureStrings are turned into plain strings only so the two passwords can be
            // compared.
            var newCredential = new NetworkCredential(string.Empty, camera.Password); // New password from CSV
            // Equal passwords skip the change task entirely.
            if (currentCredential.Password != newCredential.Password)
            {
                var changePasswordTask = camHw.ChangePasswordHardware();
                changePasswordTask.SecurePassword = camera.Password;
                changePasswordTask.UpdatePasswordOnDevice = false;

                // Awaits the password task with the caller's token; a non-empty ErrorText ends the
                // update.
                var updatePasswordResult = await changePasswordTask.ExecuteDefault()
                    .WaitForTaskCompletion(ct)
                    .ConfigureAwait(false);

                if (!string.IsNullOrEmpty(updatePasswordResult.ErrorText))
                {
                    this.logger.LogError(
                        "SetCameraToAsync failed for camera {Cam} and ServerId {ServerId} at ChangePasswordHardware for following reason: {Msg}",
                        camera.MAC,
                        serverId,
                        updatePasswordResult.ErrorText);

                    return new VmsError(string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.MilestoneAccessLayer_Error_SetCameraToAsync,
                            camera.IP,
                            updatePasswordResult.ErrorText));
                }
            }

            // update GIS coords
            foreach (var c in camHw.CameraFolder.Cameras)
            {
                // Sets the imported position on every camera channel and saves each one.
                // RenameSubDevices then sets the same value again on a freshly loaded object.
                c.GisPoint = ConfigParsingHelper.GeoRefToGisPoint(camera.GeoPosition);
                c.Save();
            }

            // Reloads the hardware by path and applies the naming scheme, so updated rows get the
            // same names as newly added ones.
            RenameSubDevices(camera, camHw);
            return null;
        }
        catch (MIPException mipEx)
        {
            this.logger.LogError(mipEx, "SetCameraToAsync failed for camera {Cam} and ServerId {ServerId}", camera.MAC, serverId);

            return new VmsError(string.Format(
                CultureInfo.CurrentCulture,
                Strings.MilestoneAccessLayer_Error_Unexpected,
                camera.IP));
        }
    }

    /// <summary>
    /// Starts one scan task per import item per recording server. Three items and two servers give
    /// six tasks. The tasks run on the thread pool, and progress is reported as each one finishes.
    /// Results are then sorted: an error or a MAC mismatch goes to FaultyRecordingServer, a match
    /// goes to AvailableRecordingServer. Items with no available recorder end up in Error state
    /// with no import action.
    /// </summary>
    async Task ISystemAccessService.ValidateSourceDataAsync(
        Dictionary<PhysicalAddress, ImportItem> importItems,
        IProgress<ProgressData> progress,
        CancellationToken ct)
    {
        var tasks = new List<Task<HardwareScanResultForCam>>();
        // Initial estimate only. With 5 items the first ETA is 60 seconds; later reports replace
        // it with measured values.
        const int secondsEta = 12;

        // create progress reporting only for VMS recording servers (there might also be additional Failover Recorders which do not count into this)
        // Approximate time required for validation: 12 seconds per device (because scans beyond the first will be executed in parallel with multiple recording servers)
        var pData = new ProgressData(0, importItems.Count, CommonStrings.MilestoneAccessLayer_Label_ValidatingData, TimeSpan.FromSeconds(secondsEta * importItems.Count));
        var pDataLock = new object();
        // Start time for the measured seconds-per-scan used in the ETA below.
        var start = DateTime.Now;

        var recordingServerFolder = new RecordingServerFolder();
        foreach (var item in importItems)
        {
            // Scans only for devices "registered" on a particular RecordingServer are counted (not Failover Servers)
            foreach (RecordingServer recServer in recordingServerFolder.RecordingServers)
            {
                // foreach variables are fresh on each iteration, so every lambda captures its own
                // item and recServer.
                tasks.Add(Task.Run(async () =>
                {
                    try
                    {
                        // Cached results return at once, which makes repeated validation of
                        // unchanged rows fast.
                        var result = await this.HardwareScanAsync(item.Value.Source, recServer, ct)
                            .ConfigureAwait(false);

                        // Report progress for EACH async method separately (count of tasks might change);
                        // scans finish on pool threads at once, so each count is taken under the lock.
                        lock (pDataLock)
                        {
                            // Value grows before the division below, so the divisor is at least 1.
                            // Max is reset to the current task count, which can be larger than the
                            // initial item count.
                            pData = pData with
                            {
                                Value = pData.Value + 1,
                                Max = tasks.Count,
                            };
                            var delta = DateTime.Now - start;
                            // For example, 2 scans done after 30 seconds give 15 seconds each, so
                            // with 6 tasks the ETA becomes 15 × 4 = 60 seconds.
                            var secPerItem = delta.TotalSeconds / pData.Value;
                            pData = pData with
                            {
                                Eta = TimeSpan.FromSeconds(secPerItem * (tasks.Count - pData.Value)),
                            };
                            progress.Report(pData);
                        }

                        return result;
                    }
                    catch (MIPException mipEx)
                    {
                        // A MIPException becomes a result carrying an error, so this server is
                        // listed as faulty rather than the whole validation failing. Other
                        // exceptions, including cancellation, make the awaited WhenAll throw, and
                        // the loop below does not run.
                        var res = new HardwareScanResultForCam
                        {
                            Server = recServer,
                            ScannedCamera = item.Value.Source,
                            Error = string.Format(
                                CultureInfo.CurrentCulture,
                                Strings.MilestoneAccessLayer_Error_Unexpected,
                                item.Value.Source.IP),
                        };

                        this.logger.LogError(
                            mipEx,
                            "HardwareScanAsync failed for camera {Cam} and ServerId {ServerId}",
                            res.ScannedCamera.MAC,
                            res.Server.Id);

                        return res;
                    }
                }));
            }
        }

        await Task.WhenAll(tasks).ConfigureAwait(false);
        // Results are handled one by one on this thread, in task order, so the import items are
        // never changed concurrently.
        for (var i = 0; i < tasks.Count; i++)
        {
            var task = tasks[i];
            if (task.IsCompleted && !task.IsCanceled && !task.IsFaulted)
            {
                var res = await task.ConfigureAwait(false);
                // The dictionary is keyed by PhysicalAddress, so the camera's MAC string is parsed
                // to find its row.
                var physKey = PhysicalAddress.Parse(res.ScannedCamera.MAC);
                var importItem = importItems[physKey];
                if (!string.IsNullOrEmpty(res.Error))
                {
                    importItem.FaultyRecordingServer.Add(new Guid(res.Server.Id), res.Error!);
                }
                else if (!res.Validated)
                {
                    // A scan that succeeded without being validated aborts the whole validation
                    // with this exception.
                    throw new InvalidOperationException("validated=false and no error msg is unexpected");
                }
                else
                {
                    // Check whether MAC returned from scan and loaded from import csv match
                    if (!string.IsNullOrEmpty(res.Mac) && !PhysicalAddress.Parse(res.Mac).Equals(physKey))
                    {
                        // Raised when the device at the given IP reports a different MAC than the
                        // import row. An empty MAC from the scan is treated as a match.
                        var err = string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.MilestoneAccessLayer_Error_ValidateMacMismatch,
                            res.ScannedCamera.IP,
                            res.ScannedCamera.MAC,
                            res.Mac);

                        this.logger.LogError(
                            "Failed to validate data for camera {IP}. MAC address of given IP does not match! Expected {MacSource} but got {MacDest}",
                            res.ScannedCamera.IP,
                            res.ScannedCamera.MAC,
                            res.Mac);

                        importItem.FaultyRecordingServer.Add(new Guid(res.Server.Id), err);
                    }
                    else
                    {
                        // Only a result with a server is counted as available.
                        if (res.Server != null)
                        {
                            importItem.AvailableRecordingServer.Add(new Guid(res.Server.Id));
                        }
                    }
                }
            }
        }

        // Runs after every result is recorded, so an item is marked as an error only when no
        // recorder accepted it.
        foreach (var item in importItems)
        {
            var importItem = item.Value;
            if (importItem.AvailableRecordingServer.Count == 0)
            {
                importItem.State = DataItemState.Error;
                importItem.ImportAction = ImportAction.None;
                // Uses the text of the first faulty entry as the item's error message.
                importItem.ErrorText = importItem.FaultyRecordingServer.FirstOrDefault().Value;
            }
        }
    }

    /// <summary>
    /// Builds a new list on every call. Each entry keeps its RecordingServer object, so later calls
    /// can reach the server item without searching again.
    /// </summary>
    ReadOnlyCollection<RecorderServerData> ISystemAccessService.GetRecordingServers()
    {
        // RecordingServers are first scanned when panel opens, edit mode is triggered or "Add as new ..."
        // must recreate them when panel opens or edit_mode triggered, such that client has up to date information

        var recorders = new List<RecorderServerData>();
        var recordingServerFolder = new RecordingServerFolder();
        foreach (RecordingServer rec in recordingServerFolder.RecordingServers)
        {
            recorders.Add(new MilestoneRecorderInfo(new Guid(rec.Id), rec.DisplayName, rec));
        }

        // this should be faster than AllRecordingServers, FindRecorderByIp as data
        // is already present in RecordingServerFolder.RecordingServers and no need for recreation
        return recorders.AsReadOnly();
    }

    /// <summary>
    /// Walks every hardware item on every recording server. Items whose driver settings have no
    /// property name containing "Mac" are skipped. For the rest it reads the MAC, host, user,
    /// password and first channel position into MilestoneCameraData. Passwords are read one server
    /// task at a time, so the run time grows with the hardware count. DeviceInfo is left null for
    /// every entry.
    /// </summary>
    public async Task<Collection<CameraData>> GetCamerasAsync(CancellationToken ct)
    {
        var hwCol = new Collection<CameraData>();

        var recordingServerFolder = new RecordingServerFolder();
        foreach (RecordingServer recServer in recordingServerFolder.RecordingServers)
        {
            foreach (Hardware? hwItem in recServer.HardwareFolder.Hardwares)
            {
                // something like [Ixdalin FLEXIDOME (820) 03 (820)] Properties
                var hwSettingsHeader = hwItem.HardwareDriverSettingsFolder.HardwareDriverSettings.First();
                // hwSettingsHeader.Properties contains HardwareDriverSettingsProperty("GrpA4", HardwareDriverSettingsProperty(grpTitleGuid, name="...")):
                // == HardwareDriverSettingsAbstractProperty(id, name)
                //   Id = 699c6535-73ab-48de-8d52-446a73b30c4b
                //   Name = Device Details
                // [Ixdalin FLEXIDOME (820) 03 (820)] Duplicates --> CHILDREN (only those are leaf nodes, there is no chance to access the unit mac a different way)
                var settingsValues = hwSettingsHeader.HardwareDriverSettingsChildItems.First();
                // There are 2 items: GmsCamId and GmsCamMac
                var cMacName = settingsValues.Properties.KeysFullName.FirstOrDefault(x => x.Contains("Mac"));
                // Hardware of another maker has no MAC setting: no camera of the file can match it.
                if (cMacName == null)
                {
                    continue;
                }

                // Normalized so it matches the form used by scan results and by the MAC lookups in
                // the other methods.
                var cMac = settingsValues.GetProperty(cMacName);
                cMac = ConfigParsingHelper.NormalizeMacString(cMac!);

                var cName = hwItem.Name;
                var cAddress = hwItem.Address;
                var cHost = new Uri(cAddress).Host;
                var cUser = hwItem.UserName;

                var readPwdJob = await hwItem.ReadPasswordHardware().WaitForTaskCompletion(ct).ConfigureAwait(false);
                string? pwd = null;
                // A failed read is logged, and the camera is still listed, with a null password.
                if (!string.IsNullOrEmpty(readPwdJob.ErrorText))
                {
                    this.logger.LogError(
                        "GetCamerasAsync failed for camera {Cam} and ServerId {ServerId} at ReadPasswordHardware for following reason: {Msg}",
                        cMac,
                        recServer,
                        readPwdJob.ErrorText);
                    pwd = null;
                }
                else
                {
                    // The task result must carry a Password property once ErrorText is empty.
                    pwd = readPwdJob.GetPropertyOrThrow("Password");
                }

                // Position is taken from the first camera channel only; hardware with no camera
                // channel (an I/O module) is listed without a position.
                var gpPoint = hwItem.CameraFolder.Cameras.FirstOrDefault()?.GisPoint;
                // gpPoint is null when there is no camera channel; it is passed as is to the
                // parser.
                var geoRef = ConfigParsingHelper.ParseGisPoint(gpPoint);

                // An empty or missing password is stored as null rather than as an empty
                // SecureString.
                hwCol.Add(new MilestoneCameraData(
                    cName,
                    cHost,
                    cMac,
                    geoRef,
                    null,
                    cUser,
                    string.IsNullOrEmpty(pwd) ? null : new NetworkCredential(string.Empty, pwd).SecurePassword,
                    new RecorderServerData(new Guid(recServer.Id), recServer.DisplayName),
                    recServer,
                    hwItem));
            }
        }

        return hwCol;
    }

    /// <summary>
    /// Finds the target recorder and the camera's hardware, then runs a move task pointing at the
    /// recorder's path. Returns null on success or a VmsError holding the task's error text. It
    /// does not check whether the hardware is already on that recorder. SetCameraToAsync calls it
    /// only when the recorder Ids differ.
    /// </summary>
    public async Task<VmsError?> MoveCameraToAsync(Guid serverId, CameraData camera, CancellationToken ct)
    {
        var recordingServerFolder = new RecordingServerFolder();
        RecordingServer destRecServer = recordingServerFolder.RecordingServers.First(r => new Guid(r.Id) == serverId);

        var allCams = await this.GetCamerasAsync(ct).ConfigureAwait(false);
        var cam = (MilestoneCameraData)allCams.First(c => c.MAC == camera.MAC);

        var moveHardware = cam.Hardware.MoveHardware();
        moveHardware.DestinationRecordingServer = destRecServer.Path;
        var result = await moveHardware.ExecuteDefault()
            .WaitForTaskCompletion(ct)
            .ConfigureAwait(false);

        if (!string.IsNullOrEmpty(result.ErrorText))
        {
            this.logger.LogError(
                "MoveHardware failed for camera {Cam} and ServerId {ServerId} for following reason: {Msg}",
                camera.MAC,
                serverId,
                result.ErrorText);

            return new VmsError(string.Format(
                CultureInfo.CurrentCulture,
                Strings.MilestoneAccessLayer_Error_MoveHardware,
                camera.IP,
                result.ErrorText));
        }

        return null;
    }

    /// <summary>
    /// Returns a cached result when the camera and recorder pair was scanned successfully before.
    /// Otherwise it scans the device with the driver numbers derived from its DeviceInfo. A failure
    /// returns a result with Error set and is not cached. On success, driver path, address,
    /// validated flag and normalized MAC are read from the task and the result is cached. Missing
    /// properties make GetPropertyOrThrow fail.
    /// </summary>
    private async Task<HardwareScanResultForCam> HardwareScanAsync(
        CameraData camera,
        RecordingServer recServer,
        CancellationToken ct = default)
    {
        lock (this.hardwareScanResultForCamCacheLock)
        {
            if (this.hardwareScanResultForCamCache.ContainsKey(camera.MAC + recServer.Name))
            {
                return this.hardwareScanResultForCamCache[camera.MAC + recServer.Name];
            }
        }

        var folder = new RecordingServerFolder();
        // default gives null strings and false Validated until the fields are filled below.
        var result = default(HardwareScanResultForCam);
        result.ScannedCamera = camera;
        result.Server = recServer;
        var drNumbers = MilestoneDrivers.GetIxdalinDriverNumbersByDeviceCaps(camera.DeviceInfo);
        // Driver numbers are joined with semicolons, so a and b become "a;b".
        var drNumbersStr = string.Join(";", drNumbers);
        // The last argument is true exactly when no password was given.
        var ret = await recServer.HardwareScan(
                camera.IP,
                drNumbersStr,
                camera.Username,
                camera.Password,
                camera.Password == null)
            .WaitForTaskCompletion(ct)
            .ConfigureAwait(false);

        if (ret.State != StateEnum.Success)
        {
            this.logger.LogError(
                "HardwareScan error on recorder {Recorder} for camera {Cam} (drivers {Drivers}) with message: {Msg} ",
                recServer.DisplayName,
                camera.MAC,
                drNumbersStr,
                ret.ErrorText);
            result.Error = ret.ErrorText;
            return result;
        }

        result.DriverPath = ret.GetPropertyOrThrow("HardwareDriverPath");
        result.Address = ret.GetPropertyOrThrow("HardwareAddress");
        // Exact, case-sensitive comparison: only the string "True" counts as validated.
        result.Validated = ret.GetPropertyOrThrow("HardwareScanValidated") == "True";
        result.Error = null;
        // Contrary to what the VMS suggests (see comments on driver page), Uuids are case insensitive
        // Just for the sake of it, normalize MAC to lower case and without any dividers
        var mac = ret.GetPropertyOrThrow("MacAddress");
        mac = ConfigParsingHelper.NormalizeMacString(mac!);
        result.Mac = mac;

        // Only successful scans reach this point, so failed scans are retried on the next call.
        lock (this.hardwareScanResultForCamCacheLock)
        {
            this.hardwareScanResultForCamCache[camera.MAC + recServer.Name] = result;
        }

        return result;
    }

    /// <summary>
    /// Distinct keeps the first occurrence of each path in its original order, and only the first
    /// 10 are kept. Each path becomes a child element under a single root element, which is saved
    /// as this plugin's options configuration.
    /// </summary>
    async Task ISystemAccessService.StoreLastOpenedFilesAsync(ReadOnlyCollection<string> pathsToStore)
    {
        var distinctPaths = pathsToStore.Distinct().ToList();
        if (distinctPaths.Count > LastOpenedFilesMaxEntries)
        {
            // With 13 distinct paths this removes indices 10 to 12, that is, 3 entries.
            distinctPaths.RemoveRange(LastOpenedFilesMaxEntries, distinctPaths.Count - LastOpenedFilesMaxEntries);
        }

        var doc = new XmlDocument();
        var root = doc.CreateElement("root");
        doc.AppendChild(root);
        foreach (var path in distinctPaths)
        {
            var child = doc.CreateElement(LastOpenedFilesPropertyID);
            child.InnerText = path;
            _ = root.AppendChild(child);
        }

        // The configuration save runs on a pool thread, so the caller's thread is not blocked.
        await Task.Run(() => Configuration.Instance.SaveOptionsConfiguration(
                PluginDefinition.PluginGuid,
                true,
                root))
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Reads the plugin's options configuration on a pool thread and returns the text of every
    /// LastOpenedFiles element, in document order. Returns an empty list when no configuration is
    /// stored.
    /// </summary>
    async Task<ReadOnlyCollection<string>> ISystemAccessService.GetLastOpenedFilesAsync()
    {
        var fileList = new List<string>();
        XmlNode? option =
            await Task.Run(() => Configuration.Instance.GetOptionsConfiguration(PluginDefinition.PluginGuid, true))
                .ConfigureAwait(false);
        // The "//" query matches these elements at any depth; a null option yields null here.
        var lastFileNodes = option?.SelectNodes("//" + LastOpenedFilesPropertyID);
        if (lastFileNodes == null)
        {
            return fileList.AsReadOnly();
        }

        foreach (XmlNode lastFileNode in lastFileNodes)
        {
            fileList.Add(lastFileNode.InnerText);
        }

        return fileList.AsReadOnly();
    }

    /// <summary>
    /// Extends CameraData with the server-side Recorder and Hardware objects. Delete, move and
    /// update work on the hardware found by GetCamerasAsync without looking it up again. As a
    /// positional record, its equality also compares these two objects.
    /// </summary>
    private sealed record MilestoneCameraData(
        string Unitname,
        string IP,
        string MAC,
        GeoReference GeoPosition,
        DeviceCaps? DeviceInfo,
        string Username,
        SecureString? Password,
        RecorderServerData RecordingServer,
        RecordingServer Recorder,
        Hardware Hardware) : CameraData(
        Unitname, IP, MAC, GeoPosition, DeviceInfo, Username, Password, RecordingServer);

    /// <summary>
    /// Carries the RecordingServer object alongside the id and name that callers see.
    /// </summary>
    private sealed class MilestoneRecorderInfo : RecorderServerData
    {
        public MilestoneRecorderInfo(Guid id, string name, RecordingServer recorder)
            : base(id, name) => this.Recorder = recorder;

        public RecordingServer Recorder { get; }
    }

    /// <summary>
    /// A struct, so the value stored in the cache and the value returned are separate copies. Error
    /// is null after a successful scan, and Server and ScannedCamera are set before the scan
    /// begins.
    /// </summary>
    private struct HardwareScanResultForCam
    {
        public string? Error;
        public string? DriverPath;
        public string? Address;
        public string? Mac;
        public bool Validated;
        public RecordingServer Server;
        public CameraData ScannedCamera;
    }
}
