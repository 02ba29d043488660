// Stand-in for the maker's native rule engine behind Ixdalin.Dralevo.RuleEngineWrapper (served by
// no registry): a match of a rule task on one object.
using System;
using Ixdalin.Dralevo.RuleEngineWrapper.Common;

namespace Ixdalin.Dralevo.RuleEngineWrapper
{
    public class ForensicSearchObjectEvent : EventArgs
    {
        public ForensicSearchObjectEvent(uint ruleId, uint objectId, BoundingBox objectBoundingBox, uint durationInMs)
        {
            RuleId = ruleId;
            ObjectId = objectId;
            ObjectBoundingBox = objectBoundingBox;
            DurationInMs = durationInMs;
        }

        /// <summary>
        /// The task id (I:) of the rule script's task that matched.
        /// </summary>
        public uint RuleId { get; }

        public uint ObjectId { get; }

        public BoundingBox ObjectBoundingBox { get; }

        /// <summary>
        /// How long the object had been seen when the task matched.
        /// </summary>
        public uint DurationInMs { get; set; }
    }
}
