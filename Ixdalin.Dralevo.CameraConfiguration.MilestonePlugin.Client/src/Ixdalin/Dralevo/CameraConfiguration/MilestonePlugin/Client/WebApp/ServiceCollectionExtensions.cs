/*
 * Registers the Milestone adapters with dependency injection: one shared camera host service, host
 * type and process launcher per container, and a new WebAppUserControl per scope.
 */
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Services;
using Ixdalin.Dralevo.CameraConfiguration.WebHostHosting.Ipc;
using Ixdalin.Dralevo.WebApp.Host.Interfaces;
using Ixdalin.Dralevo.WebApp.Host.Models;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.WebApp;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddWebApp(this IServiceCollection services)
    {
        services.AddSingleton<ICameraHostService, MilestoneCameraHostService>();
        // The host type is registered as the fixed value "milestone".
        services.AddSingleton<HostType>(HostType.FromString("milestone"));
        services.AddSingleton<WebHostProcessLauncher>();
        services.AddScoped<WebAppUserControl>();
        return services;
    }
}
