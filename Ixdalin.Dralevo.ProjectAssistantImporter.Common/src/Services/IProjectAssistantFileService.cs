namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;

/// <summary>
/// Registered by the host plug-in beside the reader. Nothing calls a member of it: reading the
/// project file is IReaderService's work.
/// </summary>
public interface IProjectAssistantFileService
{
}

/// <inheritdoc cref="IProjectAssistantFileService"/>
public sealed class ProjectAssistantFileService : IProjectAssistantFileService
{
}
