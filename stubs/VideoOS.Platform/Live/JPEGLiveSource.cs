// Stand-in for the host SDK (VideoOS.Platform.Live): a camera's live JPEG frames. The recording
// server's part is played by whoever sends LiveJpegMessageId messages (byte[] data) to the
// camera's item; the source raises LiveContentEvent for each while LiveModeStart is set. It does
// not scale: the size settings are kept only.
using System;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Live
{
    public class JPEGLiveSource
    {
        /// <summary>Message id that carries a camera's live JPEG frame (byte[] data).</summary>
        public const string LiveJpegMessageId = "StandIn.LiveJpeg";

        private object _receiver;

        public JPEGLiveSource(Item item)
        {
            Item = item;
        }

        public Item Item { get; }
        public bool LiveModeStart { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool KeyFramesOnly { get; set; }
        public bool AllowUpscaling { get; set; }

        public event EventHandler LiveContentEvent;

        public void SetKeepAspectRatio(bool keepAspectRatio, bool matchImageWidthHeight)
        {
        }

        public void Init()
        {
            _receiver = EnvironmentManager.Instance.RegisterReceiver(OnFrame, new MessageIdFilter(LiveJpegMessageId, Item.FQID));
        }

        public void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_receiver);
            LiveContentEvent = null;
        }

        private object OnFrame(Message message, FQID destination, FQID sender)
        {
            if (LiveModeStart && message.Data is byte[] jpeg)
                LiveContentEvent?.Invoke(this, new LiveContentEventArgs(new LiveSourceContent { Content = jpeg }));
            return null;
        }
    }
}
