namespace Ixdalin.Dralevo.CommonMilestone.Icons;

using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

public static class IconConversion
{
    /// <summary>
    /// Converts a System.Drawing.Image into an System.Drawing.Icon.
    /// Some applications are known to require icons with the following sizes:
    /// 8×8, 16×16, 24×24, 32×32, 48×48 and 64×64, in 32-bit color depth with transparency.
    /// Reference: https://learn.microsoft.com/en-us/windows/win32/uxguide/vis-icons
    /// </summary>
    public static Icon ConvertImageToMapIcon(Image image)
    {
        // Every size must stay at most 255, because width and height are stored as single bytes.
        int[] requiredSizes = new[] { 8, 16, 24, 32, 48, 64 };

        using (MemoryStream memoryStream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(memoryStream))
        {
            /*
             * ICO file structure:
             * horizontal: [HEADER][ICON HEADERS][ICON PAYLOADS]
             * vertical:
             *
             * -- HEADER --             6 bytes
             * WORD; Must always be '0'
             * WORD; Resource type (1 for icons, 2 for cursors)
             * WORD; Number of images
             * -- FILE DATA --          1 file header per icon size
             * <HEADER 1>               16 bytes
             * <HEADER 2>               16 bytes
             * ...                      (as many headers as there are size icons
             * <DATA 1>                 The raw data of the icons(AKA what we usually find in PNG files, but without a header!)
             * <DATA 2>
             * ...                      (as many files as there are size icons)
             */

            // HEADER - 6 bytes

            // WORD; Must always be '0'
            writer.Write((short)0);
            // WORD; Resource type (1 for icons, 2 for cursors)
            writer.Write((short)1);
            // WORD; Number of images
            writer.Write((short)requiredSizes.Length);

            // calculate the icons data offset where the first icon begins
            var headerSize = 6; // bytes
            var iconFileHeaderSize = 16; // bytes
            // Payloads start after the 6-byte header and six 16-byte entries: 6 + 16 * 6 = 102, so
            // the 8-pixel PNG begins at byte 102.
            var iconPayloadOffset = headerSize + (iconFileHeaderSize * requiredSizes.Length);
            // list to store the data (PNGs) of individual icon sizes
            List<byte[]> payloadData = new();

            // write the icon headers
            foreach (var size in requiredSizes)
            {
                // resize the image to the required a size and save as PNG
                using (Bitmap bmp = new Bitmap(image, size, size))
                using (MemoryStream mStreamPng = new MemoryStream())
                {
                    // write the icon as PNG
                    bmp.Save(mStreamPng, ImageFormat.Png);
                    // save the icon payload binary data
                    var iconPayload = mStreamPng.ToArray();
                    payloadData.Add(iconPayload);

                    // write the icon header
                    writer.Write((byte)size); // bWidth - Specifies image width in pixels.
                    writer.Write((byte)size); // bHeight - Specifies image height in pixels.
                    // 0 means no palette, as the payload is full-colour PNG.
                    writer.Write((byte)0); // bColorCount - Specifies number of colors in the color palette.
                    writer.Write((byte)0); // bReserved - Should be 0.
                    writer.Write((short)1); // wPlanes - Specifies color planes, should be 1.
                    // Taken from the resized bitmap rather than hard-coded, so the entry matches
                    // the PNG's actual pixel format.
                    writer.Write((short)Image.GetPixelFormatSize(bmp.PixelFormat)); // wBitCount - Specifies bits per pixel.
                    // Exact PNG byte length; a mismatch against the payload makes the icon
                    // unreadable.
                    writer.Write(iconPayload.Length); // dwBytesInRes - Specifies the size of the image's data in bytes.
                    // offset of the icon file data from beginning of ICO/CUR file
                    writer.Write(iconPayloadOffset); // dwImageOffset - Specifies the file offset to the BMP or PNG data.

                    // Each entry's offset is the previous one plus its PNG length, so payloads
                    // must later be written in exactly this order with no gaps.
                    iconPayloadOffset = iconPayloadOffset + iconPayload.Length;
                }
            }

            // write the icon data
            foreach (byte[] pngData in payloadData)
            {
                // Same order as the headers; reordering or skipping an entry would break every
                // recorded offset after it.
                writer.Write(pngData);
            }

            // saving and converting
            memoryStream.Position = 0L;
            // The finished ICO bytes are copied into a fresh stream that is positioned at zero
            // before the icon is parsed.
            using (var icoStream = new MemoryStream(memoryStream.ToArray()))
            using (Icon icon = new Icon(icoStream))
            {
                // The clone is returned because the parsed icon is disposed when this block ends.
                return (Icon)icon.Clone();
            }
        }
    }
}
