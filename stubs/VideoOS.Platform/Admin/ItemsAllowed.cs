// Stand-in for the host SDK (VideoOS.Platform.Admin): how many items an item node holds.
namespace VideoOS.Platform.Admin
{
    public enum ItemsAllowed
    {
        None,
        One
    }
}
