/*
 * Checks that ConvertImageToMapIcon turns a 40×40 bitmap into an icon with an entry for each size
 * from 8 to 64; on Mono the test is skipped.
 */
using System;
using System.Drawing;
using Ixdalin.Dralevo.CommonMilestone.Icons;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CommonMilestone
{
    public class IconConversionTests
    {
        /// <summary>Mono's System.Drawing.Icon reads only BMP entries, not the PNG entries this icon holds.</summary>
        public sealed class NotOnMonoFactAttribute : FactAttribute
        {
            public NotOnMonoFactAttribute()
            {
                // The Mono.Runtime type exists only on Mono, and a non-null Skip makes xUnit
                // report the fact as skipped.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    Skip = "Mono's Icon reader takes no PNG-compressed entries";
                }
            }
        }

        [NotOnMonoFact]
        public void ImageBecomesAnIconHoldingEachSize()
        {
            using var image = new Bitmap(40, 40);
            using var icon = IconConversion.ConvertImageToMapIcon(image);

            foreach (var size in new[] { 8, 16, 24, 32, 48, 64 })
            {
                // This constructor takes the entry closest to the asked size, so a matching width
                // shows that an entry of exactly that size exists.
                using var sized = new Icon(icon, size, size);
                Assert.Equal(size, sized.Width);
            }
        }
    }
}
