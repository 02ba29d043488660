// Stand-in for the host SDK (VideoOS.Platform.Admin): the WinForms control the host shows for an
// item node.
namespace VideoOS.Platform.Admin
{
    public class ItemNodeUserControl : System.Windows.Forms.UserControl
    {
    }
}
