/*
 * Holds the state that the camera load overlay binds to: the latest load data, which parts are
 * visible, and where the overlay sits. The constructor hooks the scheduler's ticks to a data
 * fetch, then loads the saved settings and applies them. Later settings arrive as messenger
 * messages and go through the same ApplySettings path. Activation starts the periodic fetching and
 * deactivation stops it. The hover commands only switch visibility when the settings chose the
 * in-view mode.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

using Ixdalin.Dralevo.CameraLoadOverlay.Common.Extensions;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Messages;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Services;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels
{
    /// <summary>
    /// ViewModel for the Camera Load Overlay.
    /// </summary>
    public partial class CameraLoadOverlayViewModel : ObservableRecipient, IRecipient<SettingChangedMessage<CameraLoadOverlaySettings>>
    {
        private readonly ILogger<CameraLoadOverlayViewModel> logger;
        private readonly IScheduler scheduler;
        private readonly IDataProvider<CameraLoadData> dataProvider;

        /// <summary>
        /// True only for RenderCameraLoadOption.InView. It is set solely by
        /// ApplyRenderCameraLoadOption and decides whether the mouse commands may change
        /// IsEverythingVisible.
        /// </summary>
        private bool showInView;

        /// <summary>
        /// Starts with one zeroed CPU entry and one zero SD value, so the view has data to show
        /// before the first fetch completes.
        /// </summary>
        [ObservableProperty]
        private CameraLoadData cameraLoad = new(cpuLoads: new[] { new CpuLoadData(0, 0, 0) }, sdLoads: new[] { 0.0 });

        [ObservableProperty]
        private HorizontalAlignment horizontalAlignment;

        [ObservableProperty]
        private VerticalAlignment verticalAlignment;

        [ObservableProperty]
        private Thickness margin;

        [ObservableProperty]
        private bool isEverythingVisible;

        [ObservableProperty]
        private bool isSdVisible;

        [ObservableProperty]
        private bool isCpuVisible;

        /// <summary>
        /// IsCpuSummarized is derived from this field, so a change here also raises a change
        /// notification for IsCpuSummarized.
        /// </summary>
        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsCpuSummarized))]
        private bool isCpuDetailed;

        /// <summary>
        /// Creates a new instance of the <see cref="CameraLoadOverlayViewModel"/>
        /// </summary>
        /// <param name="logger">The logger to use</param>
        /// <param name="scheduler">The scheduler to use</param>
        /// <param name="settingsService">The storage used to load the settings</param>
        /// <param name="dataProvider">The data provider to use</param>
        public CameraLoadOverlayViewModel(
            ILogger<CameraLoadOverlayViewModel> logger,
            IScheduler scheduler,
            ISettingsStorage settingsService,
            IDataProvider<CameraLoadData> dataProvider)
        {
            this.logger = logger;
            this.scheduler = scheduler;
            this.dataProvider = dataProvider;
            // Each scheduler tick starts a fetch. The handler is attached before ApplySettings
            // sets the interval, and ticks only begin once OnActivated starts the scheduler.
            this.scheduler.Elapsed += async () => await this.UpdateLoads();
            // If storage returns null for this key, a default settings instance is used instead.
            var settings = settingsService.Load<CameraLoadOverlaySettings>("CameraLoadOverlaySettings") ?? new CameraLoadOverlaySettings();
            // Any unsupported enum value in the settings throws NotSupportedException here, so
            // construction fails.
            this.ApplySettings(settings);
        }

        /// <summary>
        /// Sets/gets the CameraId of the datatProvider
        /// </summary>
        public Guid? CameraId
        {
            // The view model keeps no id of its own; reads and writes go straight to the data
            // provider.
            get => this.dataProvider.CameraId;
            set => this.dataProvider.CameraId = value;
        }

        public bool IsCpuSummarized => !this.IsCpuDetailed;

        /// <summary>
        /// Reapplies all four setting groups from the message. The toolkit's base OnActivated
        /// registers this recipient, so messages arrive only while the view model is active.
        /// </summary>
        public void Receive(SettingChangedMessage<CameraLoadOverlaySettings> message) => this.ApplySettings(message.Value);

        protected override void OnActivated()
        {
            base.OnActivated();
            // One fetch runs right away on the thread pool, so the overlay does not wait a full
            // interval for its first data; activation comes after CameraId is set.
            Task.Run(this.UpdateLoads);
            this.scheduler.Start();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
            // Stops further ticks, but a fetch that has already started can still finish and
            // replace CameraLoad.
            this.scheduler.Stop();
        }

        [RelayCommand]
        private void MouseEnter()
        {
            // In Always or Never mode, hovering has no effect, and visibility stays as
            // ApplyRenderCameraLoadOption left it.
            if (this.showInView)
            {
                this.IsEverythingVisible = true;
            }
        }

        [RelayCommand]
        private void MouseLeave()
        {
            if (this.showInView)
            {
                this.IsEverythingVisible = false;
            }
        }

        private async Task UpdateLoads()
        {
            // Assigning a new object through the generated property raises PropertyChanged, so the
            // bindings refresh.
            this.CameraLoad = await this.dataProvider.GetDataAsync();
            // Checking the level first avoids building the two joined strings when debug logging
            // is off.
            if (this.logger.IsEnabled(LogLevel.Debug))
            {
                // Each CpuLoadData is a record, so joining uses its generated ToString, which
                // lists its property values, including Summarized.
                this.logger.LogDebug("CameraLoad: CpuLoads {CpuLoads}, SdLoads {SdLoads}", string.Join(" ", this.CameraLoad.CpuLoads), string.Join(" ", this.CameraLoad.SdLoads));
            }
        }

        #region ApplySettings

        private void ApplySettings(CameraLoadOverlaySettings settings)
        {
            // Each helper maps one enum to a set of view properties; a value outside its cases
            // throws NotSupportedException.
            this.ApplyRenderCameraLoadOption(settings.RenderCameraLoadOption);
            this.ApplyRenderingOption(settings.RenderingOption);
            this.ApplyOverlayPosition(settings.OverlayPosition);
            this.ApplyUpdateInterval(settings.UpdateInterval);
        }

        private void ApplyRenderCameraLoadOption(RenderCameraLoadOption renderCameraLoadOption)
        {
            switch (renderCameraLoadOption)
            {
                // Always: the overlay is shown permanently and hover toggling is disabled.
                case RenderCameraLoadOption.Always:
                    this.IsEverythingVisible = true;
                    this.showInView = false;
                    break;
                // InView: the overlay starts hidden and appears only while the mouse is over it.
                case RenderCameraLoadOption.InView:
                    this.IsEverythingVisible = false;
                    this.showInView = true;
                    break;
                case RenderCameraLoadOption.Never:
                    this.IsEverythingVisible = false;
                    this.showInView = false;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        private void ApplyRenderingOption(RenderingOption renderingOption)
        {
            switch (renderingOption)
            {
                case RenderingOption.SummarizedCpuAndSd:
                    this.IsCpuVisible = true;
                    this.IsSdVisible = true;
                    this.IsCpuDetailed = false;
                    break;
                case RenderingOption.SummarizedCpu:
                    this.IsCpuVisible = true;
                    this.IsSdVisible = false;
                    this.IsCpuDetailed = false;
                    break;
                case RenderingOption.DetailedCpuAndSd:
                    this.IsCpuVisible = true;
                    this.IsSdVisible = true;
                    this.IsCpuDetailed = true;
                    break;
                case RenderingOption.DetailedCpu:
                    this.IsCpuVisible = true;
                    this.IsSdVisible = false;
                    this.IsCpuDetailed = true;
                    break;
                // Only the SD view is shown; IsCpuDetailed is left at whatever the previous option
                // set.
                case RenderingOption.Sd:
                    this.IsCpuVisible = false;
                    this.IsSdVisible = true;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        private void ApplyOverlayPosition(OverlayPosition overlayPosition)
        {
            switch (overlayPosition)
            {
                case OverlayPosition.TopLeft:
                    this.VerticalAlignment = VerticalAlignment.Top;
                    this.HorizontalAlignment = HorizontalAlignment.Left;
                    // Margins keep the overlay 15 from its side, 10 from the top when top-aligned
                    // and 40 from the bottom when bottom-aligned.
                    this.Margin = new Thickness(left: 15, top: 10, right: 0, bottom: 0);
                    break;
                case OverlayPosition.TopRight:
                    this.VerticalAlignment = VerticalAlignment.Top;
                    this.HorizontalAlignment = HorizontalAlignment.Right;
                    this.Margin = new Thickness(left: 0, top: 10, right: 15, bottom: 0);
                    break;
                case OverlayPosition.BottomLeft:
                    this.VerticalAlignment = VerticalAlignment.Bottom;
                    this.HorizontalAlignment = HorizontalAlignment.Left;
                    this.Margin = new Thickness(left: 15, top: 0, right: 0, bottom: 40);
                    break;
                case OverlayPosition.BottomRight:
                    this.VerticalAlignment = VerticalAlignment.Bottom;
                    this.HorizontalAlignment = HorizontalAlignment.Right;
                    this.Margin = new Thickness(left: 0, top: 0, right: 15, bottom: 40);
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// The enum is turned into milliseconds by ToMs and given to the scheduler, so it takes
        /// effect on the scheduler's next interval.
        /// </summary>
        private void ApplyUpdateInterval(UpdateInterval updateInterval) => this.scheduler.Interval = updateInterval.ToMs();

        #endregion
    }
}
