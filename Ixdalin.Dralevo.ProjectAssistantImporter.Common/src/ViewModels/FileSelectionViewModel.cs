/*
 * Drives choosing and loading a project export file. The user picks a path, and the load command
 * then calls LoadItemsFromFileAndVmsAsync on the import data model service. It can optionally
 * validate the items while counting down the reported ETA, and it records the path in the recently
 * opened list through the storage service. Busy state, progress and error messages go to the
 * shared progress and status view model, whose cancel request trips the token source that exists
 * only while a load runs. Changes of ProjectLoaded are passed on to listeners through
 * ProjectLoadedChanged.
 */
namespace Ixdalin.Dralevo.ProjectAssistantImporter.Common.ViewModels;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;
using Services;
using Translation;

/// <summary>
/// FileSelectionViewModel.
///
/// Depends on <see cref="IStorageService" />.
/// </summary>
public sealed partial class FileSelectionViewModel : ObservableRecipient, IFileSelectionViewModel, IDisposable
{
    /// <summary>
    /// The placeholder doubles as the "nothing chosen" marker: CanLoadData compares against it, so
    /// the load command stays disabled until a real path replaces it.
    /// </summary>
    private const string ProjectPathPlaceholder = "*.bpassist";
    private readonly ILogger<FileSelectionViewModel> logger;
    private readonly IImportDataModelService importDataModelService;
    private readonly IStorageService storageService;
    /// <summary>
    /// Non-null only from the start of LoadDataAsync until its finally block, so CancelLoadData and
    /// Dispose, which use null-conditional calls, do nothing when no load is running.
    /// </summary>
    private CancellationTokenSource? cancelTokenSrc;
    [ObservableProperty]
    private ReadOnlyCollection<string>? lastOpenedFiles;
    [ObservableProperty]
    private bool projectLoaded;

    /// <summary>
    /// Initializes a new instance of the <see cref="FileSelectionViewModel"/> class.
    /// </summary>
    /// <param name="logger">Logger.</param>
    /// <param name="importDataModelService">Import data model provider.</param>
    /// <param name="storageService">File storage service.</param>
    /// <param name="progressAndStatusViewModel">Progress and status view model.</param>
    public FileSelectionViewModel(
        ILogger<FileSelectionViewModel> logger,
        IImportDataModelService importDataModelService,
        IStorageService storageService,
        IProgressAndStatusViewModel progressAndStatusViewModel)
    {
        this.logger = logger;
        this.importDataModelService = importDataModelService;
        this.storageService = storageService;
        this.ProgressAndStatusViewModel = progressAndStatusViewModel;
        // A cancel request from the progress panel reaches the same token source as the
        // CancelLoadData command.
        this.ProgressAndStatusViewModel.CancelRequested += (_, _) => this.CancelLoadData();
        // Blocks the constructor until the stored list has been read.
        this.lastOpenedFiles = this.storageService.GetLastOpenedFilesAsync().Result;
        this.SecurityConfirmationViewModel = new SecurityConfirmationViewModel();
    }

    public event EventHandler<ProjectLoadedChangedEventArgs>? ProjectLoadedChanged;

    public Dictionary<System.Net.NetworkInformation.PhysicalAddress, ImportItem> CamerasToImport => this.importDataModelService.ImportItems;

    public IProgressAndStatusViewModel ProgressAndStatusViewModel { get; }

    public SecurityConfirmationViewModel SecurityConfirmationViewModel { get; }

    /// <summary>
    /// Setting ProjectPath re-evaluates the load command's CanExecute and, through
    /// OnProjectPathChanged, resets ProjectLoaded.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(LoadDataCommand))]
    private string projectPath = ProjectPathPlaceholder;

    [ObservableProperty]
    private string projectPassword = string.Empty;

    [ObservableProperty]
    private bool validateDataOnLoad = true;

    public bool CanLoadData =>
        this.ProjectPath != ProjectPathPlaceholder;

    [RelayCommand]
    private void ShowFileSelectDialog()
    {
        this.logger.LogInformation(nameof(this.ShowFileSelectDialog));
        this.logger.LogError(nameof(this.ShowFileSelectDialog));
        var dlg = new OpenFileDialog
        {
            Filter = "Project Assistant export file (*.bpassist)|*.bpassist",
        };
        // ShowDialog returns bool?, so only an explicit true changes the path; cancelling or
        // closing the dialog leaves the previous path.
        if (dlg.ShowDialog() == true)
        {
            this.ProjectPath = dlg.FileName;
        }
    }

