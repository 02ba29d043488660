// Stand-in for the host SDK (VideoOS.Platform.Admin): the manager of an item node's items.
namespace VideoOS.Platform.Admin
{
    public abstract class ItemManager
    {
    }
}
