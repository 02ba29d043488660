// Stand-in for the host SDK (VideoOS.Platform.Client): where a view item toolbar button shows.
namespace VideoOS.Platform.Client
{
    public enum ToolbarPluginOverflowMode
    {
        AsNeeded,
        AlwaysInOverflow,
        InOverflowOnly,
        InDropdown
    }
}
