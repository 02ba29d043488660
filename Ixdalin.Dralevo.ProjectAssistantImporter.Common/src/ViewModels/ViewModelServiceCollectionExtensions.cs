using Microsoft.Extensions.DependencyInjection;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

public static class ViewModelServiceCollectionExtensions
{
    /// <summary>
    /// Registers the importer screen's view models. Each request builds a new screen; its file
    /// selection, table and importer share the one IImportDataModelService of the provider.
    /// </summary>
    public static IServiceCollection AddViewModels(this IServiceCollection services)
    {
        services.AddTransient<IProgressAndStatusViewModel, ProgressAndStatusViewModel>();
        services.AddTransient<IFileSelectionViewModel, FileSelectionViewModel>();
        services.AddTransient<IImportDataTableViewModel, ImportDataTableViewModel>();
        services.AddTransient<ImporterViewModel>();
        return services;
    }
}
