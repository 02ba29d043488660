using System.Collections.Generic;
using System.ComponentModel;
using Ixdalin.Dralevo.Common.Collections;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CameraConfiguration
{
    /// <summary>
    /// The event tree passes each event's change up to the tab through these collections (job 2:
    /// enabling an event marks the tab changed). The tree's view models name WPF types, so the
    /// collection is run on its own.
    /// </summary>
    public class EventTreeTests
    {
        private sealed class Node : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler? PropertyChanged;

            public void Change() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsEnabled"));
        }

        [Fact]
        public void ItemChangesReachTheCollectionWhileTheItemIsInIt()
        {
            var first = new Node();
            var second = new Node();
            var added = new List<Node>();
            var removed = new List<Node>();
            var changed = new List<object?>();

            var built = new TransitiveObservableCollection<Node>(new[] { first });
            built.ItemPropertyChanged += (sender, _) => changed.Add(sender);
            first.Change();
            Assert.Equal(new object?[] { first }, changed);

            var tracked = new TransitiveObservableCollection<Node>(added.Add, removed.Add) { second };
            tracked.ItemPropertyChanged += (sender, _) => changed.Add(sender);
            second.Change();
            Assert.Equal(new object?[] { first, second }, changed);
            Assert.Equal(new[] { second }, added);

            tracked.Clear();
            second.Change();
            Assert.Equal(new object?[] { first, second }, changed);
            Assert.Equal(new[] { second }, removed);
        }
    }
}
