/*
 * Looks a camera id up in the platform configuration and returns its full identifier, or null when
 * either is missing.
 */
using VideoOS.Platform;

namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Helpers;

/// <summary>
/// Helper class for driver query
/// </summary>
public static class DriverHelper
{
    internal static FQID? GetCameraFqid(Guid cameraId)
    {
        if (Configuration.Instance is null)
        {
            return null;
        }

        Item? item = Configuration.Instance!.GetItem(cameraId, Kind.Camera);
        return item?.FQID;
    }
}
