/*
 * Holds a tree of available events for display, filtered by FilterText. Init swaps in the
 * collection's default view and installs the name filter through AddFilterToAll, and each change
 * of the text refreshes it.
 */
using System.Collections.Generic;
using System.Windows.Data;

using Ixdalin.Dralevo.CameraConfiguration.Common.Extensions;
using Ixdalin.Dralevo.Common.Collections;

using CommunityToolkit.Mvvm.ComponentModel;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;

public partial class EventSubscriptionViewModel : ObservableObject
{
    [ObservableProperty]
    private TransitiveObservableCollection<TreeViewItemViewModel> availableEvents
        = new TransitiveObservableCollection<TreeViewItemViewModel>();

    [ObservableProperty]
    private ListCollectionView availableEventsView = new ListCollectionView(new List<TreeViewItemViewModel>());

    [ObservableProperty]
    private string filterText = string.Empty;

    public void Init()
    {
        // The view is taken from the AvailableEvents instance current at this call, so Init must
        // run after that collection is assigned.
        AvailableEventsView = (ListCollectionView)CollectionViewSource.GetDefaultView(AvailableEvents);
        // The lambda reads FilterText each time it runs, so a refresh is enough to apply new text.
        AvailableEventsView.AddFilterToAll(obj => TreeViewItemViewModel.FilterByText(obj, FilterText));
    }

    partial void OnFilterTextChanged(string value)
    {
        availableEventsView.RefreshAll();
    }
}
