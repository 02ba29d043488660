// Stand-in for the host SDK (VideoOS.Platform): the Smart Client's state that plug-ins read.
using System;
using VideoOS.Platform.Client;

namespace VideoOS.Platform
{
    public class ClientControl
    {
        public static ClientControl Instance { get; } = new ClientControl();

        public static readonly Guid LiveBuildInWorkSpaceId = new Guid("cc7f1b4d-2a3e-4f6b-8c9d-3e4f5a6b7c01");
        public static readonly Guid PlaybackBuildInWorkSpaceId = new Guid("cc7f1b4d-2a3e-4f6b-8c9d-3e4f5a6b7c02");

        public Theme Theme { get; } = new Theme();

        public event NewImageViewerControlHandler NewImageViewerControlEvent;

        /// <summary>Plays the Smart Client opening a view of the camera.</summary>
        public ImageViewerAddOn OpenImageViewer(FQID cameraFqid)
        {
            var addOn = new ImageViewerAddOn(cameraFqid);
            NewImageViewerControlEvent?.Invoke(addOn);
            return addOn;
        }
    }
}
