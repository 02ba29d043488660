using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels
{
    /// <summary>
    /// Extensions to simplify usage of a dependency injection during plugin initialization.
    /// </summary>
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers all view models used by the CameraLoadOverlay plugin.
        /// </summary>
        /// <param name="services">The service collection</param>
        /// <returns>The updated service collector</returns>
        public static IServiceCollection AddViewModels(this IServiceCollection services)
        {
            // Transient registration: each resolve creates a new instance, so every overlay keeps
            // its own visibility and position state.
            services.AddTransient<CameraLoadOverlaySettingsViewModel>();
            services.AddTransient<CameraLoadOverlayViewModel>();

            return services;
        }
    }
}
