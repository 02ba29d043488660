// Stand-in for the host SDK (VideoOS.Platform.UI.Controls): an icon given by its pack URI.
using System;

namespace VideoOS.Platform.UI.Controls
{
    public class VideoOSIconUriSource
    {
        public Uri Uri { get; set; }
    }
}
