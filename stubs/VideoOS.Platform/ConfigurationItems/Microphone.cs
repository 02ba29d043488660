// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a Microphone device of a hardware.
namespace VideoOS.Platform.ConfigurationItems
{
    public class Microphone : SiteDevice
    {
        internal Microphone(Item item) : base(item)
        {
        }
    }
}
