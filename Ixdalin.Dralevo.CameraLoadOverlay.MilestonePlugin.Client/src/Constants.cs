namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client;

/// <summary>
/// Plugin constants.
/// </summary>
internal static class Constants
{
    /// <summary>
    /// Plugin id.
    /// </summary>
    public static readonly Guid PluginGuid = new("ee3d1a8d-bfde-4b56-be32-1e1f3edf21cd");

    /// <summary>
    /// Settings plugin id.
    /// </summary>
    public static readonly Guid SettingsPluginGuid = new("6beb9d2e-8906-448e-ba4a-05e778f0138e");

    /// <summary>
    /// Background plugin id.
    /// </summary>
    public static readonly Guid BackgroundPluginGuid = new("96c7a6f2-215e-4a04-bca1-326ef6803c27");

    /// <summary>
    /// This is the Guid used to store the plugin configuration on the server
    /// </summary>
    public static readonly Guid SettingsGuid = new("ebcdb079-59e3-488b-ba3f-890c4375eb46");
}
