// Stand-in for the host SDK (VideoOS.Platform.Client): the toolbar button of one view item; the
// host calls Init with the view item and window, and Activate when the button is clicked.
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.Client
{
    public abstract class ViewItemToolbarPluginInstance
    {
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public string Title { get; set; }
        public string Tooltip { get; set; }
        public VideoOSIconUriSource IconSource { get; set; }
        public abstract void Init(Item viewItemInstance, Item window);
        public abstract void Activate();
        public abstract void Close();

        public System.Drawing.Image Icon { get; set; }
    }
}
