// Stand-in for the host SDK's search definition: one search over a scope with criteria. The host
// calls Init, starts searches and collects the results and errors the definition fires.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VideoOS.Platform.Search.Errors;

namespace VideoOS.Platform.Search
{
    public abstract class SearchDefinition
    {
        protected SearchDefinition(SearchScope searchScope)
        {
            SearchScope = searchScope ?? throw new ArgumentNullException(nameof(searchScope));
        }

        public event Action<Guid, IReadOnlyList<SearchResultData>> SearchResultsReady;

        public event Action<Guid, SearchError> ErrorOccurred;

        public SearchScope SearchScope { get; }

        public SearchCriteria SearchCriteria { get; } = new SearchCriteria();

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }

        /// <summary>
        /// What the host does when the user starts a search: runs it over the current scope.
        /// </summary>
        public void StartSearch(Guid sessionId, CancellationToken cancellationToken) =>
            Search(sessionId, SearchScope.From, SearchScope.To, SearchScope.Items, cancellationToken);

        /// <summary>
        /// What the host does when the user changes the time range or the cameras.
        /// </summary>
        public void ChangeScope(DateTime from, DateTime to, IEnumerable<Item> items)
        {
            SearchScope.From = from;
            SearchScope.To = to;
            SearchScope.Items = items;
            SearchCriteria.OnChanged(SearchCriteriaChangeType.ScopeChanged, null);
        }

        protected abstract void Search(Guid sessionId, DateTime from, DateTime to, IEnumerable<Item> items, CancellationToken cancellationToken);

        protected void FireSearchResultsReadyEvent(Guid sessionId, IEnumerable<SearchResultData> results) =>
            SearchResultsReady?.Invoke(sessionId, results.ToList());

        protected void FireErrorOccurredEvent(Guid sessionId, SearchError error) => ErrorOccurred?.Invoke(sessionId, error);
    }
}
