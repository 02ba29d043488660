using System;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using VideoOS.Platform.Search.FilterValues;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// The status filter: it shows the progress text of the forensic search in the filter bar.
    /// </summary>
    public class FSASearchFilterStatus : SearchFilter
    {
        public override Guid Id => new Guid("0f3a6d2b-7c41-4b8e-8f5d-2e9c1a7b6d34");

        public override string Name => "Ixdalin forensic search status";

        public override FilterConfigurationBase GetFilterConfiguration() => new StatusFilterConfiguration();

        public override FilterValueBase CreateFilterValue() => new FilterValueStatus();
    }
}
