using System;
using System.Collections.Generic;
using System.Linq;
using DRAROVIO.ForensicSearchAgent.Models;
using VideoOS.Platform.Search;

namespace DRAROVIO.ForensicSearchAgent.SearchAgent
{
    /// <summary>
    /// The search agent: offers the forensic search filter and its status filter, and creates a
    /// search definition per search scope with the plug-in's settings panel.
    /// </summary>
    public class FSASearchAgentPlugin : SearchAgentPlugin
    {
        internal static readonly FSASearchFilterStatus StatusSearchFilter = new FSASearchFilterStatus();

        private readonly VideoOS.Platform.Client.SettingsPanelPlugin settingsPanelPlugin;

        /// <summary>
        /// The panel is the plug-in's own <see cref="Client.SettingsPanelPlugin"/>; each search
        /// definition reads its "use latest configuration" option.
        /// </summary>
        public FSASearchAgentPlugin(VideoOS.Platform.Client.SettingsPanelPlugin settingsPanelPlugin)
        {
            this.settingsPanelPlugin = settingsPanelPlugin;
        }

        public override Guid Id => new Guid("e3b7a0f2-9c4d-4a61-8b2e-7d5f1c3a9e08");

        public override string Name => PluginDefinition.StaticName;

        public override IEnumerable<SearchFilter> SearchFilters => new SearchFilter[] { SearchDefinition.IVASearchFilter, StatusSearchFilter };

        public override VideoOS.Platform.Search.SearchDefinition CreateSearchDefinition(SearchScope searchScope)
        {
            var searchDefinition = new SearchDefinition(settingsPanelPlugin as Client.SettingsPanelPlugin, searchScope);
            FollowStatus(searchDefinition.SearchCriteria);
            return searchDefinition;
        }

        /// <summary>
        /// Once both filters are in the criteria, the status filter shows the progress of the
        /// forensic filter beside it.
        /// </summary>
        internal static void FollowStatus(SearchCriteria searchCriteria)
        {
            searchCriteria.Changed += (sender, e) =>
            {
                if (searchCriteria.GetFilterValues(StatusSearchFilter).FirstOrDefault() is FilterValueStatus status)
                {
                    status.Watch((searchCriteria.GetFilterValues(SearchDefinition.IVASearchFilter).FirstOrDefault() as FilterValueIVA)?.StatusContainer);
                }
            };
        }
    }
}
