/*
 * Converts between "POINT (lon lat elev)" strings holding degrees and GeoReference values holding
 * radians, and rewrites MAC strings as dash-separated hex pairs. Parsing and formatting mirror
 * each other and both use invariant culture, so decimals always use dots.
 */
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

using System;
using System.Globalization;
using System.Linq;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Services
{
    internal static class ConfigParsingHelper
    {
        public const string EmptyGisPoint = "POINT EMPTY";
        public const string GisPointFormat = "POINT ({0} {1} {2})";

        public static GeoReference? ParseGisPoint(string? pt)
        {
            if (pt == null || pt.Length == 0) return null;
            if (pt == EmptyGisPoint) return null;

            // Splitting "POINT (10.5 20.25 3)" gives ["POINT", "(10.5", "20.25", "3)"]; index 1 is
            // longitude and index 2 is latitude.
            var values = pt.Split(' ');

            var longitude = (double.Parse(values[1].Replace("(", string.Empty), CultureInfo.InvariantCulture) * Math.PI) / 180.0;
            var latitude = (double.Parse(values[2].Replace(")", string.Empty), CultureInfo.InvariantCulture) * Math.PI) / 180.0;
            // Elevation is 0 for two-number points and is never converted.
            var elevation = 0.0;
            if (values.Length > 3)
            {
                values[3] = values[3].Replace(")", string.Empty);
                elevation = double.Parse(values[3], CultureInfo.InvariantCulture);
            }
            return new GeoReference(latitude, longitude, elevation);
        }

        public static string GeoRefToGisPoint(GeoReference? geoRef)
        {
            if (geoRef == null)
            {
                return EmptyGisPoint;
            }

            var longitude = (geoRef.Longitude * 180.0) / Math.PI;
            var latitude = (geoRef.Latitude * 180.0) / Math.PI;

            // Longitude is written first, matching the order ParseGisPoint reads.
            return string.Format(CultureInfo.InvariantCulture, GisPointFormat, longitude, latitude, geoRef.Elevation);
        }

        public static string? NormalizeMacString(string? mac)
        {
            if (mac == null) return null;

            mac = mac.Trim().ToUpper(CultureInfo.CurrentCulture);
            // Each parsed byte becomes two upper-case hex digits, so bytes 0x0A, 0xFF give
            // "0A-FF".
            return string.Join("-", System.Net.NetworkInformation.PhysicalAddress.Parse(mac).GetAddressBytes().Select(z => z.ToString("X2", CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
