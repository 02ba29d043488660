/*
 * Registers the importer's services and the security confirmation view model in the container that
 * PluginDefinition builds. Singletons and scoped services resolved from the root provider live as
 * long as that provider.
 */
using Ixdalin.Dralevo.ProjectAssistantImporter.Common;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;
using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.MilestonePlugin.Client.Services
{
	internal static class ServiceCollectionExtensions
	{
		public static IServiceCollection AddServices(
			this IServiceCollection services)
		{
			services.AddTransient<IProjectAssistantFileService, ProjectAssistantFileService>();
			// ImportDataModelService is registered separately for IImportDataModelService and
			// IStorageService. Within one scope, each interface gets its own instance.
			services.AddScoped<IImportDataModelService, ImportDataModelService>();
			services.AddSingleton<ISystemAccessService, MilestoneAccessLayer>();
			services.AddScoped<IStorageService, ImportDataModelService>();
			services.AddSingleton<IReaderService, DefaultReaderService>();
			// Registered as the concrete type, so every consumer shares one instance.
			services.AddSingleton<SecurityConfirmationViewModel>();

			return services;
		}
	}
}
