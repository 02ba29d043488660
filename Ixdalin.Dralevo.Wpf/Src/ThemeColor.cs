namespace Ixdalin.Dralevo.Wpf;

/// <summary>
/// The colour variant of a <see cref="ThemeType"/>.
/// </summary>
public enum ThemeColor
{
    Default,
    Dark,
}
