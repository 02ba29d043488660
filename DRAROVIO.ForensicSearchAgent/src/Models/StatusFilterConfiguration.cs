using VideoOS.Platform.Search.FilterConfigurations;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// Configuration of the status filter; it selects the status label control.
    /// </summary>
    public class StatusFilterConfiguration : FilterConfigurationBase
    {
    }
}
