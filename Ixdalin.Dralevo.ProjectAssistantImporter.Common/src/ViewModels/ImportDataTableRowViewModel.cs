/*
 * Wraps one ImportItem as a table row and compares its Source and Destination camera data property
 * by property. ItemSourceDestinationDiff reflects over the CameraData properties on every read,
 * formats each value for display and decides equality by type. Passwords are masked, recorder
 * servers are compared by Id, geo references by their formatted degree strings, and everything
 * else by ToString. OnImportItemChanged lets the view refresh its bindings to ImportItem.
 */
namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Security;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

/// <summary>
/// Import data ImportDataTableRow View Model.
/// </summary>
public sealed partial class ImportDataTableRowViewModel : ObservableRecipient
{
    public ImportDataTableRowViewModel(ImportItem importItem)
    {
        this.ImportItem = importItem;
    }

    public ImportItem ImportItem { get; }

    /// <summary>
    /// Rebuilt from scratch on each get, so it reflects the item's current state.
    /// </summary>
    public IReadOnlyCollection<Models.ItemDiff> ItemSourceDestinationDiff => this.BuildItemSourceDestinationDiff();

    [RelayCommand]
    public void OnImportItemChanged()
    {
        // Raises a change notification for ImportItem only.
        this.OnPropertyChanged(nameof(this.ImportItem));
    }

    private IReadOnlyCollection<Models.ItemDiff> BuildItemSourceDestinationDiff()
    {
        var ret = new Collection<Models.ItemDiff>();
        // One diff for each public CameraData property, in the order GetProperties returns them,
        // skipping DeviceCaps properties.
        foreach (PropertyInfo propertyInfo in typeof(Models.CameraData).GetProperties())
        {
            var diff = new Models.ItemDiff
            {
                Name = Models.CameraData.GetPropertyName(propertyInfo),
            };
            // A missing Source or Destination reads as null for every property.
            var sourceValue = this.ImportItem.Source == null ? null : propertyInfo.GetValue(this.ImportItem.Source);
            var destinationValue = this.ImportItem.Destination == null ? null : propertyInfo.GetValue(this.ImportItem.Destination);
            if (propertyInfo.PropertyType == typeof(Models.DeviceCaps))
            {
                continue;
            }

            // The source is shown masked even when it is null, and the destination only when
            // present. Equality compares the plain text extracted through NetworkCredential.
            if (propertyInfo.PropertyType == typeof(SecureString))
            {
                diff.SourceValue = "******************";
                diff.DestinationValue = destinationValue == null ? string.Empty : "******************";
                diff.IsEqual = new NetworkCredential(string.Empty, sourceValue as SecureString).Password == new NetworkCredential(string.Empty, destinationValue as SecureString).Password;
            }
            else if (propertyInfo.PropertyType == typeof(Models.RecorderServerData))
            {
                diff.SourceValue = (sourceValue as Models.RecorderServerData)?.Name;
                diff.DestinationValue = (destinationValue as Models.RecorderServerData)?.Name;
                // Compared by Id rather than by the displayed Name, and a null source never counts
                // as equal in this branch.
                diff.IsEqual = sourceValue is Models.RecorderServerData rsdSource && rsdSource.Id.Equals((destinationValue as Models.RecorderServerData)?.Id);
            }
            else if (propertyInfo.PropertyType == typeof(Models.GeoReference))
            {
                if (sourceValue is Models.GeoReference geoRefSource)
                {
                    var sLatitude = RadToGeoString(geoRefSource.Latitude, true);
                    var sLongitude = RadToGeoString(geoRefSource.Longitude, false);
                    var sElevation = geoRefSource.Elevation;
                    // Invariant culture keeps the text, and so the equality check below,
                    // independent of locale.
                    diff.SourceValue = string.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}m", sLatitude, sLongitude, sElevation);
                }
                else
                {
                    diff.SourceValue = string.Empty;
                }

                if (destinationValue is Models.GeoReference geoRefDestination)
                {
                    var sLatitude = RadToGeoString(geoRefDestination.Latitude, true);
                    var sLongitude = RadToGeoString(geoRefDestination.Longitude, false);
                    var sElevation = geoRefDestination.Elevation;
                    diff.DestinationValue = string.Format(CultureInfo.InvariantCulture, "{0} {1}  {2}m", sLatitude, sLongitude, sElevation);
                }
                else
                {
                    diff.DestinationValue = string.Empty;
                }

                // Compared as formatted text, so positions that differ by less than one arc-second
                // count as equal.
                diff.IsEqual = diff.DestinationValue == diff.SourceValue;
            }
            else
            {
                diff.SourceValue = sourceValue?.ToString();
                diff.DestinationValue = destinationValue?.ToString();
                // Both values null counts as equal; otherwise the ToString text decides.
                diff.IsEqual = (sourceValue == null && destinationValue == null) || diff.SourceValue == diff.DestinationValue;
            }

            // A missing destination value always marks the row equal and overrides the result of
            // every branch above.
            if (destinationValue == null)
            {
                diff.IsEqual = true;
            }

            ret.Add(diff);
        }

        return ret;
    }

    private static string RadToGeoString(double rad, bool lat)
    {
        // Radians to degrees, then wrapped into -180..180 for both latitude and longitude.
        double value = (180.0 / Math.PI) * rad;
        while (value < -180.0)
        {
            value += 360.0;
        }

        while (value > 180.0)
        {
            value -= 360.0;
        }

        var neg = value < 0.0;
        value = Math.Abs(value);
        var degrees = (int)Math.Floor(value);
        value -= degrees;
        // Worked example: rad 0.5 gives 28.6479°, so degrees is 28 and the fraction 0.6479 gives
        // 2332 s, that is 38 minutes and 52 seconds, which prints as 28°38'52"N for a latitude.
        var totalSeconds = (int)Math.Floor(3600.0 * value);
        var s = totalSeconds % 60;
        var m = (int)Math.Floor((double)totalSeconds / 60);
        value = (value * 3600.0) - totalSeconds;
        var ms = (int)(1000.0 * value);
        // The sign becomes the hemisphere letter, S or N for latitude and W or E for longitude,
        // and seconds are truncated rather than rounded.
        return lat
            ? string.Format(
            CultureInfo.InvariantCulture,
            "{0}°{1:00}'{2:00}\"{4}",
            degrees,
            m,
            s,
            ms,
            neg ? 'S' : 'N')
            : string.Format(
            CultureInfo.InvariantCulture,
            "{0}°{1:00}'{2:00}\"{4}",
            degrees,
            m,
            s,
            ms,
            neg ? 'W' : 'E');
    }
}
