/*
 * Pulls binary payloads out of an XML metadata string: the base64 text of matching elements is
 * decoded and joined in document order into one byte array. ONVIF-namespace "data" elements are
 * tried first, then un-namespaced "OriginalData" elements; a parse or decoding failure is written
 * to the host's log as an error and yields null.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using VideoOS.Platform;

namespace Ixdalin.Dralevo.CommonMilestone.Metadata
{
    public static class MetadataExtractor
    {
        public static byte[] GetVCData(string origData)
        {
            try
            {
                XNamespace tt = "http://www.onvif.org/ver10/schema";
                var xmlDocument = XDocument.Parse(origData);

                var oXData = ExtractFromOnvif("data", tt, xmlDocument);
                if (oXData.Length > 0)
                    return oXData;
                else
                {
                    oXData = ExtractFromOnvif("OriginalData", XNamespace.None, xmlDocument);
                    if (oXData.Length > 0)
                        return oXData;
                }

                // Null, not an empty array, when neither element kind gives any bytes.
                return null;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "Ixdalin metadata extractor", $"Cannot extract metadata {ex.ToString()}");
                return null;
            }
        }

        private static byte[] ExtractFromOnvif(string xmlTag, XNamespace tt, XDocument doc)
        {
            int removeFirstBytes = 0;
            if (tt != XNamespace.None)
            {// means we look in ONVIF element
                // Each decoded ONVIF payload loses its first 12 bytes; OriginalData payloads are
                // kept whole.
                removeFirstBytes = 12;
            }

            byte[] finalB = Array.Empty<byte>();

            foreach (var xE in doc.Descendants(tt + xmlTag))
            {
                // Example: two tt:data elements decoding to 20 and 15 bytes give 8 + 3 = 11 bytes,
                // the second appended after the first.
                var removedHeaderSizelen = Convert.FromBase64String(xE.Value).Skip(removeFirstBytes).ToArray().Length;


                int dateIncomingLen = finalB.Length;
                Array.Resize<byte>(ref finalB, dateIncomingLen + removedHeaderSizelen);
                Buffer.BlockCopy(Convert.FromBase64String(xE.Value).Skip(removeFirstBytes).ToArray(), 0, finalB, dateIncomingLen, removedHeaderSizelen);

            }
            return finalB;
        }
    }
}
