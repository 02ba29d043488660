using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Helpers;

/// <summary>
/// Static helper that queries the Milestone XProtect management server for
/// cameras and metadata items.
/// </summary>
internal static class MilestoneHelper
{
    /// <summary>
    /// Every RCP command is sent as this driver command, with the CGI query string as its
    /// parameter.
    /// </summary>
    private const string GetCommand = "GET:rcp.xml";

    internal static List<Item> GetItemsByKindFlat(Guid kind)
    {
        if(Configuration.Instance is null)
        {
            return new List<Item>();
        }

        var allItems = Configuration.Instance.GetItemsByKind(kind);
        return GetItemRecursive(allItems, kind);
    }

    internal static List<(Item camera, Item metadata)> GetCamerasFlat()
    {
        var result = new List<(Item, Item)>();
        var cameras = GetItemsByKindFlat(Kind.Camera);
        foreach (var camera in cameras)
        {
            var relatedItems = camera.GetRelated();
            var metadata = relatedItems.FirstOrDefault(r => r.FQID.Kind == Kind.Metadata);
            if (metadata is not null)
            {
                result.Add((camera, metadata));
            }
        }

        return result;
    }

    /// <summary>
    /// Returns null both when no configuration is loaded and when the camera or its related
    /// metadata item is missing.
    /// </summary>
    internal static (Item camera, Item metadata)? GetCameraAndMetadata(Guid cameraId)
    {
        if (Configuration.Instance is null)
        {
            return default;
        }

        var item = Configuration.Instance.GetItem(cameraId, Kind.Camera);
        if (item is null)
        {
            return default;
        }

        var relatedItems = item.GetRelated();
        var metaDetaItem = relatedItems.FirstOrDefault(r => r.FQID.Kind == Kind.Metadata);

        if(metaDetaItem is null)
        {
            return default;
        }

        return (item, metaDetaItem);
    }

    /// <summary>
    /// Queries all camera items in their folder hierarchy.
    /// </summary>
    internal static List<Item> GetGroupedCameras()
    {
        if (Configuration.Instance is null)
        {
            return new List<Item>();
        }

        // Returns the top-level items; callers walk GetChildren for the folder hierarchy.
        return Configuration.Instance.GetItemsByKind(Kind.Camera);
    }

    /// <summary>
    /// Captures a single JPEG keyframe from a camera's live video stream.
    /// Returns the raw JPEG bytes, or null if unavailable.
    /// </summary>
    internal static async Task<byte[]?> GetThumbnailAsync(Item cameraItem, int width)
    {
        var tcs = new TaskCompletionSource<byte[]?>();

        var liveSource = new JPEGLiveSource(cameraItem)
        {
            LiveModeStart = true,
            Width = width,
            Height = width + 1,
            KeyFramesOnly = true,
            AllowUpscaling = false
        };

        liveSource.SetKeepAspectRatio(keepAspectRatio: true, matchImageWidthHeight: false);

        // Attached before Init, so the first frame cannot arrive unheard. The first non-null frame
        // completes the task; later frames are ignored by TrySetResult.
        liveSource.LiveContentEvent += (object? sender, EventArgs e) =>
        {
            if (e is LiveContentEventArgs cArgs)
            {
                var content = cArgs.LiveContent;
                if (content is not null)
                {
                    tcs.TrySetResult(content.Content);
                }
            }
        };

        liveSource.Init();

        // There is no timeout or cancellation, so this waits until a frame arrives.
        var result = await tcs.Task.ConfigureAwait(true);

        liveSource.LiveModeStart = false;
        liveSource.Close();

        return result;
    }

    /// <summary>
    /// Executes an RCP CGI-style command on a device via the Milestone management server
    /// and returns the response string.
    /// </summary>
    /// <param name="cameraItem">The camera item to send the command to.</param>
    /// <param name="relativeCgiUri">Relative URI in CGI format (e.g. "rcp.xml?command=0x0a3c&type=F_FLAGS&direction=READ&num=0")</param>
    /// <returns>The raw response string from the device.</returns>
    internal static async Task<string> SendRcpCommandAsync(Item cameraItem, Uri relativeCgiUri)
    {
        var tcs = new TaskCompletionSource<string>();

        // Responses are broadcast, so the receiver matches its own by using the
        // TaskCompletionSource as SyncObject.
        object registeredReceiver = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver((Message message, FQID destination, FQID sender) =>
        {
            // A failed response fails the task, which the caller logs.
            if (message.Data is DriverResponseData answer && answer.SyncObject.Equals(tcs))
            {
                if (answer.Success)
                {
                    tcs.TrySetResult(answer.Response);
                }
                else
                {
                    tcs.TrySetException(new InvalidOperationException($"The driver command failed: {answer.Response}"));
                }
            }
            return null!;
        }), new MessageIdFilter("Control.DriverResponse"));

        try
        {
            // Takes only the query string; a URI without '?' throws IndexOutOfRangeException.
            var parameter = relativeCgiUri.ToString().Split('?')[1];
            var commandData = new DriverCommandData
            {
                Command = GetCommand,
                Parameter = parameter,
                SyncObject = tcs
            };

            EnvironmentManager.Instance.SendMessage(new Message("Control.DriverCommand", commandData), cameraItem.FQID);

            return await tcs.Task.ConfigureAwait(true);
        }
        finally
        {
            // Unregisters after the response, the failure or a throw.
            EnvironmentManager.Instance.UnRegisterReceiver(registeredReceiver);
        }
    }

    /// <summary>
    /// Depth-first search that collects matching items at every level, including the children of
    /// matching items.
    /// </summary>
    private static List<Item> GetItemRecursive(List<Item> items, Guid kind)
    {
        List<Item> result = new();
        foreach (var item in items)
        {
            if (item.FQID.Kind == kind)
                result.Add(item);

            result.AddRange(GetItemRecursive(item.GetChildren(), kind));
        }

        return result;
    }
}
