// Stand-in for the maker's native rule engine behind Ixdalin.Dralevo.RuleEngineWrapper (served by
// no registry): an error while reading the packets it is fed.
using System;

namespace Ixdalin.Dralevo.RuleEngineWrapper
{
    public class ForensicSearchErrorEvent : EventArgs
    {
        public ForensicSearchErrorEvent(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
