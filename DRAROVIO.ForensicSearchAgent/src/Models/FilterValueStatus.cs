using System;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer;
using VideoOS.Platform.Search.FilterValues;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// Value of the status filter: passes on the status text of the search's camera status.
    /// </summary>
    public class FilterValueStatus : FilterValueBase
    {
        private CameraStatusContainer watched;

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public string Status { get; private set; } = string.Empty;

        /// <summary>
        /// Follows the given container; the previous one is let go.
        /// </summary>
        public void Watch(CameraStatusContainer container)
        {
            if (ReferenceEquals(watched, container))
            {
                return;
            }

            if (watched != null)
            {
                watched.StatusChanged -= OnStatusChanged;
            }
            watched = container;
            if (watched != null)
            {
                watched.StatusChanged += OnStatusChanged;
            }
        }

        private void OnStatusChanged(object sender, StatusChangedEventArgs e)
        {
            Status = e.Status;
            StatusChanged?.Invoke(this, e);
        }
    }
}
