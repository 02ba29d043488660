// Stand-in for the host SDK (VideoOS.Platform.UI.Controls): the host's message box (WPF).
namespace VideoOS.Platform.UI.Controls
{
    public static class VideoOSMessageBox
    {
        public enum Buttons { OK }

        public enum ResultButtons { DefaultIndex1 }

        public static ResultButtons Show(System.Windows.Window owner, string title, string header, string message, Buttons buttons, ResultButtons defaultButton)
        {
            System.Windows.MessageBox.Show(owner, header + "\n" + message, title);
            return defaultButton;
        }
    }
}
