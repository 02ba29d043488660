// Stand-in for the host's configuration API (VideoOS.ConfigurationAPI): a configuration entry
// (held, not read).
namespace VideoOS.ConfigurationAPI
{
    public class ConfigurationItem
    {
    }
}
