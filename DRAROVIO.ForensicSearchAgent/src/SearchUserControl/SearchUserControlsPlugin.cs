/*
 * Acts as the factory the platform calls to build this plugin's search UI. It builds one result
 * control for results whose type Guid matches ResultData.FSAResultType, and edit controls for the
 * two filter configuration types it announces. Any other request is passed to the base
 * implementation.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterConfigurations;
using DRAROVIO.ForensicSearchAgent.Models;
using DRAROVIO.ForensicSearchAgent.SearchUserControl;

namespace DRAROVIO.ForensicSearchAgent.SearchUserControl;

public class SearchUserControlsPlugin : VideoOS.Platform.Search.SearchUserControlsPlugin
{
    /// <summary>
    /// Creates a SearchResultUserControl suitable for VCD Custom Results
    /// </summary>
    /// <param name="searchResultUserControlType"></param>
    /// <returns>SearchResultUserControl</returns>
    public override VideoOS.Platform.Search.SearchResultUserControl CreateSearchResultUserControl(Guid searchResultUserControlType)
    {
        // The Guid is matched exactly, and it is also the only entry in
        // SearchResultUserControlTypes, so the types announced and the types built stay in step.
        if (searchResultUserControlType == ResultData.FSAResultType)
        {
            return new SearchResultUserControl();
        }

        return base.CreateSearchResultUserControl(searchResultUserControlType);
    }

    /// <inheritdoc />
    public override VideoOS.Platform.Search.SearchFilterEditControl CreateSearchFilterEditControl(FilterConfigurationBase filterConfiguration)
    {
        // Checked in order. Each of the two announced configuration types maps to its own edit
        // control, and anything else falls through to the base.
        if (filterConfiguration is FilterConfiguration ourFilterConfiguration)
        {
            return new VCDInlineEditControl(ourFilterConfiguration);
        }

        if (filterConfiguration is StatusFilterConfiguration statusFilterConfig)
        {
            return new StatusFilterEditControl(statusFilterConfig);
        }
        return base.CreateSearchFilterEditControl(filterConfiguration);
    }
    
    public override Guid Id { get; protected set; } = new Guid("4306273e-c61b-41ce-b646-dc353e43f87e");
    public override string Name { get; protected set; } = "ForensicSearchAgentUserControls";
    public override IEnumerable<Guid> SearchResultUserControlTypes { get; protected set; } = new Guid[] { ResultData.FSAResultType} ;
    /// <summary>
    /// Adding a type here also needs a matching branch in CreateSearchFilterEditControl, or the
    /// base method receives it.
    /// </summary>
    public override IEnumerable<Type> SearchFilterConfigurationTypes { get; protected set; } = new Type[] { typeof(FilterConfiguration), typeof(StatusFilterConfiguration)};
}
