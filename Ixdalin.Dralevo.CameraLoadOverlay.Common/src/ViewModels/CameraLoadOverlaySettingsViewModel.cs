/*
 * Keeps four overlay options in sync with persisted storage. The constructor loads the stored
 * settings object, or a default one if storage returns null, and seeds the four backing fields
 * from it. Each change hook then logs the new value and writes all four values back under the
 * type's name. Assigning the backing fields directly skips the generated change hooks, so loading
 * never triggers a save.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Services;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels;

public partial class CameraLoadOverlaySettingsViewModel : ObservableRecipient
{
    private readonly ILogger<CameraLoadOverlaySettingsViewModel> logger;
    private readonly ISettingsStorage settingsService;
    /// <summary>
    /// The single instance loaded at construction; SaveSettings updates and saves this same object
    /// rather than creating a new one.
    /// </summary>
    private readonly CameraLoadOverlaySettings settings;

    /// <summary>
    /// Each field gets a generated public property whose setter raises change notification and
    /// calls the matching On...Changed hook only when the value differs.
    /// </summary>
    [ObservableProperty]
    private RenderCameraLoadOption selectedRenderCameraLoadOption;
    [ObservableProperty]
    private RenderingOption selectedRenderingOption;
    [ObservableProperty]
    private OverlayPosition selectedOverlayPosition;
    [ObservableProperty]
    private UpdateInterval selectedUpdateInterval;

    public CameraLoadOverlaySettingsViewModel(ILogger<CameraLoadOverlaySettingsViewModel> logger, ISettingsStorage settingsService)
    {
        this.logger = logger;
        this.settingsService = settingsService;

        this.settings = this.settingsService.Load<CameraLoadOverlaySettings>(nameof(CameraLoadOverlaySettings)) ?? new CameraLoadOverlaySettings();

        this.selectedRenderCameraLoadOption = this.settings.RenderCameraLoadOption;
        this.selectedRenderingOption = this.settings.RenderingOption;
        this.selectedOverlayPosition = this.settings.OverlayPosition;
        this.selectedUpdateInterval = this.settings.UpdateInterval;
    }

    /// <summary>
    /// Copies all four current selections and saves the whole object, so changing one option also
    /// persists the current values of the other three.
    /// </summary>
    private void SaveSettings()
    {
        this.settings.RenderCameraLoadOption = this.SelectedRenderCameraLoadOption;
        this.settings.RenderingOption = this.SelectedRenderingOption;
        this.settings.OverlayPosition = this.SelectedOverlayPosition;
        this.settings.UpdateInterval = this.SelectedUpdateInterval;

        this.settingsService.Save<CameraLoadOverlaySettings>(nameof(CameraLoadOverlaySettings), this.settings);
    }

    /// <summary>
    /// Called after the generated setter has stored the value, so SaveSettings reads the updated
    /// property.
    /// </summary>
    partial void OnSelectedRenderCameraLoadOptionChanged(RenderCameraLoadOption value)
    {
        this.logger.LogInformation($"{nameof(RenderCameraLoadOption)} set to {value}");

        this.SaveSettings();
    }

    partial void OnSelectedRenderingOptionChanged(RenderingOption value)
    {
        this.logger.LogInformation($"{nameof(RenderingOption)} set to {value}");

        this.SaveSettings();
    }

    partial void OnSelectedOverlayPositionChanged(OverlayPosition value)
    {
        this.logger.LogInformation($"{nameof(OverlayPosition)} set to {value}");

        this.SaveSettings();
    }

    partial void OnSelectedUpdateIntervalChanged(UpdateInterval value)
    {
        this.logger.LogInformation($"{nameof(UpdateInterval)} set to {value}");

        this.SaveSettings();
    }
}
