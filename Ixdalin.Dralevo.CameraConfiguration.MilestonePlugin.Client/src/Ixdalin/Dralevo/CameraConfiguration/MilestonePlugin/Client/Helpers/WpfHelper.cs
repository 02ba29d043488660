/*
 * Supplies WPF resources for the plugin client: a 16-pixel icon drawn from a XAML geometry
 * resource, and a setup step that merges theme and control dictionaries into the running
 * application's resources.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using Ixdalin.Dralevo.Wpf;
using Ixdalin.Dralevo.Wpf.Extensions;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Helpers;

internal static class WpfHelper
{
    /// <summary>
    /// Returns a 16-pixel bitmap of the "ixdalin_anchor" geometry.
    /// </summary>
    internal static Image GetIxdalinIcon() =>
        ((Geometry)new ResourceDictionary
        {
            // The namespace of Theme stands in as the assembly name in this pack URI, so the two
            // must match.
            Source = new Uri(
                $"pack://application:,,,/{typeof(Theme).Namespace};component/Src/Styles/Assets/IxdalinIcons.xaml",
                UriKind.Absolute)
        }
        ["ixdalin_anchor"])
        .ToImage(16);

    internal static void InitWpf()
    {
        // Application.Current must already exist. Merged dictionaries added later win key lookups,
        // so control keys override same-named theme keys.
        Application.Current.Resources.MergedDictionaries
            .Add(new ThemesDictionary { Theme = new Theme(ThemeType.Softner, ThemeColor.Dark) });
        Application.Current.Resources.MergedDictionaries.Add(new ControlsDictionary());
    }
}
