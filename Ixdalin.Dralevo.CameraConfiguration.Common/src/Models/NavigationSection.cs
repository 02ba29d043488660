namespace Ixdalin.Dralevo.CameraConfiguration.Common.Models;

/// <summary>
/// The sections of a camera's firmware web pages; the plug-in maps each device kind to one.
/// </summary>
public enum NavigationSection
{
    None,
    Hardware,
    Video,
    Settings,
    Metadata,
    AudioIn,
    AudioOut,
}
