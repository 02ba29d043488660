using System;
using System.Windows;

namespace Ixdalin.Dralevo.Wpf;

/// <summary>
/// Holds the brushes of a <see cref="Wpf.Theme"/> (ForegroundBrush), which the
/// styles of <see cref="ControlsDictionary"/> look up.
/// </summary>
public class ThemesDictionary : ResourceDictionary
{
    private Theme? theme;

    public Theme? Theme
    {
        get => this.theme;
        set
        {
            this.theme = value;
            this.MergedDictionaries.Clear();
            if (value is not null)
            {
                string name = value.IsLight ? "Light" : "Dark";
                this.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = new Uri($"/{typeof(Theme).Namespace};component/Src/Styles/Themes/{name}.xaml", UriKind.Relative)
                });
            }
        }
    }
}
