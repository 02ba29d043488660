using System.Windows.Data;
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.Extensions;

/// <summary>
/// Filtering of a tree of <see cref="TreeViewItemViewModel"/> views: the view of the roots and the
/// children view of every node below them.
/// </summary>
public static class ListCollectionViewExtensions
{
    /// <summary>
    /// Sets the filter on the view and on every children view in the tree below it.
    /// </summary>
    public static void AddFilterToAll(this ListCollectionView view, Predicate<object> filter)
    {
        view.Filter = filter;
        foreach (var item in view.SourceCollection.OfType<TreeViewItemViewModel>())
        {
            item.ChildrenView.AddFilterToAll(filter);
        }
    }

    /// <summary>
    /// Filters the view again, then each children view below it, so parents are evaluated before
    /// their children.
    /// </summary>
    public static void RefreshAll(this ListCollectionView view)
    {
        view.Refresh();
        foreach (var item in view.SourceCollection.OfType<TreeViewItemViewModel>())
        {
            item.ChildrenView.RefreshAll();
        }
    }
}
