/*
 * Collects search progress per camera name and turns it into one status line. SetCameraStatus
 * records a camera's progress and raises StatusChanged with a summary of all cameras.
 * ClearCameraStatus empties the table and raises an empty status. The table is locked while it
 * changes and while the summary is built, and the event is raised after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAROVIO.ForensicSearchAgent.Core;

namespace DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer
{
    /// <summary>
    /// Per-camera progress of the running search, keyed by camera name; workers report 0 to 1 (the
    /// position they report is not shown).
    /// </summary>
    public class CameraStatusContainer
    {
        public Dictionary<string, ProgressContainer> ProgressLookup { get; } = new Dictionary<string, ProgressContainer>();

        public event EventHandler<StatusChangedEventArgs> StatusChanged;

        public void ClearCameraStatus()
        {
            lock (ProgressLookup)
            {
                ProgressLookup.Clear();
            }
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(string.Empty));
        }

        public void SetCameraStatus(Guid transactionId, double progress, DateTime position, string cameraName)
        {
            string status;
            lock (ProgressLookup)
            {
                if (!ProgressLookup.TryGetValue(cameraName, out ProgressContainer container))
                {
                    container = new ProgressContainer(cameraName);
                    ProgressLookup.Add(cameraName, container);
                }

                // The start of a camera is reported with Guid.Empty; it must not hide the worker id.
                if (transactionId != Guid.Empty)
                {
                    container.WrapperGuid = transactionId;
                }
                // Progress arrives as a 0 to 1 fraction and is stored as a percent clamped to
                // 0–100, so 0.456 becomes 45.6 and 1.2 becomes 100.
                container.Progress = Math.Max(0, Math.Min(100, progress * 100));

                int done = ProgressLookup.Values.Count(c => c.Progress >= 100);
                // Only cameras that have reported count. For example, cameras at 100, 50 and 0
                // give "Searching: 1 of 3 camera(s) done, 50%", and the text says finished once
                // every camera reaches 100.
                status = done == ProgressLookup.Count
                    ? string.Format(CultureInfo.InvariantCulture, "Search finished: {0} camera(s)", done)
                    : string.Format(CultureInfo.InvariantCulture, "Searching: {0} of {1} camera(s) done, {2:0}%", done, ProgressLookup.Count, ProgressLookup.Values.Average(c => c.Progress));
            }
            StatusChanged?.Invoke(this, new StatusChangedEventArgs(status));
        }
    }
}
