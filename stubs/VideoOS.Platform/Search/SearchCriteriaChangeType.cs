// Stand-in for the host SDK's kinds of search criteria change.
namespace VideoOS.Platform.Search
{
    public enum SearchCriteriaChangeType
    {
        SearchFilterAdded,
        SearchFilterRemoved,
        SearchFilterValueChanged,
        ScopeChanged
    }
}
