using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Data;
using Ixdalin.Dralevo.Common.Exceptions;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

/// <summary>
/// Defines the view model of the table that shows the imported data.
/// </summary>
public sealed partial class ImportDataTableViewModel : ObservableRecipient, IImportDataTableViewModel
{
    private readonly IImportDataModelService importDataModelService;

    /// <summary>
    /// Cached collection of the rows shown in the import data table.
    /// </summary>
    private ReadOnlyCollection<ImportDataTableRowViewModel> importItemDataRowViewModels;

    /// <summary>
    /// Gets or sets a collection of all cameras.
    /// </summary>
    [ObservableProperty]
    private ICollectionView camerasToImportView;

    /// <summary>
    /// Gets or sets the value indicating whether cameras are grouped by server.
    /// </summary>
    [ObservableProperty]
    private bool groupServer;

    /// <summary>
    /// Gets the information about camera import.
    /// </summary>
    /// <value>Information about camera import.</value>
    public Dictionary<PhysicalAddress, ImportItem> CamerasToImport => importDataModelService.ImportItems;

    /// <summary> Gets or sets the bool value indicating which state to show. </summary>
    /// <value>The state.</value>
    [ObservableProperty]
    private Dictionary<DataItemState, bool> filterShowState = [];

    /// <summary>
    /// Gets the value which action is set.
    /// </summary>
    /// <value>The action.</value>
    [ObservableProperty]
    private ImportAction setToAction;

    /// <summary>
    /// Gets or sets the value of the free text filter.
    /// </summary>
    /// <value>The value of the free string filter.</value>
    [ObservableProperty]
    private string freeTextFilter = string.Empty;

    /// <summary>
    /// Gets or sets the value of whether data items with problems only be shown.
    /// </summary>
    /// <value>Value indicating whether only problem data items are shown.</value>
    [ObservableProperty]
    private bool showOnlyProblemItems;

    /// <summary>
    /// Gets the counts of state types.
    /// </summary>
    /// <value>Values of the state types counts.</value>
    [ObservableProperty]
    private Dictionary<DataItemState, int> stateTypeCounts = [];

    /// <summary>
    /// Gets or sets the value of the recorder server to set.
    /// </summary>
    /// <value>The value of the recorder server.</value>
    [ObservableProperty]
    private RecorderServerData setToRecorder;

    /// <summary>
    /// Gets a collection of the recorder all cameras.
    /// </summary>
    [ObservableProperty]
    private ReadOnlyCollection<RecorderServerData> recordingServer;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImportDataTableViewModel"/> class.
    /// </summary>
    /// <param name="importDataModelService">A service for handling import data.</param>
    public ImportDataTableViewModel(IImportDataModelService importDataModelService)
    {
        ArgumentNullHelper.ThrowIfNull(importDataModelService, nameof(importDataModelService));
        this.importDataModelService = importDataModelService;
        RecordingServer = this.importDataModelService.GetRecordingServers();
        // First throws InvalidOperationException when GetRecordingServers returns no servers, so
        // at least one server is required.
        SetToRecorder = RecordingServer.First();

        foreach (DataItemState type in Enum.GetValues(typeof(DataItemState)))
        {
            // Counts are taken at construction and taken again in OnItemsLoaded.
            StateTypeCounts.Add(type, CamerasToImport.Where(x => x.Value.State == type).Count());
            FilterShowState.Add(type, true);
        }

        // Duplicates are hidden by default. This must come after the loop, which creates the key.
        FilterShowState[DataItemState.Duplicate] = false;
    }

    /// <summary>
    /// Occurs when an item of the import collection has changed.
    /// </summary>
    public event EventHandler ImportItemChanged;

    #region Public methods

    /// <summary>
    /// Called when imported items are loaded.
    /// </summary>
    public void OnItemsLoaded()
    {
        // Update counts
        StateTypeCounts.Clear();
        foreach (DataItemState type in Enum.GetValues(typeof(DataItemState)))
        {
            StateTypeCounts.Add(type, CamerasToImport.Where(x => x.Value.State == type).Count());
        }

        // StateTypeCounts is changed in place, so the generated setter never raises
        // PropertyChanged. Bindings see the new counts only through this explicit notification.
        OnPropertyChanged(nameof(StateTypeCounts));

        // Fill row view models
        List<ImportDataTableRowViewModel> rowViewModels = new List<ImportDataTableRowViewModel>();
        foreach (KeyValuePair<PhysicalAddress, ImportItem> keyValuePair in CamerasToImport)
        {
            rowViewModels.Add(new ImportDataTableRowViewModel(keyValuePair.Value));
        }

        importItemDataRowViewModels = rowViewModels.AsReadOnly();

        // Put into a collection view
        ICollectionView view = CollectionViewSource.GetDefaultView(importItemDataRowViewModels);
        view.Filter = ViewFilter;
        view.SortDescriptions.Add(new SortDescription("ImportItem.Source.Unitname", ListSortDirection.Ascending));
        // Refresh on a ListCollectionView raises CollectionChanged with Reset, so
        // ImportItemChanged is also raised by every filter or selection refresh, not only by
        // edits.
        view.CollectionChanged += (o, e) => OnImportItemChanged();
        CamerasToImportView = view;
        OnGroupServerChanged(GroupServer);
    }
    #endregion Public methods

    #region Private methods

