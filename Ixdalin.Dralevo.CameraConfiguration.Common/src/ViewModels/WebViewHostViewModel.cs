using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.Common.Translation;
using Ixdalin.Dralevo.Common.Exceptions;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;

/// <summary>
/// The view model for the <see cref="WebViewHost"/> control.
/// </summary>
public sealed partial class WebViewHostViewModel
    : ObservableObject, IDisposable
{
    private readonly ILogger logger;

    private readonly string userDataFolder;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(WebViewHasContent))]
    private bool isLoading;

    private bool webViewInitializing;

    private NavigationTask? lastNavigation;

    /// <summary>
    /// Holds at most one pending URI: a newer request overwrites an older one that has not been
    /// sent yet.
    /// </summary>
    private Uri? delayedUri;

    /// <summary>
    /// Instantiates a new instance of the <see cref="WebViewHostViewModel"/> class.
    /// </summary>
    /// <param name="logger">The logger to be used.</param>
    /// <param name="webViewControl">The WebView2 control.</param>
    public WebViewHostViewModel(ILogger<WebViewHostViewModel> logger, IWebView2 webViewControl)
    {
        this.logger = logger;
        // WebViewControl casts WebView to FrameworkElement, so this check is what keeps that cast
        // from throwing.
        if (webViewControl is not FrameworkElement)
        {
            throw new ArgumentException("webViewControl must be a FrameworkElement.", nameof(webViewControl));
        }

        WebView = webViewControl;
        // A random folder name gives each instance its own WebView2 profile, so cookies and cache
        // are not shared between instances.
        userDataFolder = Path.Combine(Path.GetTempPath(), "CameraConfiguration_" + Path.GetRandomFileName());
        try
        {
            Directory.CreateDirectory(userDataFolder);
        }
        catch (IOException ex)
        {
            // A creation failure is only logged; the same path is still handed to
            // CoreWebView2Environment.CreateAsync later.
            this.logger.LogError("Failed to create user data folder: {UserDataFolder}. Exception: {Exception}", userDataFolder, ex);
        }

        WebViewControl.Loaded += (object s, RoutedEventArgs e) =>
        {
            // Loaded fires again whenever the control is re-added to the tree; the flag stops a
            // second initialization and is reset only when initialization is aborted.
            lock (WebViewControl)
            {
                if (webViewInitializing)
                {
                    return;
                }

                webViewInitializing = true;
            }

            // Loaded is raised on the UI thread, so CurrentDispatcher is the UI dispatcher that
            // InitializeWebViewAsync checks for.
            Dispatcher.CurrentDispatcher.InvokeAsync(async () => await InitializeWebViewAsync(WebView).ConfigureAwait(false));
        };
    }

    /// <summary>
    /// Gets the WebView2 object used for displaying content.
    /// </summary>
    public IWebView2 WebView { get; init; }

    /// <summary>
    /// Gets the WebView2 control used for displaying content.
    /// </summary>
    public FrameworkElement WebViewControl => (FrameworkElement)WebView;

    /// <summary>
    /// Gets a value indicating whether the web view has content.
    /// </summary>
    public bool WebViewHasContent => !IsLoading && string.IsNullOrWhiteSpace(ErrorMessage);

    /// <summary>
    /// Gets or sets the credentials for authentication to servers.
    /// </summary>
    public NetworkCredential? Credentials { get; set; }

    /// <summary>
    /// Gets the error message to be displayed.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(WebViewHasContent))]
    private string errorMessage = string.Empty;

    /// <summary>
    /// Gets a value indicating whether WebView2 has been initialized.
    /// </summary>
    public TaskCompletionSource<bool> WebViewInitialized { get; } = new TaskCompletionSource<bool>();

    /// <summary>
    /// Gets or sets the certificate check settings.
    /// </summary>
    public CertificateCheckSettings CertificateCheckSettings { get; set; } = new CertificateCheckSettings();

    /// <summary>
    /// Gets or sets the custom JavaScript to be executed in the document.
    /// </summary>
    public string CustomJavaScript { get; set; } = string.Empty;

    /// <summary>
    /// Gets the operation mode warning message to be displayed.
    /// </summary>
    [ObservableProperty]
    private string opModeWarning = string.Empty;

    /// <summary>
    /// Navigates to the host address.
    /// </summary>
    /// <param name="url">The host address.</param>
    /// <remarks>
    /// If WebView control doesn't initialize yet, navigation can fail.
    /// Therefore, we store the URI until the initialization is done.
    /// </remarks>
    public void Navigate(Uri url)
    {
        ArgumentNullHelper.ThrowIfNull(url, "url");
        ErrorMessage = string.Empty;
        // Set before NavigateInternal so the view shows loading even while the URI only waits for
        // initialization.
        IsLoading = true;
        NavigateInternal(url);
        logger.LogInformation("Navigating to {Url}", url);
    }

    private void NavigateInternal(Uri url, bool blocksNext = false)
    {
        ArgumentNullHelper.ThrowIfNull(url, "url");
        // Before initialization only the latest URI is kept; InitializeWebViewAsync replays it
        // once WebViewInitialized is set.
        if (WebViewInitialized.Task.IsCompleted is false)
        {
            delayedUri = url;
            return;
        }

        if (WebView.CoreWebView2 is null)
        {
            throw new InvalidOperationException("CoreWebView2 is not initialized!");
        }

        // While a blocking navigation is still running, the URI is parked and
        // OnNavigationCompleted sends it once that navigation completes.
        if (lastNavigation is not null && lastNavigation.Completed is false && lastNavigation.BlocksNext)
        {
            delayedUri = url;
            return;
        }

        lastNavigation = new NavigationTask(url, false, blocksNext);
        WebView.CoreWebView2.Navigate(url.ToString());
    }

    /// <summary>
    /// Clears the current page and navigates to an empty page.
    /// </summary>
    public void ClearPage()
    {
        IsLoading = true;
        // Blocking makes a Navigate issued right after clearing wait until about:blank has
        // completed instead of being sent while it is still loading.
        NavigateInternal(new Uri("about:blank"), blocksNext: true);
        logger.LogInformation("Navigating to about:blank");
    }

    private async Task InitializeWebViewAsync(IWebView2 webView)
    {
        try
        {
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("InitializeWebViewAsync must be called on the UI thread.");
            }

            if (webView.CoreWebView2 is not null)
            {
                // Already initialized.
                return;
            }

            logger.LogInformation("Initializing WebView2");

            // ConfigureAwait(true) keeps the continuations on the UI thread, which the
            // CoreWebView2 calls below rely on.
            CoreWebView2Environment environment = await CoreWebView2Environment.CreateAsync(userDataFolder: userDataFolder).ConfigureAwait(true);
            await webView.EnsureCoreWebView2Async(environment).ConfigureAwait(true);

            if (webView.CoreWebView2 is null)
            {
                throw new InvalidOperationException("CoreWebView2 is null after initialization.");
            }

            webView.CoreWebView2.NavigationCompleted += OnNavigationCompleted;
            webView.CoreWebView2.SourceChanged += OnSourceChanged;
            webView.CoreWebView2.DOMContentLoaded += OnDOMContentLoaded;
            webView.CoreWebView2.ServerCertificateErrorDetected += OnServerCertificateErrorDetected;

            webView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            webView.CoreWebView2.Settings.AreDevToolsEnabled = false;
            webView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            webView.CoreWebView2.Settings.IsPasswordAutosaveEnabled = false;
            webView.CoreWebView2.Settings.IsStatusBarEnabled = false;
            webView.CoreWebView2.Settings.IsSwipeNavigationEnabled = false;

            // Without credentials the response is left untouched, so the server answers 401 and
            // OnNavigationCompleted treats it as a failed navigation.
            webView.CoreWebView2.BasicAuthenticationRequested += ((object sender, CoreWebView2BasicAuthenticationRequestedEventArgs args) =>
            {
                if (Credentials is null)
                {
                    return;
                }

                args.Response.UserName = Credentials.UserName;
                args.Response.Password = Credentials.Password;
            });

            // Drops AlwaysAllow decisions remembered by the environment, so every certificate
            // error goes through OnServerCertificateErrorDetected again.
            await webView.CoreWebView2.ClearServerCertificateErrorActionsAsync().ConfigureAwait(true);

            logger.LogInformation("Initialized WebView2");
            // Must precede the replay below; otherwise NavigateInternal would still see an
            // uninitialized view and park the URI again.
            WebViewInitialized.SetResult(true);

            if (delayedUri is not null)
            {
                // Navigate rather than NavigateInternal, so ErrorMessage is cleared and IsLoading
                // set as for a direct call.
                Navigate(delayedUri);
                delayedUri = null;
            }
        }
        catch (COMException ex) when (ex.HResult == unchecked((int)0x80004004)) // E_ABORT
        {
            // Occurs when the WebView2 control is removed from the UI before the initialization is complete.
            logger.LogError("WebView2 initialization was aborted. Exception: {Exception}", ex);
            // Lets the next Loaded, when the control is shown again, run the initialization anew.
            lock (WebViewControl)
            {
                webViewInitializing = false;
            }
        }
    }

    private void OnDOMContentLoaded(object? sender, CoreWebView2DOMContentLoadedEventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(CustomJavaScript) && WebView.CoreWebView2 is not null)
        {
            // Runs once per loaded document, queued so the event handler returns before the script
            // executes.
            Dispatcher.CurrentDispatcher.InvokeAsync(async () => await ExecuteJavaScriptAsync().ConfigureAwait(false));
        }
    }

    private async Task ExecuteJavaScriptAsync()
    {
        // Checked again because CustomJavaScript or the core can change between queuing and
        // running.
        if (WebView.CoreWebView2 is null || string.IsNullOrWhiteSpace(CustomJavaScript))
        {
            return;
        }

        try
        {
            // The script result is discarded; a failure is only logged and does not affect loading
            // state or ErrorMessage.
            _ = await WebView.CoreWebView2.ExecuteScriptAsync(CustomJavaScript).ConfigureAwait(false);
            logger.LogDebug("Executed custom JavaScript in the document");
        }
        catch (COMException ex)
        {
            logger.LogError("Failed to execute custom JavaScript: {Exception}", ex);
        }
        catch (InvalidOperationException ex)
        {
            logger.LogError("Failed to execute custom JavaScript due to invalid operation: {Exception}", ex);
        }
    }

    /// <summary>
    /// Enabled checks cancel with a message, known statuses whose check is disabled are allowed,
    /// and any other status gets the WebView2 default. AlwaysAllow is remembered for that host and
    /// certificate until the next initialization clears it.
    /// </summary>
    private void OnServerCertificateErrorDetected(object? sender, CoreWebView2ServerCertificateErrorDetectedEventArgs e)
    {
        CoreWebView2WebErrorStatus errorStatus = e.ErrorStatus;
        var requestUri = e.RequestUri;

        logger.LogWarning("Server certificate error detected. URI: {Uri}, Error: {Error}", requestUri, errorStatus);

        // Check if any of the certificate settings are enabled
        if ((errorStatus == CoreWebView2WebErrorStatus.CertificateCommonNameIsIncorrect && CertificateCheckSettings.CheckCertificateCommonNameIsIncorrect) ||
            (errorStatus == CoreWebView2WebErrorStatus.CertificateExpired && CertificateCheckSettings.CheckCertificateExpired) ||
            (errorStatus == CoreWebView2WebErrorStatus.CertificateIsInvalid && CertificateCheckSettings.CheckCertificateIsInvalid) ||
            (errorStatus == CoreWebView2WebErrorStatus.CertificateRevoked && CertificateCheckSettings.CheckCertificateRevoked) ||
            (errorStatus == CoreWebView2WebErrorStatus.ClientCertificateContainsErrors && CertificateCheckSettings.CheckClientCertificateContainsErrors))
        {
            // Cancel navigation if error status is in the list
            this.ErrorMessage = errorStatus switch
            {
                CoreWebView2WebErrorStatus.CertificateCommonNameIsIncorrect => Strings.WebViewHostViewModel_CertificateCommonNameIsIncorrect,
                CoreWebView2WebErrorStatus.CertificateExpired => Strings.WebViewHostViewModel_CertificateExpired,
                CoreWebView2WebErrorStatus.CertificateIsInvalid => Strings.WebViewHostViewModel_CertificateIsInvalid,
                CoreWebView2WebErrorStatus.CertificateRevoked => Strings.WebViewHostViewModel_CertificateRevoked,
                CoreWebView2WebErrorStatus.ClientCertificateContainsErrors => Strings.WebViewHostViewModel_ClientCertificateContainsErrors,
                _ => "Certificate error detected. Please check your settings.",
            };
            // ErrorMessage is set before cancelling, so the failure path in OnNavigationCompleted
            // keeps this message instead of the generic one.
            logger.LogError("Navigation canceled due to certificate error based on settings: {Message}", this.ErrorMessage);
            e.Action = CoreWebView2ServerCertificateErrorAction.Cancel;
        }
        else if (errorStatus == CoreWebView2WebErrorStatus.CertificateCommonNameIsIncorrect ||
                 errorStatus == CoreWebView2WebErrorStatus.CertificateExpired ||
                 errorStatus == CoreWebView2WebErrorStatus.CertificateIsInvalid ||
                 errorStatus == CoreWebView2WebErrorStatus.CertificateRevoked ||
                 errorStatus == CoreWebView2WebErrorStatus.ClientCertificateContainsErrors)
        {
            // Proceed with navigation if the setting for this error status is not enabled
            e.Action = CoreWebView2ServerCertificateErrorAction.AlwaysAllow;
        }
        else
        {
            // Error statuses not covered by the settings are handled by the platform default
            e.Action = CoreWebView2ServerCertificateErrorAction.Default;
        }
    }

    private void OnSourceChanged(object? sender, CoreWebView2SourceChangedEventArgs e)
    {
        // In-document changes end loading here; a new document ends loading in
        // OnNavigationCompleted.
        if (!e.IsNewDocument)
        {
            this.IsLoading = false;
        }
    }

    private void OnNavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
    {
        // Only with credentials is the login answered and the navigation tried again; without them
        // the 401 ends it as a failed navigation.
        if (e.HttpStatusCode == 401 && e.WebErrorStatus == CoreWebView2WebErrorStatus.ValidAuthenticationCredentialsRequired && Credentials is not null)
        {
            logger.LogDebug("First navigation attempt failed with {Error} , Status Code: {Code}", e.WebErrorStatus, e.HttpStatusCode);
            return;
        }

        if (lastNavigation is not null)
        {
            // The record is immutable, so completion is marked by replacing it; this releases a
            // blocking navigation.
            lastNavigation = lastNavigation with { Completed = true };
        }

        if (delayedUri is not null)
        {
            var nextUri = delayedUri;
            delayedUri = null;
            logger.LogDebug("Navigating to delayed Uri: {Uri}", nextUri);
            // The TimeSpan is a timeout for the synchronous call, not a delay. NavigateInternal
            // leaves IsLoading and ErrorMessage as the original caller set them.
            Dispatcher.CurrentDispatcher.Invoke(() => NavigateInternal(nextUri), TimeSpan.FromMilliseconds(100));
            return;
        }

        if (e.IsSuccess is false)
        {
            // A failed about:blank is not cleared again, which would otherwise loop; it falls
            // through and just ends loading.
            if (Uri.Compare(lastNavigation?.Uri, new Uri("about:blank"), UriComponents.AbsoluteUri, UriFormat.UriEscaped, StringComparison.OrdinalIgnoreCase) != 0)
            {
                logger.LogError("Navigation failed: {Error} ,Status Code: {Code}", e.WebErrorStatus, e.HttpStatusCode);
                // An earlier message, such as a certificate error, takes precedence over the
                // generic failure text.
                if (string.IsNullOrEmpty(this.ErrorMessage))
                {
                    this.ErrorMessage = Strings.WebViewHostViewModel_NavigationFailed;
                }

                // The error message stays, so WebViewHasContent remains false; loading ends when
                // about:blank completes.
                ClearPage();
                return;
            }
        }

        this.IsLoading = false;
    }

    public void Dispose() => WebView?.Dispose();

    /// <summary>
    /// Represents a web navigation task.
    /// </summary>
    /// <param name="Uri">The URI to navigate to.</param>
    /// <param name="Completed">Specifies if the navigation task has been completed.</param>
    /// <param name="BlocksNext">Specifies if the navigation task blocks the next navigation.</param>
    private sealed record NavigationTask(Uri Uri, bool Completed, bool BlocksNext);
}
