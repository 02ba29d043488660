// Stand-in for the host SDK's search agent plug-in: offers search filters and creates a search
// definition for each scope the user searches in.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Search
{
    public abstract class SearchAgentPlugin
    {
        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract IEnumerable<SearchFilter> SearchFilters { get; }

        public abstract SearchDefinition CreateSearchDefinition(SearchScope searchScope);
    }
}
