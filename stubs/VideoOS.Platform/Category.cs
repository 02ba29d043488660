// Stand-in for the host SDK (VideoOS.Platform): how the host shows a plug-in's items.
namespace VideoOS.Platform
{
    public enum Category
    {
        None,
        Text
    }
}
