using System;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

/// <summary>
/// The grid of the loaded items.
/// </summary>
public interface IImportDataTableViewModel
{
    event EventHandler ImportItemChanged;

    /// <summary>
    /// Rebuilds the rows and counts from the loaded items.
    /// </summary>
    void OnItemsLoaded();
}
