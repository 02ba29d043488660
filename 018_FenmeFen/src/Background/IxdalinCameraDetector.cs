using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using FenmeFen.Background;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace FenmeFen.Background
{
    enum ACCESSSTATE
    {
        UNKOWN, GRANTED, DENIED
    }

    /// <summary>
    /// Helpers that read a camera's hardware driver settings through the MIP configuration API.
    /// </summary>
    internal class BIT_DriverHelper
    {
        public class CameraDetails
        {
            public CameraDetails(string name, string address, string driver)
            {
                Name = name;
                Address = address;
                Driver = driver;
            }

            public string Name { get; }
            public string Address { get; }
            public string Driver { get; }
        }

        public class DriverHelper
        {
            /// <summary>
            /// Uses only the first driver setting and its first child item; throws
            /// InvalidOperationException when either is missing or neither ProductID key is
            /// present.
            /// </summary>
            public static CameraDetails GetCameraDetails(FQID cameraFqid)
            {
                var camera = new Camera(cameraFqid);
             
                var hardware = new Hardware(EnvironmentManager.Instance.CurrentSite.ServerId, camera.ParentItemPath);

                var driverSetting = hardware.HardwareDriverSettingsFolder.HardwareDriverSettings.FirstOrDefault();
                if (driverSetting != null)
                {
                    var driverChild = driverSetting.HardwareDriverSettingsChildItems.FirstOrDefault();
                    if (driverChild != null)
                    {
                        // Both searches ignore case; a key starting with "hardware/ProductID" wins
                        // over one starting with "ProductID" when both exist.
                        var productId = driverChild.GetPropertyKeys().FirstOrDefault(k => k.StartsWith("hardware/ProductID", true, System.Globalization.CultureInfo.InvariantCulture));
                        var productIdPerServer = driverChild.GetPropertyKeys().FirstOrDefault(k => k.StartsWith("ProductID", true, System.Globalization.CultureInfo.InvariantCulture));

                        if (productId != null)
                        {
                            var driver = driverChild.GetProperty(productId);
                            return new CameraDetails(hardware.Model, hardware.Address, driver);
                        }
                        else if (productIdPerServer != null)
                        {
                            var driver = driverChild.GetProperty(productIdPerServer);
                            return new CameraDetails(hardware.Model, hardware.Address, driver);
                        }
                    }
                }

                throw new InvalidOperationException("Could not access camera details");
            }

            /// <summary>
            /// Case-sensitive match on the driver product ID, so "ixdalin" in lower case is not
            /// detected.
            /// </summary>
            public static bool IsIxdalinCamera(BIT_DriverHelper.CameraDetails cameraDetails)
            {
                return cameraDetails.Driver.Contains("Ixdalin");
            }

          
        }
    }

    class BIT_MetadataExtractor
    {
        /// <summary>
        /// Returns the decoded bytes of all tt:data elements, or failing that of all un-namespaced
        /// OriginalData elements; null when neither yields any bytes or parsing fails.
        /// </summary>
        internal static byte[] GetVCData(string origData)
        {
            try
            {
                var content = origData;
                XNamespace tt = "http://www.onvif.org/ver10/schema";
                var xmlDocument = XDocument.Parse(content);

                var oXData = ExtractFromOnvif("data", tt, xmlDocument);
                if (oXData.Length > 0)
                    return oXData;
                else
                {
                    oXData = ExtractFromOnvif("OriginalData", XNamespace.None, xmlDocument);
                    if (oXData.Length > 0)
                        return oXData;
                }

                return null;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Ixdalin metadata extractor", $"Cannot extract metadata {ex.ToString()}");
                return null;
            }
        }

        /// <summary>
        /// Concatenates the Base64 payloads of every matching element in document order; returns an
        /// empty array when none match.
        /// </summary>
        private static byte[] ExtractFromOnvif(string xmlTag, XNamespace tt, XDocument doc)
        {
            int removeFirstBytes = 0;
            // Only ONVIF-namespaced elements carry a 12-byte header that is dropped; a 20-byte
            // payload contributes 8 bytes, one of 12 bytes or fewer contributes none.
            if (tt != XNamespace.None)
            {// means we look in ONVIF element
                removeFirstBytes = 12;
            }

            byte[] finalB = Array.Empty<byte>();

            foreach (var xE in doc.Descendants(tt + xmlTag))
            {
                var removedHeaderSizelen = Convert.FromBase64String(xE.Value).Skip(removeFirstBytes).ToArray().Length;


                int dateIncomingLen = finalB.Length;
                // Grows the buffer by the new chunk size, then copies the chunk to the old end,
                // e.g. 8 existing bytes plus 8 new gives 16.
                Array.Resize<byte>(ref finalB, dateIncomingLen + removedHeaderSizelen);
                Buffer.BlockCopy(Convert.FromBase64String(xE.Value).Skip(removeFirstBytes).ToArray(), 0, finalB, dateIncomingLen, removedHeaderSizelen);

            }
            return finalB;
        }
    }

}
