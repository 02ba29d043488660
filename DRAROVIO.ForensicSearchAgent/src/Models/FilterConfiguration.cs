using VideoOS.Platform.Search.FilterConfigurations;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// Configuration of the forensic search filter; it selects the inline edit control.
    /// </summary>
    public class FilterConfiguration : FilterConfigurationBase
    {
    }
}
