// Stand-in for the host SDK (VideoOS.Platform): the state of a workspace.
namespace VideoOS.Platform
{
    public enum WorkSpaceState
    {
        Normal,
        Setup
    }
}
