/*
 * Holds two event argument types: SearchStatusEventArgs carries a search's progress, position and
 * TransactionId, and ErrorEventArgs carries a code and a message.
 */
using System;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    public class SearchStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Share of the search range already read, as AsyncSearchWorker computes it.
        /// </summary>
        public double Progress { get; internal set; }

        public DateTime Position { get; internal set; }
        public Guid TransactionId { get; internal set; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(string errorCode, string errorMessage)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
        }

        public string ErrorCode { get; }

        public string ErrorMessage { get; }
    }
}
