/*
 * Provides the client settings page. Each GenerateUserControl resolves a settings view model,
 * binds a new view to it and activates it. CloseUserControl finds that view model again through
 * the stored control's DataContext, deactivates and disposes it, and drops the control. Init loads
 * the plugin properties and TrySaveChanges saves them.
 */
using System.Windows.Controls;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels;
using Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Translation;
using Ixdalin.Dralevo.CameraLoadOverlay.Ui.Views;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Platform.Client;

namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Plugins;

/// <summary>
/// Settings plugin
/// </summary>
public class CameraLoadOverlaySettingsPlugin : SettingsPanelPlugin
{
    private UserControl? userControl;

    /// <inheritdoc />
    public override Guid Id => Constants.SettingsPluginGuid;

    /// <inheritdoc />
    public override string Title => Strings.SettingsPanelPlugin_PageTitle;

    /// <summary>
    /// Null when no control exists or when its DataContext is not the settings view model.
    /// </summary>
    private CameraLoadOverlaySettingsViewModel? ViewModel => userControl?.DataContext as CameraLoadOverlaySettingsViewModel;

    /// <inheritdoc />
    public override void Close()
    {
    }

    /// <inheritdoc />
    public override void CloseUserControl()
    {
        if (ViewModel is not null)
        {
            ViewModel.IsActive = false;
            (ViewModel as IDisposable)?.Dispose();
        }

        // Clearing the control makes ViewModel null, so a second close does nothing.
        userControl = null;
    }

    /// <inheritdoc />
    public override UserControl GenerateUserControl()
    {
        CameraLoadOverlaySettingsViewModel viewModel = PluginDefinition.ServiceProvider.GetRequiredService<CameraLoadOverlaySettingsViewModel>();
        userControl = new CameraLoadOverlaySettingsView()
        {
            DataContext = viewModel
        };
        viewModel.IsActive = true;

        return userControl;
    }

    /// <inheritdoc />
    public override void Init()
    {
        LoadProperties(false);
    }

    /// <inheritdoc />
    public override bool TrySaveChanges(out string errorMessage)
    {
        // Success with an empty message is reported whatever the save does.
        SaveProperties(false);

        errorMessage = string.Empty;
        return true;
    }
}
