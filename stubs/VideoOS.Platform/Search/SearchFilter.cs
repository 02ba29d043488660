// Stand-in for the host SDK's search filter: a filter that a search agent offers; the host puts
// it into the search criteria with a value it creates from it.
using System;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Platform.Search
{
    public abstract class SearchFilter
    {
        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract FilterConfigurationBase GetFilterConfiguration();

        public abstract FilterValueBase CreateFilterValue();
    }
}
