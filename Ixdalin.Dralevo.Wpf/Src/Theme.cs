namespace Ixdalin.Dralevo.Wpf;

/// <summary>
/// A theme for <see cref="ThemesDictionary"/>. Its namespace is also this assembly's name, which
/// the plug-ins use to build pack URIs of the assets.
/// </summary>
public sealed class Theme
{
    public Theme(ThemeType type, ThemeColor color = ThemeColor.Default)
    {
        this.Type = type;
        this.Color = color;
    }

    public ThemeType Type { get; }

    public ThemeColor Color { get; }

    /// <summary>
    /// Only <see cref="ThemeType.Light"/> in its default colour is light; every other theme is dark.
    /// </summary>
    internal bool IsLight => this.Type == ThemeType.Light && this.Color == ThemeColor.Default;
}
