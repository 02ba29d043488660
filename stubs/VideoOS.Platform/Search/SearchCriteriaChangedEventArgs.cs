// Stand-in for the host SDK's search criteria change notice: what changed, and for which filter.
using System;

namespace VideoOS.Platform.Search
{
    public class SearchCriteriaChangedEventArgs : EventArgs
    {
        public SearchCriteriaChangedEventArgs(SearchCriteriaChangeType changeType, SearchFilter searchFilter)
        {
            ChangeType = changeType;
            SearchFilter = searchFilter;
        }

        public SearchCriteriaChangeType ChangeType { get; }

        /// <summary>
        /// Null for a scope change.
        /// </summary>
        public SearchFilter SearchFilter { get; }
    }
}
