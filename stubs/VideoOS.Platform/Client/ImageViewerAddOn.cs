// Stand-in for the host SDK (VideoOS.Platform.Client): a camera's view in the Smart Client, on
// which plug-ins put overlays; the stand-in keeps each overlay's elements.
using System;
using System.Collections.Generic;
using System.Windows;

namespace VideoOS.Platform.Client
{
    public class ImageViewerAddOn
    {
        public ImageViewerAddOn(FQID cameraFqid)
        {
            CameraFQID = cameraFqid;
        }

        public FQID CameraFQID { get; }

        /// <summary>The overlays on the view, by id.</summary>
        public Dictionary<Guid, List<FrameworkElement>> Overlays { get; } = new Dictionary<Guid, List<FrameworkElement>>();

        public Guid ActiveElementsOverlayAdd(List<FrameworkElement> elements, ActiveElementsOverlayRenderParameters renderParameters)
        {
            var id = Guid.NewGuid();
            Overlays[id] = elements;
            return id;
        }

        public void ActiveElementsOverlayRemove(Guid overlayId)
        {
            Overlays.Remove(overlayId);
        }

        /// <summary>Whether the view shows the host's own metadata overlay.</summary>
        public bool ShowMetadataOverlay { get; set; } = true;

        public event PassRequestEventHandler StartLiveEvent;
        public event PassRequestEventHandler StopLiveEvent;
        public event EventHandler CloseEvent;
    }
}
