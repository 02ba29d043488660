using System.Windows.Controls;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Ui.Views
{
    /// <summary>
    /// Interaction logic for CameraLoadOverlayView.xaml
    /// </summary>
    public sealed partial class CameraLoadOverlayView : UserControl
    {
        public CameraLoadOverlayView()
        {
            // InitializeComponent must run before any code touches the view's XAML content, since
            // that content is only built and attached by this call.
            InitializeComponent();
        }
    }
}
