using System.Windows.Controls;

namespace Ixdalin.Dralevo.CameraConfiguration.Ui.Views;

/// <summary>
/// Lists a camera's events by category, with a text filter; its data context is an
/// EventSubscriptionViewModel.
/// </summary>
public partial class EventSubscriptionView : UserControl
{
    public EventSubscriptionView()
    {
        InitializeComponent();
    }
}
