using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Ixdalin.Dralevo.Wpf.Extensions;

public static class GeometryExtensions
{
    /// <summary>
    /// Draws the geometry in black, scaled to fit a square bitmap of <paramref name="size"/> pixels
    /// on a transparent ground.
    /// </summary>
    public static System.Drawing.Image ToImage(this Geometry geometry, int size)
    {
        var visual = new DrawingVisual();
        using (DrawingContext context = visual.RenderOpen())
        {
            Rect bounds = geometry.Bounds;
            // An empty geometry leaves the bitmap blank.
            if (!bounds.IsEmpty && (bounds.Width > 0 || bounds.Height > 0))
            {
                double scale = size / Math.Max(bounds.Width, bounds.Height);
                context.PushTransform(new ScaleTransform(scale, scale));
                context.PushTransform(new TranslateTransform(-bounds.X, -bounds.Y));
                context.DrawGeometry(Brushes.Black, null, geometry);
            }
        }

        var bitmap = new RenderTargetBitmap(size, size, 96, 96, PixelFormats.Pbgra32);
        bitmap.Render(visual);
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(bitmap));
        using var stream = new MemoryStream();
        encoder.Save(stream);
        stream.Position = 0;
        // The copy no longer needs the stream, which is disposed here.
        using var image = System.Drawing.Image.FromStream(stream);
        return new System.Drawing.Bitmap(image);
    }
}
