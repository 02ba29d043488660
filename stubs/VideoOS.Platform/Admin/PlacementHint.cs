// Stand-in for the host SDK (VideoOS.Platform.Admin): where the host's tree places an item node.
namespace VideoOS.Platform.Admin
{
    public enum PlacementHint
    {
        Advanced,
        Options
    }
}
