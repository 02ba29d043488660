using System;
using System.Collections.Generic;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

/// <summary>
/// The progress bar, time left, messages and cancel button of the running load or import.
/// </summary>
public interface IProgressAndStatusViewModel
{
    /// <summary>
    /// Raised by the cancel button; the running load or import cancels itself.
    /// </summary>
    event EventHandler? CancelRequested;

    bool Busy { get; set; }

    ProgressData? ProgressData { get; set; }

    string SuccessMessage { get; set; }

    IReadOnlyList<string> ErrorMessages { get; set; }

    /// <summary>
    /// The error messages as one text; setting it replaces them (an empty text clears them).
    /// </summary>
    string ErrorMessage { get; set; }
}
