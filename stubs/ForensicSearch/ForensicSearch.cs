// Stand-in for the maker's native rule engine behind Ixdalin.Dralevo.RuleEngineWrapper (served by
// no registry). It reads no proprietary format: it takes the tasks of the rule script
// (//@Task ... I:<task id> ...), reads the objects of each RTP packet it is fed with part 001's
// decoder (the camera stand-in's payload: objects with id and box), and reports every task for
// each object the first time the object is seen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Ixdalin.Dralevo.RuleEngineWrapper.Vcd;

namespace Ixdalin.Dralevo.RuleEngineWrapper
{
    public class ForensicSearch : IDisposable
    {
        private static readonly Regex TaskId = new Regex(@"//@Task\s[^\r\n]*?\bI:(\d+)");

        private readonly string script;
        private readonly List<uint> taskIds = new List<uint>();
        private readonly HashSet<uint> seenObjects = new HashSet<uint>();
        private readonly Decoder decoder = new Decoder();

        public ForensicSearch(string script)
        {
            this.script = script ?? string.Empty;
        }

        public event EventHandler<ForensicSearchObjectEvent> OnObject;

        public event EventHandler<ForensicSearchErrorEvent> OnError;

        /// <summary>
        /// False when the script holds no task.
        /// </summary>
        public bool Configure()
        {
            taskIds.Clear();
            foreach (Match match in TaskId.Matches(script))
            {
                taskIds.Add(uint.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture));
            }
            return taskIds.Count > 0;
        }

        /// <summary>
        /// False for a packet whose payload cannot be read.
        /// </summary>
        public bool ProcessRtpPacket(byte[] packet)
        {
            if (packet == null || !decoder.DecodePacket(packet, true))
            {
                OnError?.Invoke(this, new ForensicSearchErrorEvent("Unreadable metadata packet"));
                return false;
            }

            foreach (DetectedObject detected in decoder.Objects.Values)
            {
                if (!seenObjects.Add(detected.ObjectId) || !detected.BoundingBox.HasValue)
                {
                    continue;
                }
                foreach (uint taskId in taskIds)
                {
                    OnObject?.Invoke(this, new ForensicSearchObjectEvent(taskId, detected.ObjectId, detected.BoundingBox.Value, 0));
                }
            }
            return true;
        }

        public void Dispose()
        {
            decoder.Dispose();
            seenObjects.Clear();
        }
    }
}
