// Stand-in for the host SDK (VideoOS.Platform): where the host puts an item node.
namespace VideoOS.Platform
{
    public enum PlacementHint
    {
        Devices,
        Advanced,
        Options
    }
}
