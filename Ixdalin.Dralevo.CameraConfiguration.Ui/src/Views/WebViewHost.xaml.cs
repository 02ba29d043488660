using System.Windows;
using System.Windows.Controls;
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;

namespace Ixdalin.Dralevo.CameraConfiguration.Ui.Views;

/// <summary>
/// Shows the web page of a <see cref="WebViewHostViewModel"/>, its loading state, its error and
/// its operation mode warning.
/// </summary>
public partial class WebViewHost : UserControl
{
    public WebViewHost()
    {
        InitializeComponent();
        DataContextChanged += OnDataContextChanged;
    }

    /// <summary>
    /// One WebView2 control is shared by the hosts of all tabs, and only the host of the selected tab
    /// has the view model: the control leaves the host it is in and enters this one.
    /// </summary>
    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.OldValue is WebViewHostViewModel oldViewModel && WebViewPresenter.Child == oldViewModel.WebViewControl)
        {
            WebViewPresenter.Child = null;
        }

        if (e.NewValue is WebViewHostViewModel viewModel)
        {
            if (viewModel.WebViewControl.Parent is Border otherPresenter)
            {
                otherPresenter.Child = null;
            }

            WebViewPresenter.Child = viewModel.WebViewControl;
        }
    }
}
