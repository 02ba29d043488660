namespace Ixdalin.Dralevo.Common.Collections;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

/// <summary>
/// An observable collection that also passes on the property changes of the items it holds, so a
/// change anywhere in a tree of such collections reaches its root.
/// </summary>
public class TransitiveObservableCollection<T> : ObservableCollection<T>
    where T : INotifyPropertyChanged
{
    private readonly Action<T>? itemAdded;

    private readonly Action<T>? itemRemoved;

    public TransitiveObservableCollection()
    {
    }

    public TransitiveObservableCollection(IEnumerable<T> items)
        : base(items)
    {
        // The base constructor copies the items without InsertItem, so they are attached here.
        foreach (var item in Items)
        {
            Attach(item);
        }
    }

    /// <param name="itemAdded">Called for each item once it is in the collection.</param>
    /// <param name="itemRemoved">Called for each item once it has left the collection.</param>
    public TransitiveObservableCollection(Action<T> itemAdded, Action<T> itemRemoved)
    {
        this.itemAdded = itemAdded;
        this.itemRemoved = itemRemoved;
    }

    /// <summary>
    /// Raised when an item in the collection raises PropertyChanged; the sender is that item.
    /// </summary>
    public event PropertyChangedEventHandler? ItemPropertyChanged;

    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, item);
        Attach(item);
    }

    protected override void SetItem(int index, T item)
    {
        var oldItem = this[index];
        base.SetItem(index, item);
        Detach(oldItem);
        Attach(item);
    }

    protected override void RemoveItem(int index)
    {
        var item = this[index];
        base.RemoveItem(index);
        Detach(item);
    }

    protected override void ClearItems()
    {
        var items = new List<T>(Items);
        base.ClearItems();
        items.ForEach(Detach);
    }

    private void Attach(T item)
    {
        item.PropertyChanged += OnItemPropertyChanged;
        itemAdded?.Invoke(item);
    }

    private void Detach(T item)
    {
        item.PropertyChanged -= OnItemPropertyChanged;
        itemRemoved?.Invoke(item);
    }

    private void OnItemPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        ItemPropertyChanged?.Invoke(sender, e);
    }
}
