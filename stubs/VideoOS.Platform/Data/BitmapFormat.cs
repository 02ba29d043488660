// Stand-in for the host SDK (VideoOS.Platform.Data): the pixel format a bitmap source delivers.
namespace VideoOS.Platform.Data
{
    public enum BitmapFormat
    {
        YUV420
    }
}
