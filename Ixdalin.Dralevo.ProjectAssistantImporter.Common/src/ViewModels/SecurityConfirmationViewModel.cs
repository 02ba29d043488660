using CommunityToolkit.Mvvm.ComponentModel;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

/// <summary>
/// The notice shown before loading a project without a valid digital signature; its texts are the
/// SecurityConfirmation_ strings. Nothing asks it for a member.
/// </summary>
public sealed class SecurityConfirmationViewModel : ObservableObject
{
}
