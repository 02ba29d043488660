/*
 * Resolves a platform Item to its configuration-API counterpart. GetHardwareConfigItem accepts
 * hardware or camera items. It finds the recording server whose Id matches the item's server id,
 * then looks up hardware either by the item's own id or as the owner of the camera with that id.
 * It returns null when either lookup fails. GetCameraHardwareDeviceEventConfigItem accepts cameras
 * only.
 */
using System;
using System.Linq;
using Ixdalin.Dralevo.Common.Exceptions;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using Item = VideoOS.Platform.Item;
using Kind = VideoOS.Platform.Kind;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Extensions;

public static class ItemExtension
{
    public static Hardware? GetHardwareConfigItem(this Item item)
    {
        ArgumentNullHelper.ThrowIfNull(item, nameof(item));

        // Unsupported kinds throw instead of returning null, so null here only means "not found".
        if (item.FQID.Kind != Kind.Hardware && item.FQID.Kind != Kind.Camera)
        {
            throw new ArgumentException($"Item {item.FQID} is not a supported item");
        }

        var recordingServers = new RecordingServerFolder().RecordingServers;
        // Each call enumerates every recording server. new Guid parses the string Id and throws
        // FormatException if it is not a GUID.
        var recordingServer = recordingServers.FirstOrDefault(r => new Guid(r.Id) == item.FQID.ServerId.Id);
        if (recordingServer == null)
        {
            return null;
        }

        Hardware? hw = null;
        if (item.FQID.Kind == Kind.Hardware)
        {
            hw = recordingServer.HardwareFolder.Hardwares.FirstOrDefault(hw => hw.Guid == item.FQID.ObjectId);
        }
        else if (item.FQID.Kind == Kind.Camera)
        {
            // Scans each hardware's cameras in turn, and the first hardware owning a matching
            // camera wins.
            hw = recordingServer.HardwareFolder.Hardwares.FirstOrDefault(hw => hw.CameraFolder.Cameras.Any(c => c.Guid == item.FQID.ObjectId));
        }
        return hw;
    }

    public static HardwareDeviceEvent? GetCameraHardwareDeviceEventConfigItem(this Item item)
    {
        ArgumentNullHelper.ThrowIfNull(item, nameof(item));

        if (item.FQID.Kind != Kind.Camera)
        {
            throw new ArgumentException($"Item {item.FQID} is not a supported item");
        }

        var camera = new Camera(item.FQID);
        // Returns the device event entry whose Guid equals the camera item's object id, or null
        // when none matches.
        return camera.HardwareDeviceEventFolder.HardwareDeviceEvents.FirstOrDefault(h => h.Guid == item.FQID.ObjectId);
    }
}
