/*
 * Points the injected web view at a fixed local web app address as soon as the view model is
 * constructed.
 */
using System;

using CommunityToolkit.Mvvm.ComponentModel;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels
{
    public class WebAppHostingPageViewModel : ObservableObject
    {
        public WebViewHostViewModel WebViewHostViewModel { get; }

        private Uri webUrl = new Uri("http://localhost/Genetec");

        public WebAppHostingPageViewModel(WebViewHostViewModel webViewHostViewModel)
        {
            WebViewHostViewModel = webViewHostViewModel;

            WebViewHostViewModel.Navigate(webUrl);
        }
    }
}
