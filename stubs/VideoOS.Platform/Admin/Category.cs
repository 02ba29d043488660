// Stand-in for the host SDK (VideoOS.Platform.Admin): how an item node's items are shown.
namespace VideoOS.Platform.Admin
{
    public enum Category
    {
        None,
        Text
    }
}
