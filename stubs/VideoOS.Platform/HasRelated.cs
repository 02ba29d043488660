// Stand-in for the host SDK (VideoOS.Platform): whether an item has related items.
namespace VideoOS.Platform
{
    public enum HasRelated
    {
        No,
        Yes
    }
}
