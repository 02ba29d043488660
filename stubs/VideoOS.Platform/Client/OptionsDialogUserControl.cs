// Stand-in for the host SDK (VideoOS.Platform.Client): the WinForms control of an Options page.
namespace VideoOS.Platform.Client
{
    public class OptionsDialogUserControl : System.Windows.Forms.UserControl
    {
    }
}
