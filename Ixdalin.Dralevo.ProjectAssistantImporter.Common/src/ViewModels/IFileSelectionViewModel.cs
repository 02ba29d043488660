using System;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

/// <summary>
/// Picks and loads the project file.
/// </summary>
public interface IFileSelectionViewModel
{
    event EventHandler<ProjectLoadedChangedEventArgs>? ProjectLoadedChanged;

    IProgressAndStatusViewModel ProgressAndStatusViewModel { get; }
}
