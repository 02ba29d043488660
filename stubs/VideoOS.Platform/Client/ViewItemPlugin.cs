// Stand-in for the host SDK (VideoOS.Platform.Client): a ViewItemPlugin (only its type is used).
namespace VideoOS.Platform.Client
{
    public abstract class ViewItemPlugin
    {
    }
}
