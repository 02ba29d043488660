// Stand-in for the host SDK (VideoOS.Platform.Admin): where the administration client puts a
// plug-in's node.
namespace VideoOS.Platform.Admin
{
    public enum AdminPlacementHint
    {
        None,
        Root
    }
}
