/*
 * Registers the firmware web-page admin tabs and the services they depend on with dependency
 * injection.
 */
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting;

using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Web.WebView2.Wpf;
using VideoOS.Platform.Admin;

public static class ServiceCollectionExtensions
{
    /// <summary>
    /// The tab plugins, view model, WebView2 and factory are scoped, so each scope that
    /// BasePlugin.GenerateUserControl creates gets its own WebViewHostViewModel and WebView2; the
    /// firmware config service is a singleton shared by all scopes.
    /// </summary>
    public static IServiceCollection AddCameraWebPageHosting(this IServiceCollection services)
    {
        services.AddScoped<TabPlugin, HardwarePlugin>();
        services.AddScoped<TabPlugin, CameraPlugin>();
        services.AddScoped<TabPlugin, AudioInPlugin>();
        services.AddSingleton<IFirmwareWebpageHostConfigService, DefaultFirmwareWebpageConfigService>();

        services.AddScoped<WebViewHostViewModel>();
        services.AddScoped<IWebView2, WebView2>();
        services.AddScoped<AdminTabUserControlFactory>();

        return services;
    }
}
