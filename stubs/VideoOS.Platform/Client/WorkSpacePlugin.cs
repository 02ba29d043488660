// Stand-in for the host SDK (VideoOS.Platform.Client): a WorkSpacePlugin (only its type is used).
namespace VideoOS.Platform.Client
{
    public abstract class WorkSpacePlugin
    {
    }
}
