// Stand-in for the host SDK (VideoOS.Platform.Live): one decoded live frame, in the format its
// source asked for.
using System;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Live
{
    public class LiveSourceBitmapContent : LiveSourceContent, IDisposable
    {
        private readonly BitmapData _frame;

        public LiveSourceBitmapContent(BitmapData frame, BitmapFormat format)
        {
            _frame = frame;
            Format = format;
        }

        public BitmapFormat Format { get; }
        public string HardwareDecodingStatus => _frame.HardwareDecodingStatus;

        public byte[] GetPlaneBytes(int plane) => _frame.GetPlaneBytes(plane);

        public int GetPlaneWidth(int plane) => _frame.GetPlaneWidth(plane);

        public int GetPlaneHeight(int plane) => _frame.GetPlaneHeight(plane);

        public int GetPlaneStride(int plane) => _frame.GetPlaneStride(plane);

        public void Dispose() => _frame.Dispose();
    }
}
