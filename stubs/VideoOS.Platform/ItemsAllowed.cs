// Stand-in for the host SDK (VideoOS.Platform): whether an item node holds items.
namespace VideoOS.Platform
{
    public enum ItemsAllowed
    {
        None,
        One,
        Many
    }
}
