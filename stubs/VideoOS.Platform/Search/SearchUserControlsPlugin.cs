// Stand-in for the host SDK's search user controls plug-in: makes the result and filter controls
// for the result types and filter configuration types it lists.
using System;
using System.Collections.Generic;
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.Platform.Search
{
    public abstract class SearchUserControlsPlugin
    {
        public abstract Guid Id { get; protected set; }

        public abstract string Name { get; protected set; }

        public abstract IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; }

        public abstract IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; }

        public virtual SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType) => null;

        public virtual SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration) => null;
    }
}
