/*
 * Registers the plugin client's service implementations in a dependency injection container, some
 * specific to the host platform and some shared defaults. Each is registered as scoped, so one
 * instance is shared within a scope. The same collection is returned so that calls can be chained.
 */
using Ixdalin.Dralevo.UpdateChecker.Common.Services;
using Ixdalin.Dralevo.UpdateChecker.MilestonePlugin.Client.Services;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Dralevo.UpdateChecker.MilestonePlugin.Client;

internal static class ServiceCollectionExtensions
{
    public static IServiceCollection AddServices(this IServiceCollection services)
    {
        // WeakReferenceMessenger holds its recipients through weak references, so a recipient that
        // is never unregistered does not stay alive just because the messenger does.
        return services.AddScoped<IMessenger, WeakReferenceMessenger>()
            .AddScoped<IConfigurationAccessService, MilestoneConfigurationAccessLayer>()
            .AddScoped<IDialogService, MilestoneDialogService>()
            .AddScoped<IDispatcherService, DefaultDispatcherService>()
            .AddScoped<IHttpClientService, DefaultHttpClientService>()
            .AddScoped<IInstallerHandler, MilestoneInstallerHandler>()
            .AddScoped<IProcessHandlerService, DefaultProcessHandlerService>()
            .AddScoped<IProcessService, DefaultProcessService>()
            .AddScoped<IRegistryAccessService, MilestoneRegistryAccessLayer>()
            .AddScoped<IVerificationService, DefaultVerificationService>();
    }
}
