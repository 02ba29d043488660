// Stand-in for the host SDK (VideoOS.Platform): a permission a plug-in offers to roles.
namespace VideoOS.Platform
{
    public class SecurityAction
    {
    }
}
