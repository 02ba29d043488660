// Stand-in for the host SDK (VideoOS.Platform.Metadata): one metadata document of a device.
namespace VideoOS.Platform.Metadata
{
    public class MetadataContent
    {
        private readonly string _xml;

        public MetadataContent(string xml)
        {
            _xml = xml;
        }

        /// <summary>The metadata XML.</summary>
        public string GetMetadataString()
        {
            return _xml;
        }
    }
}
