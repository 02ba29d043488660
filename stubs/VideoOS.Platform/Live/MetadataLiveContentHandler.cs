// Stand-in for the host SDK (VideoOS.Platform.Live): told of each live metadata document.
namespace VideoOS.Platform.Live
{
    public delegate void MetadataLiveContentHandler(MetadataLiveSource sender, MetadataLiveContent content);
}
