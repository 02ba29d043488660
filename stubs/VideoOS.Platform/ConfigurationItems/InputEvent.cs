// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): a InputEvent device of a hardware.
namespace VideoOS.Platform.ConfigurationItems
{
    public class InputEvent : SiteDevice
    {
        internal InputEvent(Item item) : base(item)
        {
        }
    }
}
