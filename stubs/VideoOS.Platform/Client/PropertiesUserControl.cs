// Stand-in for the host SDK (VideoOS.Platform.Client): the WinForms properties panel of a view item.
namespace VideoOS.Platform.Client
{
    public class PropertiesUserControl : System.Windows.Forms.UserControl
    {
        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }
    }
}
