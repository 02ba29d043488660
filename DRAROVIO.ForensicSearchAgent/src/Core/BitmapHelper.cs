using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    internal static class BitmapHelper
    {
        /// <summary>
        /// Re-encodes as PNG in memory so GDI+ can read the WPF image.
        /// </summary>
        public static Bitmap ConvertBitmapImageToBitmap(BitmapImage bitmapImage)
        {
            using (var outStream = new MemoryStream())
            {
                var enc = new PngBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                // Rewind so the Bitmap constructor reads from the start of the encoded data.
                outStream.Seek(0, SeekOrigin.Begin);
                // GDI+ keeps reading a stream-backed bitmap, so a copy that needs no stream is returned.
                using (var streamBitmap = new Bitmap(outStream))
                {
                    return new Bitmap(streamBitmap);
                }
            }
        }
    }
}
