/*
 * Holds the status panel's bindable state and turns its cancel button into the CancelRequested
 * event, leaving the cancelling to whoever listens.
 */
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

/// <inheritdoc cref="IProgressAndStatusViewModel"/>
public sealed partial class ProgressAndStatusViewModel : ObservableObject, IProgressAndStatusViewModel
{
    [ObservableProperty]
    private bool busy;

    [ObservableProperty]
    private ProgressData? progressData;

    [ObservableProperty]
    private string successMessage = string.Empty;

    /// <summary>
    /// Each new list also notifies ErrorMessage, so a text bound to the joined form refreshes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ErrorMessage))]
    private IReadOnlyList<string> errorMessages = [];

    public event EventHandler? CancelRequested;

    public string ErrorMessage
    {
        get => string.Join(Environment.NewLine, this.ErrorMessages);
        // Setting "x" gives ["x"]; reading ["a", "b"] gives "a" and "b" on separate lines.
        set => this.ErrorMessages = string.IsNullOrEmpty(value) ? [] : [value];
    }

    [RelayCommand]
    private void Cancel() => this.CancelRequested?.Invoke(this, EventArgs.Empty);
}
