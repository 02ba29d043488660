using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using DRAROVIO.ForensicSearchAgent.Core;
using DRAROVIO.ForensicSearchAgent.SearchAgent.StatusContainer;
using VideoOS.Platform;
using VideoOS.Platform.Search.FilterValues;

namespace DRAROVIO.ForensicSearchAgent.Models
{
    /// <summary>
    /// Value of the forensic search filter: the Ixdalin cameras of the scope with their search
    /// workers, the rule configuration, the run flag and the per-camera status.
    /// </summary>
    public class FilterValueIVA : FilterValueBase
    {
        private bool value;

        public event EventHandler<CancelSearchEventArgs> CancelSearchRequest;
        public event EventHandler Updated;
        public event EventHandler StopEvent;

        public ConcurrentDictionary<Item, SearchToupleContainer> AvailableCameras { get; } = new ConcurrentDictionary<Item, SearchToupleContainer>();

        public CameraStatusContainer StatusContainer { get; set; } = new CameraStatusContainer();

        public bool UseLatestConfig { get; set; }

        public bool IsDisabled { get; set; }

        /// <summary>
        /// Set by the search definition when the scope changed; the inline control then offers
        /// a reload instead of searching again at once.
        /// </summary>
        public bool ScopeChanged { get; set; }

        public string DisplayValue { get; private set; } = "Configure search";

        /// <summary>
        /// The rule configuration that every camera searches with; null when none is set.
        /// </summary>
        public byte[] SingleConfig { get; private set; }

        /// <summary>
        /// True asks for the search to run; the search definition clears it when it starts.
        /// Each change is a change of the filter value, which lets the host search again.
        /// </summary>
        public bool Value
        {
            get => value;
            set
            {
                if (this.value == value)
                {
                    return;
                }
                this.value = value;
                OnValueChanged();
            }
        }

        public void UpdateFilter(string displayValue)
        {
            DisplayValue = displayValue;
            Updated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hands the rule configuration to every camera's worker; null takes it back.
        /// </summary>
        public void SetSingleConfig(byte[] config)
        {
            SingleConfig = config;
            foreach (SearchToupleContainer container in AvailableCameras.Values)
            {
                container.IvaSearch?.SetSearchConfig(config ?? new byte[4]);
            }
        }

        /// <summary>
        /// What the configuration window applies: the chosen cameras join the search queue, all
        /// others leave it, every camera gets the rule configuration, and the search runs.
        /// </summary>
        public void ApplyConfiguration(IEnumerable<Item> selectedCameras, byte[] config)
        {
            var selected = new HashSet<Guid>(selectedCameras.Select(item => item.FQID.ObjectId));
            foreach (KeyValuePair<Item, SearchToupleContainer> camera in AvailableCameras)
            {
                if (camera.Value.IvaSearch != null)
                {
                    camera.Value.IvaSearch.InSearchQueue = selected.Contains(camera.Key.FQID.ObjectId);
                }
            }
            SetSingleConfig(config);

            int count = AvailableCameras.Values.Count(c => c.IvaSearch?.InSearchQueue ?? false);
            UpdateFilter(count + (count == 1 ? " Camera" : " Cameras") + " selected");
            Value = true;
        }

        public void FireStopRequest() => StopEvent?.Invoke(this, EventArgs.Empty);

        public void CancelSearchRequested(Guid transactionId) => CancelSearchRequest?.Invoke(this, new CancelSearchEventArgs(transactionId));
    }
}
