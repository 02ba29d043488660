/*
 * Wraps a search's SearchStatusEventArgs so it can be passed on, and carries a status text that is
 * never null.
 */
using System;
using VideoOS.Platform;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    public class StatusUpdateEventArgs : EventArgs
    {
        public StatusUpdateEventArgs(SearchStatusEventArgs statusNotification)
        {
            StatusNotification = statusNotification;
        }

        public SearchStatusEventArgs StatusNotification { get; }
    }

    public class StatusChangedEventArgs : EventArgs
    {
        public StatusChangedEventArgs(string status)
        {
            // Null becomes an empty string, so readers need no null check.
            Status = status ?? string.Empty;
        }
        public string Status { get; }
    }
}
