/*
 * Code-behind for the settings view; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Ui.Views
{
    public partial class CameraLoadOverlaySettingsView : UserControl
    {
        public CameraLoadOverlaySettingsView() {
            InitializeComponent();
        }
    }
}