    [RelayCommand]
    /// <summary>
    /// Sets the action to import the given items.
    /// </summary>
    /// <param name="oItems">The items to set the action to import.</param>
    private void SetImportActionFor(IList<object> oItems)
    {
        // Every selected item must be an ImportDataTableRowViewModel, or Cast throws
        // InvalidCastException.
        foreach (ImportDataTableRowViewModel row in oItems.Cast<ImportDataTableRowViewModel>())
        {
            row.ImportItem.ImportAction = SetToAction;
            row.OnImportItemChanged();
        }

        OnImportItemChanged();
    }

    [RelayCommand]
    /// <summary>
    /// Sets the recording server of the given items.
    /// </summary>
    /// <param name="oItems">The items to set the recording server for.</param>
    private void SetRecorderFor(IList<object> oItems)
    {
        foreach (ImportDataTableRowViewModel row in oItems.Cast<ImportDataTableRowViewModel>())
        {
            // Source is replaced by a copy that differs only in RecordingServer, so the row must
            // be told to update its bindings.
            row.ImportItem.Source = row.ImportItem.Source with { RecordingServer = SetToRecorder };

            row.OnImportItemChanged();
        }

        OnImportItemChanged();
    }

    /// <summary>
    /// Determines whether the given collection item should be displayed or not.
    /// </summary>
    /// <param name="item">Collection item.</param>
    /// <returns>True if the item should be displayed, false if not.</returns>
    private bool ViewFilter(object item)
    {
        ImportDataTableRowViewModel row = item as ImportDataTableRowViewModel;
        ArgumentNullHelper.ThrowIfNull(row, nameof(row));
        ImportItem importItem = row.ImportItem;

        bool show = true;

        if (ShowOnlyProblemItems)
        {
            // Problem items are those neither Correct nor Duplicate. This is ANDed with the
            // per-state checkboxes, so both must allow the row.
            show &= (importItem.State != DataItemState.Correct) && (importItem.State != DataItemState.Duplicate);
        }

        // FilterShowState must hold a key for every DataItemState, or this indexer throws
        // KeyNotFoundException. The constructor fills one entry per enum value.
        show &= FilterShowState[importItem.State];

        // Rows already hidden by state skip the text scan.
        if (!show)
        {
            return false;
        }

        // With empty text, every row that passes the state filters is shown. Matching uses
        // string.Contains, which is ordinal and case-sensitive.
        if (FreeTextFilter.Length > 0)
        {

            if (importItem.Source.RecordingServer is not null && importItem.Source.RecordingServer.Name.Contains(FreeTextFilter))
            {
                return true;
            }

            // Every public CameraData property is compared through ToString on Source and, when
            // present, on Destination. A match in either shows the row.
            foreach (var property in typeof(CameraData).GetProperties())
            {
                if (property.GetValue(importItem.Source) is not null && property.GetValue(importItem.Source).ToString().Contains(FreeTextFilter))
                {
                    return true;
                }

                if (importItem.Destination is not null && property.GetValue(importItem.Destination) is not null && property.GetValue(importItem.Destination).ToString().Contains(FreeTextFilter))
                {
                    return true;
                }

            }

            return false;

        }

        return true;
    }

    /// <summary>
    /// Called when the FilterShowState collection is changed.
    /// </summary>
    /// <param name="value">Indicates value of the filter selection for gathering of information for service call.</param>
    partial void OnFilterShowStateChanged(Dictionary<DataItemState, bool> value)
    {
        // This runs only when a new dictionary is assigned to FilterShowState. Changing one entry
        // in place does not call it, and the view is not refreshed until something else refreshes
        // it.
        CamerasToImportView?.Refresh();
    }

    /// <summary>
    /// Called when the FreeTextFilter value is changed.
    /// </summary>
    /// <param name="value">Indicates value of the free text filter selection for gathering of information for service call.</param>
    partial void OnFreeTextFilterChanged(string value)
    {
        CamerasToImportView?.Refresh();
    }

    /// <summary>
    /// Called when the GroupServer value is changed.
    /// </summary>
    /// <param name="value">Indicates value of the grouping selection for gathering of information for service call.</param>
    partial void OnGroupServerChanged(bool value)
    {
        // Before the first load there is no view: OnItemsLoaded applies the grouping to each new view.
        CamerasToImportView?.GroupDescriptions.Clear();

        if (value)
        {
            CamerasToImportView?.GroupDescriptions.Add(new PropertyGroupDescription("ImportItem.Source.RecordingServer.Name"));
        }
    }

    [RelayCommand]
    /// <summary>
    /// Selects all data items for the given import state.
    /// </summary>
    /// <param name="state">State of the import data items to select.</param>
    private void SelectItemsByState(DataItemState state)
    {
        foreach (KeyValuePair<PhysicalAddress, ImportItem> keyValuePair in CamerasToImport)
        {
            // Items in the given state are selected and all others are deselected, including rows
            // hidden by the filter.
            keyValuePair.Value.IsSelected = keyValuePair.Value.State == state;
        }

        CamerasToImportView?.Refresh();
    }

    /// <summary>
    /// Called when the ShowOnlyProblemItems value is changed.
    /// </summary>
    /// <param name="value">Wether showing only problem items.</param>
    partial void OnShowOnlyProblemItemsChanged(bool value)
    {
        CamerasToImportView?.Refresh();
    }

    [RelayCommand]
    /// <summary>
    /// Reloads the import data collection of the import data model.
    /// </summary>
    private void RefreshView()
    {
        CamerasToImportView?.Refresh();
    }
    
    /// <summary>
    /// Calls the ImportItemChanged event.
    /// </summary>
    [RelayCommand]
    private void OnImportItemChanged()
    {
        ImportItemChanged?.Invoke(this, null);
    }
    #endregion Private methods
}
