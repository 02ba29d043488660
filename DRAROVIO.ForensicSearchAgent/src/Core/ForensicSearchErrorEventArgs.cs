/*
 * Carries a rule engine error event together with the Id of the search that raised it, which
 * AsyncSearchWorker fills with its TransactionId.
 */
using Ixdalin.Dralevo.RuleEngineWrapper;
using System;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    public class ForensicSearchErrorEventArgs : EventArgs
    {
        public ForensicSearchErrorEventArgs(Guid id, ForensicSearchErrorEvent errorEvent)
        {
            Id = id;
            ErrorEvent = errorEvent;
        }

        public Guid Id { get; }
        public ForensicSearchErrorEvent ErrorEvent { get; }
    }
}
