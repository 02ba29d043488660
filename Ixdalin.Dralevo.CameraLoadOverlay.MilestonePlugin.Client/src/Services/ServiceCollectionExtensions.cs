/*
 * Registers the client services. The settings storage is one shared instance, while each
 * resolution of the data provider or the scheduler creates a new one.
 */
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client.Services;

internal static class ServiceCollectionExtensions
{
    public static IServiceCollection AddServices(this IServiceCollection services)
    {
        services.AddTransient<IDataProvider<CameraLoadData>, MilestoneDataProviderCameraLoad>();
        services.AddSingleton<ISettingsStorage, MilestoneSettingsStorage>();
        services.AddTransient<IScheduler, DefaultScheduler>();

        return services;
    }
}
