/*
 * Two event argument types that carry only a search's Guid. AsyncSearchWorker raises
 * SearchWorkDoneEventArgs with its TransactionId when a run completes.
 */
using System;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    public class CancelSearchEventArgs : EventArgs
    {
        public CancelSearchEventArgs(Guid transactionId)
        {
            TransactionId = transactionId;
        }
        public Guid TransactionId { get; }
    }

    public class SearchWorkDoneEventArgs : EventArgs
    {
        public SearchWorkDoneEventArgs(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; }
    }
}
