/*
 * Serves the web host's camera requests from the XProtect configuration. Each per-camera call
 * first resolves the id through the helper, which needs both the camera and a related metadata
 * item, and returns null when either is missing. Groups become a tree of folders and cameras
 * sorted by name. Snapshots and RCP commands are passed to the helper, and streams are handed out
 * as LiveViewer instances. RTSP, device images and telemetry are not served here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.Common.Comparer;
using Ixdalin.Dralevo.WebApp.Host.Interfaces;
using Mivotra.Config.Openface.Generated.Models;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using Hostinfo = Mivotra.Config.Openface.Generated.Models.HostInfo;
using Camera = Mivotra.Config.Openface.Generated.Models.Camera;
using Group = Mivotra.Config.Openface.Generated.Models.Group;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Helpers;
using Ixdalin.Dralevo.CameraConfiguration.Common.Helpers;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Services;

/// <summary>
/// Milestone implementation of <see cref="ICameraHostService"/> that adapts the XProtect
/// runtime to the generic <c>WebHostApp</c>. Registered by
/// <see cref="WebApp.ServiceCollectionExtensions.AddWebApp"/> as a singleton.
/// </summary>
internal sealed class MilestoneCameraHostService(ILogger<MilestoneCameraHostService> logger) : ICameraHostService
{
    /// <inheritdoc/>
    public Task<Camera?> GetCameraAsync(Guid cameraId, CancellationToken cancellationToken)
    {
        var result = MilestoneHelper.GetCameraAndMetadata(cameraId);
        // A camera without a metadata item is reported as not found as well.
        if (result is null)
        {
            return Task.FromResult<Camera?>(null);
        }
        var (camera, _) = result.Value;
        return Task.FromResult<Camera?>(ToCamera(camera));
    }

    /// <inheritdoc/>
    public Task<List<Group>> GetGroupedCamerasAsync(CancellationToken cancellationToken)
    {
        var items = MilestoneHelper.GetGroupedCameras();
        // Top-level items keep the configuration's order; only the levels below them are sorted.
        var result = items.Select(ToGroupRecursive).ToList();
        return Task.FromResult(result);
    }

    /// <inheritdoc/>
    public async Task<byte[]?> GetSnapshotAsync(Guid cameraId, int width, CancellationToken cancellationToken)
    {
        var result = MilestoneHelper.GetCameraAndMetadata(cameraId);
        if (result is null)
        {
            return null;
        }
        var (camera, _) = result.Value;
        return await MilestoneHelper.GetThumbnailAsync(camera, width).ConfigureAwait(true);
    }

    /// <inheritdoc/>
    public Task<IDisposable?> GetStreamAsync(Guid cameraId, Action<byte[]> receiveFrame, CancellationToken cancellationToken)
    {
        var result = MilestoneHelper.GetCameraAndMetadata(cameraId);
        if (result is null)
        {
            return Task.FromResult<IDisposable?>(null);
        }
        var (camera, metadata) = result.Value;
        // The caller owns the returned viewer and ends the stream by disposing it; frames raised
        // before the handler is attached on the next line are lost.
        var liveViewer = new LiveViewer(camera, metadata);
        liveViewer.FrameReceived += receiveFrame;
        return Task.FromResult<IDisposable?>(liveViewer);
    }

    /// <inheritdoc/>
    public async Task<byte[]?> SendRcpCommandAsync(Guid cameraId, uint opcode, int? numDesc, Stream? body, CancellationToken cancellationToken)
    {
        var relativeUri = await RcppCgiHelper.GetRelativeCgiUriAsync(opcode, numDesc, body).ConfigureAwait(false);
        var result = MilestoneHelper.GetCameraAndMetadata(cameraId);
        if (result is null)
        {
            return null;
        }
        var (camera, _) = result.Value;
        try
        {
            var responseString = await MilestoneHelper.SendRcpCommandAsync(camera, relativeUri).ConfigureAwait(true);
            // A response that deserializes to null gives a null result.
            return RcppCgiHelper.DeserializeRcppCgiResponse(responseString)?.GetContentAsBytes();
        }
        catch (Exception ex)
        {
            // Log and rethrow to preserve the diagnostic context.
            logger.LogError("Error sending rcp command: {Message}", ex.Message);
            throw;
        }
    }

    /// <inheritdoc/>
    public Task<WebSocket?> GetRtspWebSocket(Guid cameraId, CancellationToken cancellationToken)
    {
        // RTSP is not supported as streaming protocol with current milestone interface implementation.
        return Task.FromResult<WebSocket?>(null);
    }

    /// <inheritdoc/>
    public Task SubmitTelemetryAsync(string path, string data, string? traceParent, string? traceState, CancellationToken cancellationToken)
    {
        // Server-only routine for now
        return Task.CompletedTask;
    }

    /// <inheritdoc/>
    public Task<byte[]?> GetDeviceImageAsync(Guid cameraId, CancellationToken cancellationToken)
    {
        return Task.FromResult<byte[]?>(null);
    }

    /// <inheritdoc/>
    public Task<Hostinfo?> GetHostInfoAsync(CancellationToken cancellationToken)
    {
        // Returns a new HostInfo with default property values rather than null.
        return Task.FromResult<Hostinfo?>(new Hostinfo());
    }

    /// <summary>
    /// Builds one group from a folder item. Leaf children become cameras if they pass the ProductID
    /// filter, and every other child becomes a subgroup by recursion, so a folder with no matching
    /// camera still appears as an empty group.
    /// </summary>
    private static Group ToGroupRecursive(Item group)
    {
        var item = new Group
        {
            Id = group.FQID.ObjectId,
            Name = group.Name,
            Groups = new List<Group>(),
            Cameras = new List<Camera>()
        };

        var comparer = new LogicalStringComparer();
        // Children sort by name through LogicalStringComparer, with the object id breaking ties; a
        // SortedSet keeps only one of two entries the comparer calls equal, which takes both the
        // same name and the same id.
        var groups = new SortedSet<Group>(Comparer<Group>.Create((x, y) =>
        {
            int c = comparer.Compare(x.Name, y.Name);
            return c != 0 ? c : x.Id.CompareTo(y.Id);
        }));

        var cameras = new SortedSet<Camera>(Comparer<Camera>.Create((x, y) =>
        {
            int c = comparer.Compare(x.Name, y.Name);
            return c != 0 ? c : x.Id.CompareTo(y.Id);
        }));

        foreach (var child in group.GetChildren())
        {
            // A child counts as a camera only when it reports no children; any other HasChildren
            // value sends it down the subgroup path.
            if (child.HasChildren == HasChildren.No)
            {
                // Only items whose ProductID contains "ixdalin", ignoring case, are listed; items
                // with no ProductID are skipped.
                if(!child.Properties.TryGetValue("ProductID", out string? productId) || productId.IndexOf("ixdalin", StringComparison.OrdinalIgnoreCase) < 0)
                {
                    continue;
                }
                var camera = ToCamera(child);
                cameras.Add(camera);
                continue;
            }

            var subGroup = ToGroupRecursive(child);
            groups.Add(subGroup);
        }

        // The sorted sets replace the empty lists set above, so both output lists come out in
        // comparer order.
        item.Groups = groups.ToList();
        item.Cameras = cameras.ToList();
        return item;
    }

    private static Camera ToCamera(Item camera)
    {
        // Only the id and the name are copied; the item's other properties are not carried over.
        return new Camera
        {
            Id = camera.FQID.ObjectId,
            Name = camera.Name,
        };
    }
}
