// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a Output device of a hardware.
namespace VideoOS.Platform.ConfigurationItems
{
    public class Output : SiteDevice
    {
        internal Output(Item item) : base(item)
        {
        }
    }
}
