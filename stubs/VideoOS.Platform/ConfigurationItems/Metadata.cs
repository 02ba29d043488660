// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a Metadata device of a hardware.
namespace VideoOS.Platform.ConfigurationItems
{
    public class Metadata : SiteDevice
    {
        internal Metadata(Item item) : base(item)
        {
        }
    }
}
