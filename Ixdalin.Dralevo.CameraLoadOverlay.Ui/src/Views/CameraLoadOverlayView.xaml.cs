/*
 * Code-behind that forwards the control's mouse enter and leave events to commands on
 * CameraLoadOverlayViewModel, so hover behaviour lives in the view model.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Ui.Views
{
    /// <summary>
    /// Interaction logic for CameraLoadOverlayView.xaml
    /// </summary>
    public sealed partial class CameraLoadOverlayView : UserControl
    {
        public CameraLoadOverlayView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If DataContext is not a CameraLoadOverlayViewModel, the as-cast yields null and the
        /// event is dropped; the command gets no parameter.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e) => (this.DataContext as CameraLoadOverlayViewModel)?.MouseEnterCommand.Execute(null);

        private void OnMouseLeave(object sender, MouseEventArgs e) => (this.DataContext as CameraLoadOverlayViewModel)?.MouseLeaveCommand.Execute(null);
    }
}
