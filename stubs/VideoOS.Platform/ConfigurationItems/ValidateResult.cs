// Stand-in for the host SDK (VideoOS.Platform.ConfigurationItems): whether an item is still valid on the site.
namespace VideoOS.Platform.ConfigurationItems
{
    public class ValidateResult
    {
        public bool ValidatedOk { get; set; }
    }
}