    [RelayCommand(CanExecute = nameof(CanLoadData))]
    private async Task LoadDataAsync()
    {
        this.ProgressAndStatusViewModel.SuccessMessage = string.Empty;
        this.ProgressAndStatusViewModel.ErrorMessages = [];
        this.ProgressAndStatusViewModel.Busy = true;
        // The plain password text is turned into a SecureString before it is passed to the
        // service.
        SecureString pw = new NetworkCredential(string.Empty, this.ProjectPassword).SecurePassword;
        var progressData = new Models.ProgressData(0, 1, Strings.FileSelectionViewModel_Label_LoadDevices, default);
        // A Progress created here captures the current synchronization context, so its
        // ProgressChanged handler runs there rather than on the thread that reports.
        var prog = new Progress<Models.ProgressData>();
        // The timer below ticks on a pool thread: both change ProgressData under this lock, so a
        // tick cannot put back the data that a report has just replaced.
        var progressLock = new object();
        prog.ProgressChanged += (o, e) =>
            {
                lock (progressLock)
                {
                    this.ProgressAndStatusViewModel.ProgressData = e;
                }
            };
        ((IProgress<Models.ProgressData>)prog).Report(progressData);
        // Ticks once per second, but only between Start and Stop around validation. Each tick
        // subtracts one second from a positive Eta, so an Eta of 3 s shows 2, 1 and 0 on later
        // ticks and then stops changing.
        using var countDownTimer = new System.Timers.Timer(1000);
        countDownTimer.Elapsed += (sender, e) =>
            {
                lock (progressLock)
                {
                    if (this.ProgressAndStatusViewModel.ProgressData != null)
                    {
                        if (this.ProgressAndStatusViewModel.ProgressData.Eta.TotalSeconds > 0)
                        {
                            this.ProgressAndStatusViewModel.ProgressData = this.ProgressAndStatusViewModel.ProgressData with { Eta = this.ProgressAndStatusViewModel.ProgressData.Eta - TimeSpan.FromSeconds(1) };
                        }
                    }
                }
            };
        countDownTimer.AutoReset = true;
        // A new token source is made for each load, and the cancel paths reach it only through
        // this field.
        this.cancelTokenSrc = new CancellationTokenSource();
        var ct = this.cancelTokenSrc.Token;
        this.ProjectLoaded = false;
        // Earlier items are dropped before loading, so a failed or cancelled load leaves no stale
        // cameras.
        this.CamerasToImport.Clear();
        try
        {
            // ConfigureAwait(true) resumes on the captured context, so the view-model properties
            // below are set on the thread that started the command.
            await this.importDataModelService.LoadItemsFromFileAndVmsAsync(this.ProjectPath, pw, ct).ConfigureAwait(true);
            if (this.ValidateDataOnLoad)
            {
                countDownTimer.Start();
                await this.importDataModelService.ValidateImportItemsAsync(prog, ct).ConfigureAwait(true);
                countDownTimer.Stop();
            }

            this.ProgressAndStatusViewModel.Busy = false;
            // Reached only when loading and any validation finished without an exception.
            this.ProjectLoaded = true;
            var lastOpenedFiles = this.LastOpenedFiles.ToList();
            // Put first, even if already present: the storage keeps the first ten distinct paths,
            // so the list runs from the most recent. It is then read back and shown.
            lastOpenedFiles.Insert(0, this.ProjectPath);
            await this.storageService.StoreLastOpenedFilesAsync(lastOpenedFiles.AsReadOnly()).ConfigureAwait(true);
            this.LastOpenedFiles = await this.storageService.GetLastOpenedFilesAsync().ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
            // Cancellation from either service call ends here, and ProjectLoaded stays false.
            this.ProgressAndStatusViewModel.ErrorMessages = new List<string>(1) { Strings.FileSelectionViewModel_Label_ErrorCancelLoad };
        }
        catch (AggregateException e)
        {
            foreach (var inner in e.InnerExceptions)
            {
                if (inner is OperationCanceledException)
                {
                    this.ProgressAndStatusViewModel.ErrorMessages = new List<string>(1) { Strings.FileSelectionViewModel_Label_ErrorCancelLoad };
                }
                else
                {
                    this.ProgressAndStatusViewModel.ErrorMessages = new List<string>(1) { inner.Message };
                }
            }
        }
        catch (Exceptions.ReadException re)
        {
            this.ProgressAndStatusViewModel.ErrorMessages = new List<string>(1) { re.Message };
        }
        finally
        {
            // Runs on success, on handled errors and on any other exception that escapes. Busy is
            // cleared, and the token source is disposed and nulled so that later cancel requests
            // find nothing to cancel.
            this.ProgressAndStatusViewModel.Busy = false;
            this.cancelTokenSrc.Dispose();
            this.cancelTokenSrc = null;
        }
    }

    [RelayCommand]
    private void CancelLoadData()
    {
        this.cancelTokenSrc?.Cancel();
    }

    public void Dispose()
    {
        this.cancelTokenSrc?.Dispose();
    }

    partial void OnProjectLoadedChanged(bool value)
    {
        // The generated setter calls this only when the value actually changes, so listeners see
        // real transitions only.
        this.ProjectLoadedChanged?.Invoke(this, new ProjectLoadedChangedEventArgs(value));
    }

    partial void OnProjectPathChanged(string value)
    {
        // A new path invalidates any earlier load: ProjectLoaded drops to false, which in turn
        // raises ProjectLoadedChanged.
        this.ProgressAndStatusViewModel.ErrorMessage = string.Empty;
        this.ProjectLoaded = false;
    }
}

/// <summary>
/// Carries the new ProjectLoaded value to ProjectLoadedChanged listeners.
/// </summary>
public class ProjectLoadedChangedEventArgs : EventArgs
{
    public ProjectLoadedChangedEventArgs(bool projectLoaded)
    {
        this.ProjectLoaded = projectLoaded;
    }

    public bool ProjectLoaded { get; }
}
