/*
 * Two WPF helpers. One loads the plugin icon geometry from a shared resource dictionary and
 * renders it to an image. The other merges the theme and control dictionaries into the running
 * application's resources.
 */
using System;
using System.Drawing;
using Ixdalin.Dralevo.Wpf;
using Ixdalin.Dralevo.Wpf.Extensions;
using System.Windows;
using System.Windows.Media;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client;

/// <summary>
/// Helper class for WPF related actions
/// </summary>
internal static class WpfHelper
{
    internal static Image GetIxdalinIcon()
    {
        // The Theme type's namespace is used as the assembly name in the pack URI, so the two must
        // match.
        var uri = new Uri($"pack://application:,,,/{typeof(Theme).Namespace};component/Src/Styles/Assets/IxdalinIcons.xaml", UriKind.Absolute);
        var resourceDictionary = new ResourceDictionary
        {
            Source = uri
        };
        // The resource under "ixdalin_anchor" must be a Geometry, or the cast throws
        // InvalidCastException.
        return ((Geometry)resourceDictionary["ixdalin_anchor"]).ToImage(16);
    }

    internal static void InitWpf()
    {
        // Needs a non-null Application.Current, and each call appends another pair of
        // dictionaries.
        Application.Current.Resources.MergedDictionaries.Add(new ThemesDictionary { Theme = new Theme(ThemeType.TheDarkSide) });
        Application.Current.Resources.MergedDictionaries.Add(new ControlsDictionary());
    }
}
