// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a Speaker device of a hardware.
namespace VideoOS.Platform.ConfigurationItems
{
    public class Speaker : SiteDevice
    {
        internal Speaker(Item item) : base(item)
        {
        }
    }
}
