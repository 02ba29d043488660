/*
 * Turns a hardware device event's child items into a two-level tree for display. Each child is
 * grouped under a category name taken from its display name, the categories are sorted by name,
 * and each category becomes a parent node that holds one node per event carrying that event's
 * Enabled flag.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.Common.Collections;
using Ixdalin.Dralevo.Common.Exceptions;
using VideoOS.Platform.ConfigurationItems;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Extensions;

public static class HardwareDeviceEventExtensions
{
    public static TransitiveObservableCollection<TreeViewItemViewModel> GroupedByCategory(this HardwareDeviceEvent hardwareDeviceEvent)
    {
        ArgumentNullHelper.ThrowIfNull(hardwareDeviceEvent, nameof(hardwareDeviceEvent));

        // Categories are sorted with the default string ordering. Within a category, events keep
        // their source order, because GroupBy preserves it.
        return new TransitiveObservableCollection<TreeViewItemViewModel>(
            hardwareDeviceEvent.HardwareDeviceEventChildItems
                .GroupBy(e => ExtractEventGroupName(e.DisplayName))
                .OrderBy(g => g.Key)
                .Select(g =>
                {
                    // The category node gets false, while event nodes pass their own Enabled flag.
                    // Each event node also receives the category as its parent.
                    var categoryViewModel = new TreeViewItemViewModel(g.Key, false);
                    foreach (var eventChild in g)
                    {
                        categoryViewModel.Children.Add(new TreeViewItemViewModel(eventChild.DisplayName, eventChild.Enabled, categoryViewModel));
                    }
                    return categoryViewModel;
                }));
    }

    private static string ExtractEventGroupName(string eventName)
    {
        // The lazy pattern takes the first bracketed text, so "[Motion] [Start]" groups under
        // "Motion" and "[] x" groups under an empty name.
        var match = Regex.Match(eventName, @"\[(.*?)\]");
        if (match.Success)
        {
            return match.Groups[1].Value;
        }
        // This test only runs when no brackets are found, so "[Storage] SD Card full" still groups
        // under "Storage". The match is case-insensitive.
        if (eventName.IndexOf("SD Card", StringComparison.OrdinalIgnoreCase) >= 0)
        {
            return "SD Card";
        }
        return "Other events";
    }
}
