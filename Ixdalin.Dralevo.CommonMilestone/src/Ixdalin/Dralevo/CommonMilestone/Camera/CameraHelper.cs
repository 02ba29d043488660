/*
 * Looks up a camera's hardware in the host's configuration and reads its model, address and driver
 * product ID; the IsIxdalinCamera overloads then test that product ID for the text "Ixdalin".
 * Every lookup goes through GetCameraDetails, so the FQID overload throws the same way when the
 * driver data is missing.
 */
using System;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace Ixdalin.Dralevo.CommonMilestone.Camera
{
    public static class CameraHelper
    {
        public static CameraDetails GetCameraDetails(FQID cameraFqid)
        {
            var camera = new VideoOS.Platform.ConfigurationItems.Camera(cameraFqid);
         
            // The hardware is found through the camera's parent path on the current site's server.
            var hardware = new Hardware(EnvironmentManager.Instance.CurrentSite.ServerId, camera.ParentItemPath);

            // Only the first driver settings entry and its first child item are searched.
            var driverSetting = hardware.HardwareDriverSettingsFolder.HardwareDriverSettings.FirstOrDefault();
            if (driverSetting != null)
            {
                var driverChild = driverSetting.HardwareDriverSettingsChildItems.FirstOrDefault();
                if (driverChild != null)
                {
                    // Keys are matched by case-insensitive prefix; a key under
                    // "hardware/ProductID" is preferred, and one starting with "ProductID" is the
                    // fallback.
                    var productId = driverChild.GetPropertyKeys().FirstOrDefault(k => k.StartsWith("hardware/ProductID", true, System.Globalization.CultureInfo.InvariantCulture));
                    var productIdPerServer = driverChild.GetPropertyKeys().FirstOrDefault(k => k.StartsWith("ProductID", true, System.Globalization.CultureInfo.InvariantCulture));

                    if (productId != null)
                    {
                        var driver = driverChild.GetProperty(productId);
                        // Name carries the hardware's model, not the camera's name.
                        return new CameraDetails(hardware.Model, hardware.Address, driver);
                    }
                    else if (productIdPerServer != null)
                    {
                        var driver = driverChild.GetProperty(productIdPerServer);
                        return new CameraDetails(hardware.Model, hardware.Address, driver);
                    }
                }
            }

            // Reached when there is no driver setting, no child item, or no product ID key.
            throw new InvalidOperationException("Could not access camera details");
        }

        /// <summary>
        /// Case-sensitive match on the driver product ID, so "ixdalin" in lower case is not
        /// detected.
        /// </summary>
        public static bool IsIxdalinCamera(CameraDetails cameraDetails)
        {
            return cameraDetails.Driver.Contains("Ixdalin");
        }

        /// <summary>
        /// Whether the camera's hardware driver is an Ixdalin one; throws as GetCameraDetails.
        /// </summary>
        public static bool IsIxdalinCamera(FQID cameraFqid)
        {
            return IsIxdalinCamera(GetCameraDetails(cameraFqid));
        }
    }
}
