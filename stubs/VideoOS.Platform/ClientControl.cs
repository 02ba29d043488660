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

        /// <summary>The view item property that holds the camera shown in it.</summary>
        public const string EmbeddedCameraFQIDProperty = "EmbeddedCameraFQID";

        /// <summary>What the client's printer got last: the image, its title and its text.</summary>
        public (System.Drawing.Image Image, string Title, string Text) LastPrinted { get; private set; }

        public void Print(System.Drawing.Image image, string title, string text)
        {
            LastPrinted = ((System.Drawing.Image)image.Clone(), title, text);
        }

        /// <summary>Gives a control the theme's colours.</summary>
        public void RegisterUIControlForAutoTheming(object control)
        {
            if (control is System.Windows.Forms.Control c)
            {
                c.BackColor = Theme.BackgroundColor;
                c.ForeColor = Theme.TextColor;
            }
        }
    }
}
