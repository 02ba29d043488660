/*
 * Drives the importer screen from the file selection's and progress panel's events. A
 * ProjectLoadedChanged event sets ProjectLoaded, which enables the import command and rebuilds the
 * table, and StartImportAsync runs the service's import while reporting progress, messages and
 * cancellation to the shared status panel. The cancel button and the CancelImport command both
 * reach the one CancellationTokenSource that exists only while an import runs.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Models;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Services;
using Ixdalin.Dralevo.ProjectAssistantImporter.Common.Translation;

namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

/// <summary>
/// The importer screen: the file selection loads the project, the table shows it, and the import
/// runs the items' actions on the system.
/// </summary>
public sealed partial class ImporterViewModel : ObservableRecipient, IDisposable
{
    private readonly IImportDataModelService importDataModelService;
    /// <summary>
    /// Not null only while StartImportAsync runs; CancelImport does nothing while it is null.
    /// </summary>
    private CancellationTokenSource? cancelTokenSrc;

    /// <summary>
    /// A change re-evaluates StartImportCommand's CanExecute, so the import button follows the
    /// loaded state.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(StartImportCommand))]
    private bool projectLoaded;

    public ImporterViewModel(
        IImportDataModelService importDataModelService,
        IFileSelectionViewModel fileSelectionViewModel,
        IImportDataTableViewModel importDataTableViewModel)
    {
        this.importDataModelService = importDataModelService;
        this.FileSelectionViewModel = fileSelectionViewModel;
        this.ImportDataTableViewModel = importDataTableViewModel;
        this.FileSelectionViewModel.ProjectLoadedChanged += this.OnProjectLoadedChanged;
        this.ProgressAndStatusViewModel.CancelRequested += this.OnCancelRequested;
    }

    /// <summary>
    /// Raised after each import, also a cancelled or failed one, so the host refreshes its configuration.
    /// </summary>
    public event EventHandler? ImportingDone;

    public IFileSelectionViewModel FileSelectionViewModel { get; }

    public IImportDataTableViewModel ImportDataTableViewModel { get; }

    /// <summary>
    /// Shared with the file selection, so load and import report to one panel.
    /// </summary>
    public IProgressAndStatusViewModel ProgressAndStatusViewModel => this.FileSelectionViewModel.ProgressAndStatusViewModel;

    public void Dispose()
    {
        this.FileSelectionViewModel.ProjectLoadedChanged -= this.OnProjectLoadedChanged;
        this.ProgressAndStatusViewModel.CancelRequested -= this.OnCancelRequested;
        (this.FileSelectionViewModel as IDisposable)?.Dispose();
        this.cancelTokenSrc?.Dispose();
    }

    private void OnProjectLoadedChanged(object? sender, ProjectLoadedChangedEventArgs e)
    {
        // A false event only disables the import; the table is rebuilt just when a project has
        // arrived.
        this.ProjectLoaded = e.ProjectLoaded;
        if (e.ProjectLoaded)
        {
            this.ImportDataTableViewModel.OnItemsLoaded();
        }
    }

    private void OnCancelRequested(object? sender, EventArgs e) => this.CancelImport();

    [RelayCommand(CanExecute = nameof(ProjectLoaded))]
    private async Task StartImportAsync()
    {
        var status = this.ProgressAndStatusViewModel;
        status.SuccessMessage = string.Empty;
        // Cleared before the run so the messages of an earlier load or import do not stay beside
        // the new progress.
        status.ErrorMessages = [];
        status.Busy = true;
        this.cancelTokenSrc = new CancellationTokenSource();
        try
        {
            // The Progress is created here on the caller's context, so its reports and the code
            // after ConfigureAwait(true) set the status properties on that context. Two errors,
            // for example, show two messages and no success text.
            var errors = await this.importDataModelService
                .ImportItemsAsync(new Progress<ProgressData>(p => status.ProgressData = p), this.cancelTokenSrc.Token)
                .ConfigureAwait(true);
            status.ErrorMessages = errors.Select(e => e.Message).ToList();
            if (errors.Count == 0)
            {
                status.SuccessMessage = Strings.ImporterViewModel_Label_SuccessfullyImport;
            }
        }
        catch (OperationCanceledException)
        {
            // A cancel replaces the error list with the one cancel message; other exceptions pass
            // on after the finally block.
            status.ErrorMessages = [Strings.ImporterViewModel_Label_ErrorCancelImport];
        }
        finally
        {
            status.Busy = false;
            // Disposed and nulled before the events, so a cancel request that comes later finds no
            // token source.
            this.cancelTokenSrc.Dispose();
            this.cancelTokenSrc = null;
            // The rows and counts show the items' new states.
            this.ImportDataTableViewModel.OnItemsLoaded();
            this.ImportingDone?.Invoke(this, EventArgs.Empty);
        }
    }

    [RelayCommand]
    private void CancelImport() => this.cancelTokenSrc?.Cancel();
}
