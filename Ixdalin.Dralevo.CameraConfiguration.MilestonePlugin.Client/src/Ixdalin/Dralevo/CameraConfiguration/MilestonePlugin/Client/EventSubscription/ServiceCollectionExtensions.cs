using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.EventSubscription.AdminTabs;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Platform.Admin;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.EventSubscription;

/// <summary>
/// Extension methods for <see cref="IServiceCollection"/> handling EventSubscription services.
/// </summary>
public static class ServiceCollectionExtensions
{
    /// <summary>
    /// Registers required services for the EventSubscription in Milestone.
    /// </summary>
    /// <param name="services">the service collection.</param>
    /// <returns>an IServiceCollection that can be used to further configure services for our plugin.</returns>
    public static IServiceCollection AddEventSubscription(this IServiceCollection services)
    {
        // PluginDefinition adds every registered TabPlugin as an admin tab, so each registration
        // here adds a tab.
        services.AddScoped<TabPlugin, CameraPlugin>();
        // Transient, so every resolve creates a new view model with no shared state.
        services.AddTransient<EventSubscriptionViewModel>();

        return services;
    }
}
