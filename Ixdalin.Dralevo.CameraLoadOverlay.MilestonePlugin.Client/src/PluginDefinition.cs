using System.Collections.ObjectModel;
using System.Drawing;
using System.Reflection;
using System.Windows;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels;
using Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Plugins;
using Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Services;
using Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Translation;
using Ixdalin.Dralevo.CommonMilestone;
using Ixdalin.Dralevo.CommonMilestone.Extensions;
using Ixdalin.Dralevo.CommonMilestone.Version;
using Ixdalin.Dralevo.Wpf;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;

namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client;

/// <summary>
/// Defines the parts of the plugin which are loaded into XProtect Smart Client.
/// </summary>
public sealed class PluginDefinition : VideoOS.Platform.PluginDefinition
{
    /// <summary>
    /// Both lists are filled only by Init and only in the Smart Client, so elsewhere the host sees
    /// them empty.
    /// </summary>
    private readonly Collection<SettingsPanelPlugin> settingsPanelPlugins = new();
    private readonly List<BackgroundPlugin> backgroundPlugins = new();
    /// <summary>
    /// Static so that plugin classes created by the host, not the container, can resolve services;
    /// it stays null until Init builds the container.
    /// </summary>
    private static IServiceProvider? serviceProvider;

    /// <summary>
    /// Dependency injection container.
    /// </summary>
    public static IServiceProvider ServiceProvider
    {
        // Throws rather than returning null, so any use before Init fails at once with a clear
        // message.
        get => serviceProvider ?? throw new InvalidOperationException($"{nameof(ServiceProvider)} accessed before it was initialized");
        private set => serviceProvider = value;
    }

    /// <summary>
    /// Gets global instance of the plugin. Must be set for milestone to recognize the plugin. Should not be referenced.
    /// </summary>
    public override Guid Id
    {
        get { return Constants.PluginGuid; }
    }

    /// <summary>
    /// Gets the name which is displayed e.g. in applications which show an overview of plugins. E.g. the administrative application.
    /// </summary>
    public override string Name
    {
        get { return Strings.PluginDefinition_ListElement_ProductName; }
    }

    /// <summary>
    /// Gets the icon, which is displayed e.g. in applications which show an overview of plugins. E.g. the administrative application.
    /// </summary>
    public override Image Icon
    {
        // A blank 1x1 bitmap (GDI+ refuses a zero-sized one), so no icon is shown; a new one is
        // created on each read.
        get { return new Bitmap(1, 1); }
    }

    /// <summary>
    /// Gets a string identifying the plugin version.
    /// </summary>
    public override string VersionString
    {
        get { return VersionInfo.GetVersionString(Assembly.GetExecutingAssembly()); }
    }

    /// <summary>
    /// Gets a string identifying the plugin manufacturer.
    /// </summary>
    public override string Manufacturer
    {
        get { return Dralevo.Common.Strings.CompanyName; }
    }

    /// <summary>
    /// This identifies the shared node which the plugins from this plugin definition will be shown under in the cameras, rules and alarm settings.
    /// </summary>
    public override Guid SharedNodeId
    {
        get { return Guids.IxdalinSharedNodeId; }
    }

    /// <summary>
    /// Client setting panel pages.
    /// </summary>
    public override Collection<SettingsPanelPlugin>? SettingsPanelPlugins
    {
        get { return settingsPanelPlugins; }
    }

    /// <summary>
    /// Background plugins.
    /// </summary>
    public override List<BackgroundPlugin>? BackgroundPlugins
    {
        get { return backgroundPlugins; }
    }

    /// <summary>
    /// Gets called when plugin is loaded in Milestone.
    /// </summary>
    public override void Init()
    {
        // The theme dictionary is merged before the controls dictionary, so the controls can
        // resolve theme resources; the theme follows the client's dark or light setting as read at
        // load time. A host without a WPF application object (no Smart Client) merges nothing.
        Application.Current?.Resources.MergedDictionaries.Add(new ThemesDictionary
        {
            Theme = new Dralevo.Wpf.Theme(ClientControl.Instance.Theme.ThemeType is VideoOS.Platform.Client.ThemeType.Dark ? Dralevo.Wpf.ThemeType.Dark : Dralevo.Wpf.ThemeType.Light)
        });
        Application.Current?.Resources.MergedDictionaries.Add(new ControlsDictionary());

        // The container must exist before the plugins are resolved below and before any overlay or
        // settings view asks for a view model.
        ServiceProvider = ConfigureServiceProvider();

        if (EnvironmentManager.Instance.EnvironmentType is EnvironmentType.SmartClient)
        {
            // Both plugins are singletons in the container, so the instances added here are the
            // same ones any later resolve returns.
            settingsPanelPlugins.Add(ServiceProvider.GetRequiredService<CameraLoadOverlaySettingsPlugin>());
            backgroundPlugins.Add(ServiceProvider.GetRequiredService<CameraLoadOverlayBackgroundPlugin>());
        }
    }

    /// <inheritdoc />
    public override void Close()
    {
        base.Close();
    }

    private static ServiceProvider ConfigureServiceProvider()
    {
        ServiceCollection services = new();

        services.AddLogging(ConfigureLogging);

        services.AddSingleton<CameraLoadOverlaySettingsPlugin>();
        services.AddSingleton<CameraLoadOverlayBackgroundPlugin>();
        services.AddServices();
        services.AddViewModels();

        // The built provider owns the singletons; nothing disposes it, so they live for the whole
        // process.
        return services.BuildServiceProvider();
    }

    private static void ConfigureLogging(ILoggingBuilder logging)
    {
        logging.AddMilestone();
        // Debug and trace entries are dropped for every category.
        logging.SetMinimumLevel(LogLevel.Information);
    }
}
