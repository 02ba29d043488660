// Stand-in for the host SDK (VideoOS.Platform.Admin): the manager of an item node; the host asks
// it for the node's controls and tells it when they are no longer shown.
namespace VideoOS.Platform.Admin
{
    public abstract class ItemManager
    {
        public virtual System.Windows.Forms.UserControl GenerateDetailUserControl()
        {
            return null;
        }

        public virtual ItemNodeUserControl GenerateOverviewUserControl()
        {
            return null;
        }

        public virtual void ReleaseUserControl()
        {
        }
    }
}
