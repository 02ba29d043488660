/*
 * Tree node that can be enabled, disabled and filtered by name. It raises DescendantChanged for
 * property changes of its children and, through their own events, of deeper descendants. Setting
 * IsEnabled passes the value down to the children.
 */
using System;
using System.Windows.Data;

using Ixdalin.Dralevo.Common.Collections;

using CommunityToolkit.Mvvm.ComponentModel;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;

public partial class TreeViewItemViewModel : ObservableObject
{
    public event EventHandler DescendantChanged;

    public string Name { get; set; }

    public bool IsMatchingFilter { get; set; }

    public TransitiveObservableCollection<TreeViewItemViewModel> Children { get; } = [];

    public TreeViewItemViewModel Parent { get; }

    [ObservableProperty]
    private bool isEnabled;

    public ListCollectionView ChildrenView { get; set; }

    public TreeViewItemViewModel(string name, bool isEnabled, TreeViewItemViewModel? parent = null)
    {
        Name = name;
        IsEnabled = isEnabled;
        Parent = parent;
        // Hooking each added child's DescendantChanged and unhooking it on removal chains the
        // event up level by level, while ItemPropertyChanged covers the direct children.
        Children = new TransitiveObservableCollection<TreeViewItemViewModel>(itemAdded: item =>
        {
            item.DescendantChanged += OnItemOrDescendantPropertyChanged;
        }, itemRemoved: item =>
        {
            item.DescendantChanged -= OnItemOrDescendantPropertyChanged;
        });
        Children.ItemPropertyChanged += OnItemOrDescendantPropertyChanged;
        ChildrenView = new ListCollectionView(Children);
    }

    private void OnItemOrDescendantPropertyChanged(object sender, EventArgs e)
    {
        // The sender is passed on unchanged, so a handler at the root receives the node that
        // actually changed.
        DescendantChanged?.Invoke(sender, e);
    }

    public static bool FilterByText(object obj, string text)
    {
        if (obj is not TreeViewItemViewModel item) { return false; }

        // An empty text matches every name, because IndexOf returns 0 for it.
        var match = item.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;

        // A node under a matching parent also matches, so parents must be filtered before their
        // children. With "cam", every child of a node named "Camera" is kept.
        item.IsMatchingFilter = match || item.Parent?.IsMatchingFilter == true;

        if (item.IsMatchingFilter) { return true; }

        var descendantMatches = false;
        foreach (TreeViewItemViewModel child in item.Children)
        {
            // Once one child matches, the short-circuit stops calling FilterByText on the
            // remaining children, so their IsMatchingFilter keeps its earlier value.
            descendantMatches = descendantMatches || FilterByText(child, text);
        }

        return item.IsMatchingFilter || descendantMatches;
    }

    partial void OnIsEnabledChanged(bool value)
    {
        foreach (var subItem in Children)
        {
            // The generated setter calls OnIsEnabledChanged only on a real change, so the value
            // cascades recursively through children whose state differs.
            subItem.IsEnabled = value;
        }
    }
}
