// Stand-in for the host SDK (VideoOS.Platform.RuleAction): runs a plug-in's rule actions.
namespace VideoOS.Platform.RuleAction
{
    public abstract class ActionManager
    {
    }
}
