// Stand-in for the GPU dewarper library Ixdalin_GPUDewarperAIO_dotNet (DSDK_AIO), a native
// renderer that paints dewarped video into a window and that no registry serves. This plain
// stand-in paints nothing and does not dewarp: it keeps the PTZ state it is given or steered to
// (layout, pan, tilt, zoom at the start of the config blob) and the last frame it is fed, and
// gives that frame back as 32-bit BGRA for snapshots and printing.
using System;
using System.Runtime.InteropServices;

namespace Ixdalin_GPUDewarperAIO_dotNet
{
    public class DSDK_AIO : IDisposable
    {
        private readonly object _lock = new object();
        private readonly byte[] _config = new byte[5120];
        private bool _init;
        private int _mouseX, _mouseY;
        private byte[] _frame;
        private uint _width, _height, _stride, _strideUV;
        private E_AIOD_ColorFormat _format;

        public DSDK_AIO(bool useGpu) { }

        private E_AIOD_DewarpingMode Mode
        {
            set => Write(0, (int)value);
        }

        /// <summary>The real library loads its shaders from there; the stand-in needs none.</summary>
        public void SetContentPath(string path) { }

        public bool Init(IntPtr hwnd, E_AIOD_DewarpingMode mode, E_AIOD_CameraModel model, E_AIOD_CameraMounting mounting)
        {
            lock (_lock)
            {
                Mode = mode;
                _init = true;
                return true;
            }
        }

        public bool IsInit() => _init;

        public void Destroy()
        {
            lock (_lock)
            {
                _init = false;
                _frame = null;
            }
        }

        public void Dispose() => Destroy();

        /// <summary>The stand-in renders on no GPU.</summary>
        public bool UseGPU() => false;

        public void StageChange() { }

        public void GetPTZConfig(byte[] config)
        {
            lock (_lock)
                Array.Copy(_config, config, Math.Min(config.Length, _config.Length));
        }

        public void SetPTZConfig(byte[] config)
        {
            lock (_lock)
                Array.Copy(config, _config, Math.Min(config.Length, _config.Length));
        }

        public void SetDewarpingMode(E_AIOD_DewarpingMode mode)
        {
            lock (_lock)
                Mode = mode;
        }

        /// <summary>A left drag pans and tilts by the distance moved; the wheel zooms by its steps.</summary>
        public void MouseEvent(E_AIOD_MouseEvent mouseEvent, int x, int y, int delta)
        {
            lock (_lock)
            {
                switch (mouseEvent)
                {
                    case E_AIOD_MouseEvent.AIOD_ME_LeftMove:
                        Write(4, Read(4) + x - _mouseX);
                        Write(8, Read(8) + y - _mouseY);
                        break;
                    case E_AIOD_MouseEvent.AIOD_ME_Wheel:
                        Write(12, Read(12) + delta);
                        break;
                }
                _mouseX = x;
                _mouseY = y;
            }
        }

        /// <summary>Keeps a copy of the frame: I420 is the Y plane followed by the U and V planes.</summary>
        public bool AddFrame(IntPtr data, uint width, uint height, uint stride, uint strideUV, E_AIOD_ColorFormat format)
        {
            lock (_lock)
            {
                if (!_init || data == IntPtr.Zero || width == 0 || height == 0)
                    return false;
                long size = format == E_AIOD_ColorFormat.I420
                    ? (long)stride * height + 2L * strideUV * ((height + 1) / 2)
                    : (long)stride * height;
                _frame = new byte[size];
                Marshal.Copy(data, _frame, 0, _frame.Length);
                _width = width; _height = height; _stride = stride; _strideUV = strideUV; _format = format;
                return true;
            }
        }

        public bool Dewarp() => _init && _frame != null;

        /// <summary>Returns the byte size of the output image (0 while there is none) and its dimensions.</summary>
        public uint GetImageDimension(ref uint width, ref uint height, ref uint stride)
        {
            lock (_lock)
            {
                if (!_init || _frame == null)
                    return 0;
                width = _width;
                height = _height;
                stride = _width * 4;
                return stride * height;
            }
        }

        /// <summary>Writes the last frame as 32-bit BGRA (the memory order of 32bpp ARGB bitmaps).</summary>
        public bool GetImageData(IntPtr buffer, ref uint width, ref uint height, ref uint stride, ref uint size)
        {
            lock (_lock)
            {
                if (!_init || _frame == null || buffer == IntPtr.Zero || size < _width * 4 * _height)
                    return false;
                width = _width; height = _height; stride = _width * 4; size = stride * height;
                var output = new byte[size];
                long uStart = (long)_stride * _height, vStart = uStart + (long)_strideUV * ((_height + 1) / 2);
                for (uint row = 0; row < _height; row++)
                    for (uint col = 0; col < _width; col++)
                    {
                        long o = row * stride + col * 4;
                        if (_format == E_AIOD_ColorFormat.RGBA)
                        {
                            long i = row * _stride + col * 4;
                            output[o] = _frame[i + 2]; output[o + 1] = _frame[i + 1]; output[o + 2] = _frame[i]; output[o + 3] = _frame[i + 3];
                            continue;
                        }
                        long c = (row / 2) * _strideUV + col / 2;
                        int yy = _frame[row * _stride + col] - 16, u = _frame[uStart + c] - 128, v = _frame[vStart + c] - 128;
                        output[o] = Clamp((298 * yy + 516 * u + 128) >> 8);
                        output[o + 1] = Clamp((298 * yy - 100 * u - 208 * v + 128) >> 8);
                        output[o + 2] = Clamp((298 * yy + 409 * v + 128) >> 8);
                        output[o + 3] = 255;
                    }
                Marshal.Copy(output, 0, buffer, output.Length);
                return true;
            }
        }

        private static byte Clamp(int value) => (byte)Math.Max(0, Math.Min(255, value));

        private int Read(int offset) => BitConverter.ToInt32(_config, offset);

        private void Write(int offset, int value) => BitConverter.GetBytes(value).CopyTo(_config, offset);
    }
}
