// Stand-in for the host SDK (VideoOS.Platform): a plug-in's node in the host's item tree.
namespace VideoOS.Platform
{
    public class ItemNode
    {
    }
}
