using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;

/// <summary>
/// Keeps the list of recently opened project files, most recent first.
/// </summary>
public interface IStorageService
{
    Task<ReadOnlyCollection<string>> GetLastOpenedFilesAsync();

    Task StoreLastOpenedFilesAsync(ReadOnlyCollection<string> pathsToStore);
}
