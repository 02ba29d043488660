// Stand-in for the host SDK (VideoOS.Platform.Data): recorded video of a camera as decoded frames.
// The recording server's part is played by whoever answers RecordedFrameRequestMessageId messages
// sent to the camera's item (the camera stand-in does): the request carries a time and the frame
// size asked (0 for the camera's own), and the answer, a RecordedFrameMessageId message sent back
// to the source, carries the frame at or before that time (the first one for a time before the
// recording).
using System;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Data
{
    public class BitmapVideoSource
    {
        public const string RecordedFrameRequestMessageId = "StandIn.RecordedFrameRequest";
        public const string RecordedFrameMessageId = "StandIn.RecordedFrame";

        private readonly FQID _self = new FQID(null, Guid.Empty, Guid.NewGuid(), Guid.Empty);
        private object _receiver;
        private BitmapData _answer;
        private BitmapData _current;
        private int _width;
        private int _height;

        public BitmapVideoSource(Item item)
        {
            Item = item;
        }

        public Item Item { get; }
        public int Width { get; set; }
        public int Height { get; set; }

        /// <summary>The stand-in scales no frames, so the aspect ratio is always kept.</summary>
        public void SetKeepAspectRatio(bool keepAspectRatio, bool fill)
        {
        }

        public void Init(int width, int height, BitmapFormat format)
        {
            _width = width;
            _height = height;
            _receiver = EnvironmentManager.Instance.RegisterReceiver((message, destination, sender) =>
            {
                _answer = message.Data as BitmapData;
                return null;
            }, new MessageIdFilter(RecordedFrameMessageId, _self));
        }

        /// <summary>Frames fetched from now on come at Width x Height.</summary>
        public void SetWidthHeight()
        {
            _width = Width;
            _height = Height;
        }

        public void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_receiver);
        }

        public void GoTo(DateTime time, string direction)
        {
            Fetch(time);
        }

        public object GetAtOrBefore(DateTime time) => Fetch(time);

        public BitmapData GetBegin() => Fetch(DateTime.MinValue);

        public BitmapData GetEnd() => Fetch(DateTime.MaxValue);

        /// <summary>The frame after the current one, or null at the end of the recording.</summary>
        public object GetNext()
        {
            var current = _current;
            var next = current == null ? null : Fetch(current.NextDateTime);
            return next != null && next.DateTime > current.DateTime ? next : null;
        }

        public BitmapData GetPrevious()
        {
            return _current != null && _current.IsPreviousAvailable ? Fetch(_current.PreviousDateTime) : null;
        }

        /// <summary>The recording is one sequence, so there is no other sequence to go to.</summary>
        public BitmapData GetNextSequence() => null;

        public BitmapData GetPreviousSequence() => null;

        private BitmapData Fetch(DateTime time)
        {
            _answer = null;
            EnvironmentManager.Instance.SendMessage(new Message(RecordedFrameRequestMessageId, (time, _width, _height)), Item.FQID, _self);
            if (_answer != null)
                _current = _answer;
            return _answer;
        }
    }
}
