using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Ixdalin.Dralevo.CameraConfiguration.Common.Translation;
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.CameraConfiguration.WebHostHosting.Ipc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Admin;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.WebApp;

public partial class WebAppUserControl : ItemNodeUserControl
{
    /// <summary>
    /// The launcher is a singleton, so this control only subscribes to it and never disposes it.
    /// </summary>
    private readonly ILogger<WebAppUserControl> logger;
    private readonly WebViewHostViewModel webViewHostViewModel;
    private readonly WebHostProcessLauncher launcher;
    private CancellationTokenSource? cts;

    #pragma warning disable AA0013

    public WebAppUserControl(
        ILogger<WebAppUserControl> logger,
        WebViewHostViewModel webViewHost,
        WebHostProcessLauncher launcher)
    {
        this.logger = logger;
        webViewHostViewModel = webViewHost;
        this.launcher = launcher;
        // Paired with the unsubscribe in OnHandleDestroyed so the singleton launcher does not keep
        // this control alive.
        this.launcher.Crashed += OnLauncherCrashed;
        InitializeComponent();
    }

    /// <inheritdoc />
    protected override void OnLoad(EventArgs e)
    {
        // OnLoad can run again for the same control, so any earlier wait is cancelled and its
        // source released first.
        cts?.Cancel();
        cts?.Dispose();
        cts = new CancellationTokenSource();

        webViewHost.DataContext = webViewHostViewModel;

        webViewHostViewModel.IsLoading = true;

        // The token is taken now, so a later reload or handle destruction, which replaces or clears
        // the field, cancels this wait.
        CancellationToken token = cts.Token;

        // Waiting for the host process runs off the UI thread so loading the admin node does not
        // block.
        _ = Task.Run(async () =>
        {
            try
            {
                await this.launcher.WhenReadyAsync(token).ConfigureAwait(false);
                // WebView2 is driven from its own (UI) thread.
                await webViewHost.Dispatcher.InvokeAsync(() => webViewHostViewModel.Navigate(this.launcher.Url));
            }
            catch (OperationCanceledException)
            {
                // Cancelled.
            }
            catch (Exception ex)
            {
                // The view model is bound to WPF, so failure state is set on the dispatcher
                // thread: the view's own, as a host may have no WPF application object.
                await webViewHost.Dispatcher.InvokeAsync(() =>
                {
                    webViewHostViewModel.IsLoading = false;
                    webViewHostViewModel.ErrorMessage = ex.Message;
                });
                
                this.logger.LogError(ex, "WebHostApp failed to become ready");
            }

        }, token);

        base.OnLoad(e);
    }

    /// <summary>
    /// Cancels the pending readiness wait and detaches from the launcher once the window handle is
    /// gone.
    /// </summary>
    protected override void OnHandleDestroyed(EventArgs e)
    {
        cts?.Cancel();
        cts?.Dispose();
        cts = null;
        launcher.Crashed -= OnLauncherCrashed;
        base.OnHandleDestroyed(e);
    }

    #pragma warning restore AA0013

    /// <summary>
    /// Raised by the launcher, possibly off the UI thread; Application.Current may be null during
    /// shutdown, hence the null check.
    /// </summary>
    private void OnLauncherCrashed(object? sender, EventArgs e)
    {
        this.logger.LogError("WebHostApp process stopped unexpectedly.");

        // Marshal back to the dispatcher before updating the view model.
        Application.Current?.Dispatcher.InvokeAsync(() =>
            webViewHostViewModel.ErrorMessage = Strings.WebViewHostViewModel_ProcessStopped);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            cts?.Cancel();
            cts?.Dispose();
            cts = null;

            if (components != null)
            {
                components.Dispose();
            }
        }

        base.Dispose(disposing);
    }
}
