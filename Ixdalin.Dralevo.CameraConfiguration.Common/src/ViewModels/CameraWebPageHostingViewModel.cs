/*
 * Shows a camera's firmware web pages in a shared web view. The constructor selects the first
 * page. Each later page change either clears the view (when the selection is null) or sets up the
 * view before navigating to that page. Setup means a scroll script, a warning text and the
 * camera's credential. The page address is the page extension resolved against the base address.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.Common.Translation;

using CommunityToolkit.Mvvm.ComponentModel;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels
{
    public partial class CameraWebPageHostingViewModel : ObservableObject
    {
        private readonly Guid cameraID;

        private readonly Guid typeIdentity;

        private readonly Uri baseUri;

        private readonly ICredentialService credentialService;

        /// <summary>
        /// Sets overflow to auto on the element with id content-container and returns true, or
        /// returns false when no such element exists.
        /// </summary>
        public const string ScrollabilityScript = @"
            (function() {                
                const contentContainer = document.getElementById('content-container');
                if (contentContainer) {
                    contentContainer.style.overflow = 'auto';
                    return true;
                }
                
                return false;
            })();
        ";

        [ObservableProperty]
        private FirmwarePageSetup currentFirmwarePage;

        public ReadOnlyCollection<FirmwarePageSetup> FirmwarePages { get; }

        public WebViewHostViewModel WebViewHostViewModel { get; }

        public CameraWebPageHostingViewModel(
            Guid cameraID,
            Guid typeIdentity,
            Uri baseUri,
            ReadOnlyCollection<FirmwarePageSetup> firmwarePages,
            ICredentialService credentialService,
            WebViewHostViewModel webViewHostViewModel)
        {
            this.cameraID = cameraID;
            this.typeIdentity = typeIdentity;
            this.baseUri = baseUri;

            FirmwarePages = firmwarePages;

            this.credentialService = credentialService;

            WebViewHostViewModel = webViewHostViewModel;

            // Assigning through the generated property runs OnCurrentFirmwarePageChanged, so
            // construction already navigates; an empty page list gives null, which clears the view
            // instead.
            CurrentFirmwarePage = FirmwarePages.FirstOrDefault();
        }

        partial void OnCurrentFirmwarePageChanged(FirmwarePageSetup value)
        {
            if (value == null)
            {
                this.WebViewHostViewModel.ClearPage();
                return;
            }

            this.WebViewHostViewModel.CustomJavaScript = ScrollabilityScript;
            this.WebViewHostViewModel.OpModeWarning = Strings.CameraWebPageHostingViewModel_OpMode_Warning;

            // The credential is fetched again on every page change, looked up by the camera id and
            // type identity.
            var credential = this.credentialService.GetCredential(this.cameraID, this.typeIdentity);
            this.WebViewHostViewModel.Credentials = credential;

            // Uri resolves the extension relative to the base: a base ending in "/web/" plus
            // "net.html" gives ".../web/net.html", while a base ending in "/web" gives
            // ".../net.html".
            var webPage = new Uri(this.baseUri, value.PageExtension);

            this.WebViewHostViewModel.Navigate(webPage);
        }
    }
}
