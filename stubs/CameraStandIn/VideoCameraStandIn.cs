// Stand-in for a camera's video as the host's recording server hands it on: a generated pattern,
// one frame every FrameInterval, recorded since RecordingStart. While started it sends each live
// frame to its camera item (BitmapLiveSource.LiveFrameMessageId), and it answers the recorded
// frame requests sent to that item (BitmapVideoSource.RecordedFrameRequestMessageId) with the
// frame at or before the time asked, at the size asked.
using System;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace CameraStandIn
{
    public class VideoCameraStandIn
    {
        public static readonly TimeSpan FrameInterval = TimeSpan.FromMilliseconds(40);

        private readonly FQID _camera;
        private readonly object _requestReceiver;
        private Thread _stream;
        private volatile bool _streaming;

        public VideoCameraStandIn(FQID camera, DateTime recordingStart, int width = 320, int height = 240)
        {
            _camera = camera;
            RecordingStart = recordingStart;
            Width = width;
            Height = height;
            _requestReceiver = EnvironmentManager.Instance.RegisterReceiver(OnRecordedFrameRequest, new MessageIdFilter(BitmapVideoSource.RecordedFrameRequestMessageId, camera));
        }

        public DateTime RecordingStart { get; }
        public int Width { get; }
        public int Height { get; }

        /// <summary>Starts sending live frames.</summary>
        public void Start()
        {
            _streaming = true;
            _stream = new Thread(() =>
            {
                while (_streaming)
                {
                    EnvironmentManager.Instance.SendMessage(new Message(BitmapLiveSource.LiveFrameMessageId, Frame(DateTime.UtcNow, Width, Height)), _camera);
                    Thread.Sleep(FrameInterval);
                }
            }) { IsBackground = true };
            _stream.Start();
        }

        /// <summary>
        /// Stops sending live frames. The sending thread is not waited for: a frame in flight may
        /// wait for the caller's UI thread (the view marshals frames onto it).
        /// </summary>
        public void Stop()
        {
            _streaming = false;
            EnvironmentManager.Instance.UnRegisterReceiver(_requestReceiver);
        }

        /// <summary>
        /// The frame at or before the time: a red-tinted luma ramp from left to right (U 64, V 192)
        /// that moves one step to the right with each frame.
        /// </summary>
        public BitmapData Frame(DateTime time, int width, int height)
        {
            long index = Math.Max(0, (time - RecordingStart).Ticks / FrameInterval.Ticks);
            var frameTime = RecordingStart + TimeSpan.FromTicks(index * FrameInterval.Ticks);
            var y = new byte[width * height];
            for (int row = 0; row < height; row++)
                for (int col = 0; col < width; col++)
                    y[row * width + col] = (byte)(col * 256 / width - index);
            int chroma = ((width + 1) / 2) * ((height + 1) / 2);
            var u = new byte[chroma];
            var v = new byte[chroma];
            for (int i = 0; i < chroma; i++)
            {
                u[i] = 64;
                v[i] = 192;
            }
            return new BitmapData(frameTime, width, height, y, u, v)
            {
                PreviousDateTime = frameTime - FrameInterval,
                NextDateTime = frameTime + FrameInterval,
                IsPreviousAvailable = index > 0
            };
        }

        private object OnRecordedFrameRequest(Message message, FQID destination, FQID sender)
        {
            var (time, width, height) = ((DateTime, int, int))message.Data;
            var now = DateTime.UtcNow;
            var frame = Frame(time > now ? now : time, width > 0 ? width : Width, height > 0 ? height : Height);
            EnvironmentManager.Instance.SendMessage(new Message(BitmapVideoSource.RecordedFrameMessageId, frame), sender, _camera);
            return null;
        }
    }
}
