// Stand-in for the host SDK (VideoOS.Platform.Live): the live video of a camera as decoded frames.
// The recording server's part is played by whoever sends LiveFrameMessageId messages (a
// BitmapData) to the camera's item (the camera stand-in does); the source raises LiveContentEvent
// for each while LiveModeStart is set, on the sender's thread.
using System;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Live
{
    public class BitmapLiveSource
    {
        public const string LiveFrameMessageId = "StandIn.LiveFrame";

        private readonly BitmapFormat _format;
        private object _receiver;

        public BitmapLiveSource(Item item, BitmapFormat format)
        {
            Item = item;
            _format = format;
        }

        public Item Item { get; }
        public bool LiveModeStart { get; set; }

        /// <summary>The stand-in scales no frames: they come at the camera's size.</summary>
        public int Width { get; set; }
        public int Height { get; set; }

        public event EventHandler LiveContentEvent;

        /// <summary>Connection state changes; the stand-in's connection never changes.</summary>
        public event EventHandler LiveStatusEvent { add { } remove { } }

        public void SetKeepAspectRatio(bool keepAspectRatio, bool fill)
        {
        }

        public void Init()
        {
            _receiver = EnvironmentManager.Instance.RegisterReceiver(OnFrame, new MessageIdFilter(LiveFrameMessageId, Item.FQID));
        }

        public void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_receiver);
            LiveContentEvent = null;
        }

        private object OnFrame(Message message, FQID destination, FQID sender)
        {
            if (LiveModeStart && message.Data is BitmapData frame)
                LiveContentEvent?.Invoke(this, new LiveContentEventArgs(new LiveSourceBitmapContent(frame, _format)));
            return null;
        }
    }
}
