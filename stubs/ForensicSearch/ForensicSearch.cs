// Stand-in for the maker's native rule engine behind Ixdalin.Dralevo.RuleEngineWrapper (served by
// no registry). It reads no proprietary format: it takes the tasks of the rule script
// (//@Task ... I:<task id> ...), reads the objects of each RTP packet it is fed (the camera
// stand-in's metadata payload: objects with id and box) and reports every task for each object
// the first time the object is seen, with how long it has been seen (0 then).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Ixdalin.Dralevo.RuleEngineWrapper.Common;

namespace Ixdalin.Dralevo.RuleEngineWrapper
{
    public class ForensicSearch : IDisposable
    {
        private const int RtpHeaderLength = 12;
        private const int RtpClockRate = 90000;
        private static readonly Regex TaskId = new Regex(@"//@Task\s[^\r\n]*?\bI:(\d+)");

        private readonly string script;
        private readonly List<uint> taskIds = new List<uint>();
        private readonly Dictionary<uint, uint> firstSeenClock = new Dictionary<uint, uint>();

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
        /// False for a packet that is not RTP version 2 or whose payload cannot be read.
        /// </summary>
        public bool ProcessRtpPacket(byte[] packet)
        {
            if (packet == null || packet.Length < RtpHeaderLength || packet[0] >> 6 != 2)
            {
                OnError?.Invoke(this, new ForensicSearchErrorEvent("Not an RTP packet"));
                return false;
            }

            uint clock = (uint)(packet[4] << 24 | packet[5] << 16 | packet[6] << 8 | packet[7]);
            int payloadStart = RtpHeaderLength + 4 * (packet[0] & 0x0F);
            if (!StandInMetadata.TryRead(packet, payloadStart, out List<KeyValuePair<uint, BoundingBox>> objects))
            {
                OnError?.Invoke(this, new ForensicSearchErrorEvent("Unreadable metadata payload"));
                return false;
            }

            foreach (KeyValuePair<uint, BoundingBox> detected in objects)
            {
                if (firstSeenClock.ContainsKey(detected.Key))
                {
                    continue;
                }
                firstSeenClock.Add(detected.Key, clock);
                foreach (uint taskId in taskIds)
                {
                    OnObject?.Invoke(this, new ForensicSearchObjectEvent(taskId, detected.Key, detected.Value, (clock - firstSeenClock[detected.Key]) * 1000u / RtpClockRate));
                }
            }
            return true;
        }

        public void Dispose()
        {
            firstSeenClock.Clear();
            taskIds.Clear();
        }
    }
}
