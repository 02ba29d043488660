// Stand-in for the host SDK (VideoOS.Platform.Data): one decoded frame in YUV420 (I420) planes
// (Y at full size, U and V at half width and height, no padding), with its time and the times of
// the recorded frames before and after it.
using System;

namespace VideoOS.Platform.Data
{
    public class BitmapData : IDisposable
    {
        private readonly byte[][] _planes;
        private readonly int _width;
        private readonly int _height;

        public BitmapData(DateTime dateTime, int width, int height, byte[] y, byte[] u, byte[] v)
        {
            DateTime = dateTime;
            _width = width;
            _height = height;
            _planes = new[] { y, u, v };
        }

        public DateTime DateTime { get; }
        public DateTime PreviousDateTime { get; set; }
        public DateTime NextDateTime { get; set; }
        public bool IsPreviousAvailable { get; set; }

        /// <summary>Who decoded the frame; the stand-in decodes in software.</summary>
        public string HardwareDecodingStatus { get; set; } = "Software";

        public byte[] GetPlaneBytes(int plane) => _planes[plane];

        public int GetPlaneWidth(int plane) => plane == 0 ? _width : (_width + 1) / 2;

        public int GetPlaneHeight(int plane) => plane == 0 ? _height : (_height + 1) / 2;

        public int GetPlaneStride(int plane) => GetPlaneWidth(plane);

        /// <summary>The planes are managed arrays: nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
