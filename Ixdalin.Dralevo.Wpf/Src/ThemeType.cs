namespace Ixdalin.Dralevo.Wpf;

/// <summary>
/// The theme families the plug-ins choose from.
/// </summary>
public enum ThemeType
{
    Dark,
    Light,
    TheDarkSide,
    Softner,
}
