/*
 * Runs one forensic search over recorded metadata on a background thread and reports results,
 * progress, errors and completion through events tagged with TransactionId. WorkOnSearch builds a
 * rule engine from the search configuration and reads metadata packets forward from StartTime. It
 * wraps each packet's data in an RTP packet and feeds it to the engine. The engine's object and
 * error events are passed on as RaiseSearchResult and RaiseSearchError, and Cleanup disposes the
 * engine when the read loop stops. The search configuration must be set before RunWorkerAsync,
 * because the script comes from it.
 */
using System;
using System.ComponentModel;
using Ixdalin.Dralevo.CommonMilestone.Metadata;
using Ixdalin.Dralevo.RuleEngineWrapper;
using Vcs.VidosLite;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace DRAROVIO.ForensicSearchAgent.Core
{
    public class AsyncSearchWorker : BackgroundWorker
    {
        private byte[] searchConfig;
        private VcaConfiguration vcaConfig;
        /// <summary>
        /// Time of the most recently read packet; FssClient_OnObject stamps it on each result it
        /// raises.
        /// </summary>
        private DateTime lastPacketTime = DateTime.MinValue;

        public AsyncSearchWorker(Item metadataItem, DateTime startTime, DateTime endTime, string ruleEngineScript)
        {
            // BackgroundWorker rejects CancelAsync unless this is set, and the loop polls
            // CancellationPending.
            WorkerSupportsCancellation = true;
            CancelSearch = false;
            RuleEngineFSS = null;
            MetadataItem = metadataItem;
            StartTime = startTime;
            EndTime = endTime;
            REScript = ruleEngineScript;
            SetSearchConfig(new byte[4]);
            IsInErrorState = false;
            TransactionId = Guid.NewGuid();
            DoWork += WorkOnSearch;
            RunWorkerCompleted += WorkerCompleted;
        }

        public event EventHandler<ErrorEventArgs> RaiseError;
        public event EventHandler<ForensicSearchErrorEventArgs> RaiseSearchError;
        public event EventHandler<ForensicSearchResultEventArgs> RaiseSearchResult;
        public event EventHandler<SearchStatusEventArgs> RaiseStatusUpdate;
        public event EventHandler<SearchWorkDoneEventArgs> RaiseSearchWorkDone;
        public Guid TransactionId { get; set; }
        public Item MetadataItem { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool CancelSearch { get; internal set; }
        public bool IsInErrorState { get; private set; }
        public bool InSearchQueue { get; set; }
        public string REScript { get; internal set; }

        private ForensicSearch RuleEngineFSS { get; set; }

        /// <summary>
        /// Returns the stored array itself, so changes the caller makes to it reach the next run.
        /// </summary>
        public byte[] GetSearchConfig() => searchConfig;

        public void SetSearchConfig(byte[] value) => searchConfig = value;

        /// <summary>
        /// Raised on every completion, whether the run was cancelled, stopped or failed, and
        /// carries only the TransactionId, so it does not tell how the run ended.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e) => RaiseSearchWorkDone?.Invoke(this, new SearchWorkDoneEventArgs(TransactionId));

        private void WorkOnSearch(object sender, DoWorkEventArgs e)
        {
            if (GetSearchConfig() == null)
            {
                e.Cancel = true;
                RaiseError?.Invoke(this, new ErrorEventArgs("Error", "Invalid Search Configuration"));
                return;
            }

            vcaConfig = new VcaConfiguration(GetSearchConfig());

            // A new engine is built only when none is left from an earlier run. Its script
            // replaces the REScript given to the constructor, and FssClient_OnObject maps rule ids
            // through that script.
            if (RuleEngineFSS == null)
            {
                REScript = vcaConfig.GetScriptTag().Text;
                RuleEngineFSS = new ForensicSearch(REScript);
                if (!RuleEngineFSS.Configure())
                {
                    RaiseError?.Invoke(this, new ErrorEventArgs("Error", "Search can't be configured"));
                    Cleanup();
                    e.Cancel = true;
                    return;
                }
            }

            // Handlers are attached on every run and detached in Cleanup, which every exit of the
            // loop runs.
            RuleEngineFSS.OnObject += FssClient_OnObject;
            RuleEngineFSS.OnError += FssClient_OnError;
            ushort sequenceNumber = 0;
            MetadataPlaybackSource metadataSource = null;

            try
            {
                metadataSource = new MetadataPlaybackSource(MetadataItem);
                metadataSource.Init();
                metadataSource.GoTo(StartTime, "Forward");

                TimeSpan fullSearchTimeSpan = EndTime.Subtract(StartTime);

                if (CancellationPending)
                {
                    Cleanup();
                    e.Cancel = true;
                    return;
                }
                while (!CancellationPending)
                {
                    MetadataPlaybackData data = metadataSource.GetNext();

                    // No more packets: the search ends just as it does at EndTime.
                    if (data == null)
                    {
                        CancelSearch = true;
                    }
                    else
                    {
                        lastPacketTime = data.DateTime;
                        sequenceNumber++;

                        // Packet data of the current search position
                        byte[] packetData = MetadataExtractor.GetVCData(data.Content.GetMetadataString());
                        // Each packet gets a rising sequence number and a clock of sequenceNumber
                        // times 3600, so packet 1 has clock 3600 and packet 2 has 7200.
                        var rtpPackage = new Ixdalin.Dralevo.Rtsp.Common.Rtp.RtpPacket(98, packetData)
                        {
                            SequenceNumber = sequenceNumber,
                            Marker = true,
                            Clock = (uint)(sequenceNumber * 3600)
                        };

                        if (!RuleEngineFSS.ProcessRtpPacket(rtpPackage.Data.ToArray()))
                        {
                            CancelSearch = true;
                        }

                        // The packet at or past EndTime is still processed above before the search
                        // stops, so results at EndTime are reported.
                        if (data.DateTime >= EndTime)
                        {
                            CancelSearch = true;
                        }
                    }
                    // Every stop sets e.Cancel, so even a search that reached its end completes as
                    // cancelled.
                    if (CancelSearch)
                    {
                        Cleanup();
                        e.Cancel = true;
                        return;
                    }

                    // Report the progress of the item that is being searched
                    if (sequenceNumber % 100 == 1 && data != null)
                    {
                        // Raised on packets 1, 101, 201 and so on. Progress is the share of the
                        // range already read: with a 600 s range and a packet 420 s before
                        // EndTime, 1 - 420/600 = 0.3. The packet that ends the search returns
                        // above and is never reported.
                        RaiseStatusUpdate?.Invoke(this, new SearchStatusEventArgs()
                        {
                            TransactionId = TransactionId,
                            Progress = 1d - (EndTime.Subtract(data.DateTime).TotalSeconds / fullSearchTimeSpan.TotalSeconds),
                            Position = data.DateTime
                        });
                    }
                }

                // Cancelled through CancelAsync: the rule engine is let go as on the other exits.
                Cleanup();
                e.Cancel = true;
            }
            catch (AggregateException aggregateException)
            {
                // Only AggregateException is handled here; other exceptions leave WorkOnSearch and
                // reach RunWorkerCompleted as its error.
                string exceptionMessage = "";
                Exception possibleInnerException = aggregateException.InnerException;
                // Collects the messages of the inner-exception chain, one per line, starting below
                // the aggregate itself.
                while (possibleInnerException != null)
                {
                    Console.Error.WriteLine(possibleInnerException.Message);
                    exceptionMessage += possibleInnerException.Message + "\n";
                    possibleInnerException = possibleInnerException.InnerException;
                }

                RaiseError?.Invoke(this, new ErrorEventArgs("Can not execute forensic search.\n" + exceptionMessage, "Forensic search"));
                IsInErrorState = true;
            }
            finally
            {
                // The playback is ended on every exit, so no run leaves its connection open.
                metadataSource?.Close();
            }
        }

        /// <summary>
        /// Nulls the engine so the next run builds a new one from the configuration. It also resets
        /// CancelSearch so the worker can run again. With no engine it only resets the flag.
        /// </summary>
        private void Cleanup()
        {
            if (RuleEngineFSS != null)
            {
                RuleEngineFSS.OnObject -= FssClient_OnObject;
                RuleEngineFSS.OnError -= FssClient_OnError;
                RuleEngineFSS.Dispose();
                RuleEngineFSS = null;
            }

            CancelSearch = false;
        }

        private void FssClient_OnError(object sender, ForensicSearchErrorEvent e) => RaiseSearchError?.Invoke(this, new ForensicSearchErrorEventArgs(TransactionId, e));

        private void FssClient_OnObject(object sender, ForensicSearchObjectEvent e)
        {
            // Rule ids index the task mapping built from the REScript in use, which WorkOnSearch
            // takes from the search configuration.
            var mapping = VcaScript.GetVCATaskMapping(REScript);
            string ruleName = mapping[(int)e.RuleId].Name;
            string type = mapping[(int)e.RuleId].TypeName;
            byte typeId = mapping[(int)e.RuleId].TypeId;

            // For tasks the mapping marks undefined, the type is named by type id, 21 giving
            // Appearance and all others PPE. Their duration is capped, so 3500 ms is reported as
            // 2000 ms.
            if (type == "Task undefined")
            {
                if (typeId == 21)
                    type = "Appearance";
                else
                    type = "PPE";

                if (e.DurationInMs > 2000)
                    e.DurationInMs = 2000;
            }
            RaiseSearchResult?.Invoke(this, new ForensicSearchResultEventArgs(TransactionId, e, ruleName, type, lastPacketTime));
        }
    }
}
