// Stand-in for the host SDK (VideoOS.Platform.UI): how many items the item picker lets the user choose.
namespace VideoOS.Platform.UI
{
    public enum SelectionModeOptions
    {
        MultiSelect
    }
}
