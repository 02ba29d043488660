// Stand-in for the host SDK's rectangular bounding shape of a search result.
namespace VideoOS.Platform.Search.Results
{
    public class RectangleBoundingShape
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
