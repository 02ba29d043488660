using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client
{
    /// <summary>
    /// Utility class containing Milestone-specific helper functions for SDK interactions.
    /// </summary>
    internal static class MilestoneHelper
    {
        private const string GetCommand = "GET:rcp.xml";

        /// <summary>
        /// Gets all items of a specified kind recursively from the entire configuration hierarchy.
        /// </summary>
        /// <param name="kind">The kind of items to retrieve.</param>
        /// <returns>A list containing all items of the specified kind.</returns>
        internal static List<Item> GetItemsByKindFlat(Guid kind)
        {
            // Returns an empty list when the configuration is not yet loaded, so callers never see
            // null.
            return VideoOS.Platform.Configuration.Instance == null
                ? []
                : GetItemRecursive(VideoOS.Platform.Configuration.Instance.GetItemsByKind(kind), kind);
        }

        /// <summary>
        /// Gets all camera-metadata pairs recursively from the entire configuration hierarchy.
        /// </summary>
        /// <returns>A list of tuples containing camera items paired with their metadata items.</returns>
        internal static List<(Item CameraItem, Item MetadataItem)> GetCamerasFlat()
        {
            var cameraMetadataPairs = new List<(Item CameraItem, Item MetadataItem)>();
            var allCameras = GetItemsByKindFlat(Kind.Camera);

            foreach (Item camera in allCameras)
            {
                // Only the first related metadata item is used; cameras without one are left out
                // of the result.
                var metadata = camera.GetRelated().FirstOrDefault(r => r.FQID.Kind == Kind.Metadata);
                if (metadata != null)
                {
                    cameraMetadataPairs.Add((camera, metadata));
                }
            }

            return cameraMetadataPairs;
        }

        /// <summary>
        /// Gets the camera with its associated metadata device using the camera ID.
        /// </summary>
        /// <param name="cameraId">The camera ID to search for.</param>
        /// <returns>Tuple containing camera and metadata items if found, null otherwise.</returns>
        internal static (Item CameraItem, Item MetadataItem)? GetCameraAndMetadata(Guid cameraId)
        {
            // Null covers three cases alike: no configuration, unknown camera, or camera without a
            // metadata channel.
            if (VideoOS.Platform.Configuration.Instance == null)
            {
                return null;
            }

            var camera = VideoOS.Platform.Configuration.Instance.GetItem(cameraId, Kind.Camera);
            if (camera == null)
            {
                return null;
            }

            var metadata = camera.GetRelated().FirstOrDefault(r => r.FQID.Kind == Kind.Metadata);
            if (metadata == null)
            {
                return null;
            }

            return (camera, metadata);
        }

        /// <summary>
        /// Gets all grouped cameras from the configuration.
        /// </summary>
        /// <returns>A list of grouped camera items.</returns>
        internal static List<Item> GetGroupedCameras()
        {
            // Unlike GetItemsByKindFlat, this returns the top-level items without descending into
            // child groups.
            return VideoOS.Platform.Configuration.Instance == null
                ? []
                : VideoOS.Platform.Configuration.Instance.GetItemsByKind(Kind.Camera);
        }

        /// <summary>
        /// Gets a thumbnail image from a camera.
        /// </summary>
        /// <param name="cameraItem">The camera item to get the thumbnail from.</param>
        /// <param name="width">The width of the thumbnail.</param>
        /// <returns>The thumbnail image as a byte array.</returns>
        internal static async Task<byte[]> GetThumbnailAsync(Item cameraItem, int width)
        {
            // The first frame received completes this; later frames are ignored because
            // TrySetResult succeeds only once.
            var tcs = new TaskCompletionSource<byte[]>();

            var liveSource = new JPEGLiveSource(cameraItem)
            {
                LiveModeStart = true,
                Width = width,
                Height = width + 1,
                KeyFramesOnly = true,
                AllowUpscaling = false
            };
            liveSource.SetKeepAspectRatio(true, false);

            EventHandler listener = (sender, e) =>
            {
                if (e is LiveContentEventArgs eventArgs)
                {
                    LiveSourceContent? mipContent = eventArgs.LiveContent;
                    if (mipContent != null)
                    {
                        tcs.TrySetResult(mipContent.Content);
                    }
                }
            };

            // The handler is attached before Init, so the first frame cannot arrive unheard; the
            // await below has no timeout, so a camera that sends no frame leaves this task pending.
            liveSource.LiveContentEvent += listener;

            liveSource.Init();

            byte[] thumbnailBytes = await tcs.Task.ConfigureAwait(true);

            liveSource.LiveContentEvent -= listener;
            liveSource.LiveModeStart = false;
            liveSource.Close();

            return thumbnailBytes;
        }

        /// <summary>
        /// Sends an RCP command to a camera and returns the response.
        /// </summary>
        /// <param name="cameraItem">The camera item to send the command to.</param>
        /// <param name="relativeCgiUri">The relative CGI URI for the RCP command.</param>
        /// <returns>The RCP response as an XML string.</returns>
        internal static async Task<string> SendRcpCommandAsync(Item cameraItem, Uri relativeCgiUri)
        {
            var tcs = new TaskCompletionSource<string>();

            // The receiver is registered before sending so a fast response cannot arrive unheard.
            object registeredReceiver = EnvironmentManager.Instance.RegisterReceiver(
                delegate(Message message, FQID _, FQID _)
                {
                    // Responses are matched by SyncObject identity with this call's completion
                    // source, so concurrent commands do not take each other's replies; a failed
                    // response fails the task, which the caller logs.
                    if (message.Data is DriverResponseData driverResponse &&
                        driverResponse.SyncObject.Equals(tcs))
                    {
                        if (driverResponse.Success)
                        {
                            tcs.TrySetResult(driverResponse.Response);
                        }
                        else
                        {
                            tcs.TrySetException(new InvalidOperationException($"The driver command failed: {driverResponse.Response}"));
                        }
                    }

                    return null;
                },
                new MessageIdFilter("Control.DriverResponse"));

            try
            {
                // The URI must contain '?'; otherwise indexing the second part throws. Only the query
                // string is sent, as the parameter of a fixed GET command.
                string[] parameterParts = relativeCgiUri.ToString().Split('?');
                string parameters = parameterParts[1];

                var driverCommandData = new DriverCommandData
                {
                    Command = GetCommand,
                    Parameter = parameters,
                    SyncObject = tcs
                };

                EnvironmentManager.Instance.SendMessage(
                    new Message("Control.DriverCommand", driverCommandData),
                    cameraItem.FQID);

                return await tcs.Task.ConfigureAwait(true);
            }
            finally
            {
                // Unregistered after the reply or the failure, so the receiver stays registered only
                // while the task is pending.
                EnvironmentManager.Instance.UnRegisterReceiver(registeredReceiver);
            }
        }

        /// <summary>
        /// Recursively searches for items of a specified kind in the item hierarchy.
        /// </summary>
        /// <param name="items">The list of items to search within.</param>
        /// <param name="kind">The kind of items to find.</param>
        /// <returns>A list of items matching the specified kind.</returns>
        private static List<Item> GetItemRecursive(List<Item> items, Guid kind)
        {
            var result = new List<Item>();
            foreach (Item item in items)
            {
                if (item.FQID.Kind == kind)
                {
                    result.Add(item);
                }

                // Children are searched whether or not the parent matches, so nested matches are
                // included in depth-first order.
                result.AddRange(GetItemRecursive(item.GetChildren(), kind));
            }

            return result;
        }
    }
}
