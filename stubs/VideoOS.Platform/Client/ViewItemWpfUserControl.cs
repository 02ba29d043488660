// Stand-in for the host SDK (VideoOS.Platform.Client): the WPF control of a view item.
namespace VideoOS.Platform.Client
{
    public class ViewItemWpfUserControl : System.Windows.Controls.UserControl
    {
    }
}
