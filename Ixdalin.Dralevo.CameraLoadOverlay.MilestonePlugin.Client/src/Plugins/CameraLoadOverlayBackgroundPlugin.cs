/*
 * Adds a camera load overlay to Smart Client image viewers. Init subscribes to new image viewers,
 * and each viewer whose camera CameraHelper.IsIxdalinCamera accepts gets handlers for live start,
 * live stop and close. Live start builds a view bound to a freshly resolved view model and adds it
 * to the viewer's overlay. Live stop or close takes it out again. guidMap is the only shared
 * state: it records, per viewer, what was added, so that removal can find it and a start never
 * adds twice.
 */
using System.Windows;
using System.Windows.Controls;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels;
using Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Translation;
using Ixdalin.Dralevo.CameraLoadOverlay.Ui.Views;
using Ixdalin.Dralevo.CommonMilestone.Camera;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;

namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Plugins;

/// <summary>
/// Plugins requested by Milestone camera to monitor for new image viewer windows
/// </summary>
public class CameraLoadOverlayBackgroundPlugin : BackgroundPlugin
{
    /// <summary>
    /// One entry per viewer that currently shows the overlay. It holds the id returned by
    /// ActiveElementsOverlayAdd, which is needed to remove the overlay, the view, and the view
    /// model that removal sets inactive.
    /// </summary>
    private readonly IDictionary<ImageViewerAddOn, (Guid, UserControl, CameraLoadOverlayViewModel)> guidMap;
    private ILogger<CameraLoadOverlayBackgroundPlugin> logger;

    /// <summary>
    /// Constructor for BackgroundPlugin.
    /// </summary>
    /// <param name="logger">Logger</param>
    public CameraLoadOverlayBackgroundPlugin(ILogger<CameraLoadOverlayBackgroundPlugin> logger)
    {
        this.logger = logger;
        guidMap = new Dictionary<ImageViewerAddOn, (Guid, UserControl, CameraLoadOverlayViewModel)>();
    }

    /// <summary>
    /// Plugins Id.
    /// </summary>
    public override Guid Id => Constants.BackgroundPluginGuid;

    /// <summary>
    /// Plugins name.
    /// </summary>
    public override string Name => Strings.BackgroundPlugin_Name;

    /// <summary>
    /// Client only plugin
    /// </summary>
    public override List<EnvironmentType> TargetEnvironments => [EnvironmentType.SmartClient];

    /// <summary>
    /// Close handler.
    /// </summary>
    public override void Close()
    {
        // Only the new-viewer subscription is removed here; handlers already attached to
        // individual viewers stay attached.
        ClientControl.Instance.NewImageViewerControlEvent -= OnNewImageViewerControlEvent;
    }

    /// <summary>
    /// Initialize plugin
    /// </summary>
    public override void Init()
    {
        ClientControl.Instance.NewImageViewerControlEvent += OnNewImageViewerControlEvent;
    }

    private void OnNewImageViewerControlEvent(ImageViewerAddOn imageViewerAddOn)
    {
        // A viewer without a camera gets no handlers, so it never gets an overlay.
        if (imageViewerAddOn.CameraFQID is null)
        {
            return;
        }

        // Only start and stop for ixdalin cameras
        if (CameraHelper.IsIxdalinCamera(imageViewerAddOn.CameraFQID!))
        {
            logger.LogInformation("Ixdalin camera used, start listening to events");
            imageViewerAddOn.StartLiveEvent += OnStartLiveEvent;
            imageViewerAddOn.StopLiveEvent += OnStopLiveEvent;
            imageViewerAddOn.CloseEvent += OnCloseEvent;
        }
    }

    private void OnStartLiveEvent(object sender, PassRequestEventArgs e)
    {
        if (sender is ImageViewerAddOn imageViewerAddOn)
        {
            AddOverlay(imageViewerAddOn);
        }
    }

    private void OnStopLiveEvent(object sender, PassRequestEventArgs e)
    {
        if (sender is ImageViewerAddOn imageViewerAddOn)
        {
            RemoveOverlay(imageViewerAddOn);
        }
    }

    private void OnCloseEvent(object sender, EventArgs e)
    {
        if (sender is ImageViewerAddOn imageViewerAddOn)
        {
            RemoveOverlay(imageViewerAddOn);
        }
    }

    private void AddOverlay(ImageViewerAddOn imageViewerAddOn)
    {
        // Repeated live starts for a viewer that already has an overlay add nothing, so a viewer
        // carries at most one overlay.
        if (!guidMap.ContainsKey(imageViewerAddOn))
        {
            imageViewerAddOn.ShowMetadataOverlay = false;

            ActiveElementsOverlayRenderParameters renderParameters = new()
            {
                Placement = OverlayPlacement.TopLeft,
                ShowAlways = true,
                ZOrder = 1
            };

            // Each overlay gets its own view model from the container, given this viewer's camera
            // id and activated before the view is bound to it.
            CameraLoadOverlayViewModel cameraLoadOverlayViewModel = PluginDefinition.ServiceProvider.GetRequiredService<CameraLoadOverlayViewModel>();
            cameraLoadOverlayViewModel.CameraId = imageViewerAddOn.CameraFQID!.ObjectId;
            cameraLoadOverlayViewModel.IsActive = true;

            CameraLoadOverlayView cameraLoadOverlayView = new()
            {
                DataContext = cameraLoadOverlayViewModel
            };

            List<FrameworkElement> frameworkElements = [cameraLoadOverlayView];

            // The returned id is the only handle for removing these elements later, so it is
            // stored with the viewer.
            Guid guid = imageViewerAddOn.ActiveElementsOverlayAdd(frameworkElements, renderParameters);
            guidMap.Add(imageViewerAddOn, (guid, cameraLoadOverlayView, cameraLoadOverlayViewModel));
        }
    }

    private void RemoveOverlay(ImageViewerAddOn imageViewerAddOn)
    {
        // The entry is removed first, so a later stop or close for the same viewer finds nothing
        // and does nothing, and a later live start adds a fresh overlay.
        if (guidMap.TryGetValue(imageViewerAddOn, out (Guid, UserControl, CameraLoadOverlayViewModel) tuple))
        {
            guidMap.Remove(imageViewerAddOn);
            imageViewerAddOn.ActiveElementsOverlayRemove(tuple.Item1);
            // Matches the IsActive = true set in AddOverlay; the view model is only deactivated
            // here, not disposed.
            tuple.Item3.IsActive = false;
        }
    }
}
