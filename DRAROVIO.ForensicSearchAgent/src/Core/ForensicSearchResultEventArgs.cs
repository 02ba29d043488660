/*
 * Carries one search hit: the rule engine's object event, the rule name and type taken from the
 * script's task mapping, and the time of the latest metadata packet, tagged with the search Id.
 */
using Ixdalin.Dralevo.RuleEngineWrapper;
using System;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    public class ForensicSearchResultEventArgs : EventArgs
    {
        public ForensicSearchResultEventArgs(Guid id, ForensicSearchObjectEvent searchObjectEvent, string ruleName, string ruleType, DateTime vcdDataTime)
        {
            Id = id;
            SearchObjectEvent = searchObjectEvent;
            RuleName = ruleName;
            RuleType = ruleType;
            VcdDateTime = vcdDataTime;
        }

        public Guid Id { get; }

        public ForensicSearchObjectEvent SearchObjectEvent { get; }
        public string RuleName { get; }
        public string RuleType { get; }
        public DateTime VcdDateTime { get; }
    }
}
