// Stand-in for the host SDK's search criteria: the filters the user added with their values.
// The host adds and removes filters; every change, also of a value or of the scope, is reported.
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Platform.Search
{
    public class SearchCriteria
    {
        private readonly List<KeyValuePair<SearchFilter, FilterValueBase>> filters = new List<KeyValuePair<SearchFilter, FilterValueBase>>();

        public event EventHandler<SearchCriteriaChangedEventArgs> Changed;

        /// <summary>
        /// Filters are matched by id, so any instance of a filter class finds the values.
        /// </summary>
        public IEnumerable<FilterValueBase> GetFilterValues(SearchFilter searchFilter)
        {
            lock (filters)
            {
                return filters.Where(f => f.Key.Id == searchFilter.Id).Select(f => f.Value).ToList();
            }
        }

        /// <summary>
        /// What the host does when the user adds a filter: creates its value and reports it.
        /// </summary>
        public FilterValueBase AddFilter(SearchFilter searchFilter)
        {
            FilterValueBase value = searchFilter.CreateFilterValue();
            value.ValueChanged += (sender, e) => OnChanged(SearchCriteriaChangeType.SearchFilterValueChanged, searchFilter);
            lock (filters)
            {
                filters.Add(new KeyValuePair<SearchFilter, FilterValueBase>(searchFilter, value));
            }
            OnChanged(SearchCriteriaChangeType.SearchFilterAdded, searchFilter);
            return value;
        }

        internal void OnChanged(SearchCriteriaChangeType changeType, SearchFilter searchFilter) =>
            Changed?.Invoke(this, new SearchCriteriaChangedEventArgs(changeType, searchFilter));
    }
}
