// Stand-in for the host SDK's filter configuration base: its type picks the filter's edit control.
namespace VideoOS.Platform.Search.FilterConfigurations
{
    public abstract class FilterConfigurationBase
    {
    }
}
