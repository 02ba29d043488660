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
        public void AnItemsChangeReachesTheCollection()
        {
            // As a tree node holds its children: each added child is handed on, its changes come up.
            var child = new Node();
            var added = new List<Node>();
            var changed = new List<object?>();
            var children = new TransitiveObservableCollection<Node>(added.Add, _ => { }) { child };
            children.ItemPropertyChanged += (sender, _) => changed.Add(sender);

            child.Change();
            Assert.Equal(new[] { child }, added);
            Assert.Equal(new object?[] { child }, changed);
        }
    }
}
