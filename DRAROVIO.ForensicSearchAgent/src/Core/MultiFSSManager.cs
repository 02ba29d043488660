/*
 * Keeps a pool of AsyncSearchWorker instances: StartSearchAsyncInline subscribes to a worker, adds
 * it to the pool and starts it, and WorkDone removes it when RunWorkerCompleted fires.
 * Cancellation goes through CancelSearch for one id or all workers, or through Destroy, which
 * cancels all and empties the pool at once. Error and ErrorMessage record failures, either from a
 * worker that ended in error state or from an AggregateException caught here.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    /// <summary>
    /// Tracks running search workers and removes each one when its RunWorkerCompleted fires.
    /// </summary>
    public class MultiFSSManager
    {
        /// <summary>
        /// Only HandleAggregateException sets this; it is never reset, so it can describe an older
        /// failure after Error is cleared.
        /// </summary>
        public string ErrorMessage { get; private set; } = string.Empty;
        private readonly List<AsyncSearchWorker> searchPool = new List<AsyncSearchWorker>();

        public MultiFSSManager()
        {
            Error = false;
        }

        public event EventHandler<ErrorEventArgs> RaiseError;

        public bool Error { get; private set; }

        public bool Destroy()
        {
            try
            {
                foreach (AsyncSearchWorker searchWorker in searchPool)
                {
                    // Only requests cancellation; workers keep running until they see
                    // CancellationPending.
                    searchWorker.CancelAsync();
                }

                // Workers still running after this raise WorkDone later; Remove then finds
                // nothing, but their error state can still set Error.
                searchPool.Clear();

                return true;
            }
            catch (AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, "Error during destruction");
                return false;
            }
        }

        public bool StartSearchAsyncInline(Item metadataItem, AsyncSearchWorker searchWorker)
        {
            if (metadataItem == null)
            {
                throw new ArgumentNullException(nameof(metadataItem));
            }
            if (searchWorker == null)
            {
                throw new ArgumentNullException(nameof(searchWorker));
            }

            try
            {
                // Cleared on each start, even if earlier workers failed.
                Error = false;
                searchWorker.MetadataItem = metadataItem;
                // Unsubscribing first keeps a reused worker with one subscription per handler.
                searchWorker.RunWorkerCompleted -= WorkDone;
                searchWorker.RaiseError -= RaiseError;
                searchWorker.RunWorkerCompleted += WorkDone;
                // RaiseError here is the manager's delegate as it stands at this call, so only
                // handlers subscribed to the manager before this point receive the worker's
                // errors; if none are subscribed, nothing is forwarded.
                searchWorker.RaiseError += RaiseError;
                // Added before starting, so WorkDone always finds the worker in the pool.
                searchPool.Add(searchWorker);
                // Throws InvalidOperationException if the worker is already busy; that is not
                // caught here.
                searchWorker.RunWorkerAsync();
                return true;
            }
            catch (AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, "Error during search execution");
                return false;
            }
        }

        /// <summary>
        /// Guid.Empty cancels every worker; any other id cancels the worker with that id.
        /// </summary>
        public void CancelSearch(Guid transactionId)
        {
            foreach (var searchWorker in searchPool)
            {
                // Guid.Empty matches every worker.
                if (searchWorker.TransactionId == transactionId || transactionId == Guid.Empty)
                {
                    // Both flags end the worker's loop: CancelSearch is checked after each packet,
                    // CancelAsync through CancellationPending.
                    searchWorker.CancelSearch = true;
                    searchWorker.CancelAsync();
                    // A specific id stops at the first worker that has it.
                    if (transactionId != Guid.Empty)
                        return;
                }
            }
        }

        private void WorkDone(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Senders that are not search workers are ignored.
            if (!(sender is AsyncSearchWorker asyncSearchWorker))
                return;

            // Error stays set until the next StartSearchAsyncInline clears it.
            if (asyncSearchWorker.IsInErrorState)
            {
                Error = true;
            }

            searchPool.Remove(asyncSearchWorker);
        }

        private void HandleAggregateException(AggregateException ex, string contextMessage)
        {
            // For context "Error during destruction" and two inner exceptions, the text is that
            // context and the outer message, then each inner message on its own line.
            string exceptionMessage =  $"{contextMessage}: {ex.Message}";
            foreach (var innerException in ex.InnerExceptions)
            {
                exceptionMessage += "\n" + innerException.Message;
            }
            Error = true;
            ErrorMessage = exceptionMessage;
            // Also raised to the manager's subscribers, with "Error" as the first argument.
            RaiseError?.Invoke(this, new ErrorEventArgs("Error", exceptionMessage));
        }
    }
}
