using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using Ixdalin.Dralevo.PluginUpdateRecommender;
using Ixdalin.Dralevo.UpdateChecker.Common.Messages;
using Ixdalin.Dralevo.UpdateChecker.Common.Models;
using Ixdalin.Dralevo.UpdateChecker.Common.Services;
using Ixdalin.Dralevo.UpdateChecker.Common.Translation;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.UpdateChecker.Common.ViewModels
{
    /// <summary>
    /// Handles the logic for the update checker
    /// </summary>
    public sealed partial class UpdateCheckerViewModel : ObservableObject, IRecipient<SkipVersionChanged>
    {
        private readonly ILogger<UpdateCheckerViewModel> logger;
        private readonly IDialogService dialogService;
        private readonly IInstallerHandler installerHandler;
        private readonly IMessenger messenger;
        private readonly IConfigurationAccessService configurationAccessService;

        private NameVersionPair? currentPackage;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateCheckerViewModel"/> class.
        /// </summary>
        /// <param name="logger">Service for logging.</param>
        /// <param name="dialogService">Service for common dialogs.</param>
        /// <param name="installerHandler">Service with installer handling.</param>
        /// <param name="messenger">Service for message exchange.</param>
        /// <param name="configurationAccessService">Service with access to the configuration.</param>
        /// <param name="installerDataTableViewModel">Service with the data table configurations.</param>
        /// <param name="progressAndStatusViewModel">Service that notifies the user about the progress.</param>
        public UpdateCheckerViewModel(
            ILogger<UpdateCheckerViewModel> logger,
            IDialogService dialogService,
            IInstallerHandler installerHandler,
            IMessenger messenger,
            IConfigurationAccessService configurationAccessService,
            IInstallerDataTableViewModel installerDataTableViewModel,
            IProgressAndStatusViewModel progressAndStatusViewModel)
        {
            this.logger = logger;
            this.dialogService = dialogService;
            this.installerHandler = installerHandler;
            this.messenger = messenger;
            this.configurationAccessService = configurationAccessService;
            this.InstallerDataTableViewModel = installerDataTableViewModel;
            this.ProgressAndStatusViewModel = progressAndStatusViewModel;
            // Registers every IRecipient interface this class implements, so SkipVersionChanged
            // messages reach Receive from here on; the messenger keeps the registration until it
            // is unregistered.
            messenger.RegisterAll(this);
        }

        /// <summary>
        /// Gets the view model for the installer data table.
        /// </summary>
        public IInstallerDataTableViewModel InstallerDataTableViewModel { get; }

        /// <summary>
        /// Gets the view model for the progress and status.
        /// </summary>
        public IProgressAndStatusViewModel ProgressAndStatusViewModel { get; }

        /// <summary>
        /// Gets or sets the handle of the window.
        /// </summary>
        [ObservableProperty]
        private nint? windowHandle;

        partial void OnWindowHandleChanged(nint? value)
        {
            dialogService.WindowHandle = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether all found installers should be shown or only newer ones.
        /// </summary>
        [ObservableProperty]
        private bool showOnlyNewerVersions;

        partial void OnShowOnlyNewerVersionsChanged(bool value)
        {
            logger.LogInformation("Save configuration ShowOnlyNewerVersions to {Value}", value);
            this.SaveUpdateConfiguration();
            this.LoadAvailableUpdates();
        }

        /// <summary>
        /// Gets or sets a value indicating whether new software versions should be shown at startup of Configuration Studio.
        /// </summary>
        [ObservableProperty]
        private bool showNotificationsAtStartup = true;

        partial void OnShowNotificationsAtStartupChanged(bool value)
        {
            logger.LogInformation("Save configuration ShowNotificationsAtStartup to {Value}", value);
            this.SaveUpdateConfiguration();
        }

        /// <summary>
        /// Gets or sets a value indicating whether new software version should not be shown unless it is newer as the version in the text box.
        /// </summary>
        [ObservableProperty]
        private bool remindMeAfter;

        partial void OnRemindMeAfterChanged(bool value)
        {
            // Checking the box is saved only while the version text parses, so an unparsable skip
            // version is never written; the flag itself still changes in the view. Unchecking is
            // always saved, which clears the stored skip version.
            bool isVersionValid = Version.TryParse(RemindMeAfterVersionText, out _);
            if (value && !isVersionValid)
            {
                return;
            }

            logger.LogInformation("Save configuration RemindMeAfter to {Value}", value);
            this.SaveUpdateConfiguration();
        }

        /// <summary>
        /// Gets or sets the text of the version for which new versions should not shown.
        /// </summary>
        [ObservableProperty]
        private string remindMeAfterVersionText = string.Empty;

        partial void OnRemindMeAfterVersionTextChanged(string value)
        {
            // While the check box is off, edits to the text are neither validated nor saved,
            // because saving stores an empty skip version in that state.
            if (!RemindMeAfter)
            {
                return;
            }

            // An empty text counts as valid and clears any remembered skip version; for example
            // "10.2" or "10.2.1" parse, while "10" or "abc" set the error flag and are not saved.
            bool isVersionValid = string.IsNullOrEmpty(RemindMeAfterVersionText) ||
                Version.TryParse(RemindMeAfterVersionText, out _);
            if (!isVersionValid)
            {
                HasRemindMeAfterVersionError = true;
                return;
            }

            logger.LogInformation("Save configuration RemindMeAfterVersionText to {Value}", value);
            this.SaveUpdateConfiguration();
            HasRemindMeAfterVersionError = false;
        }

        [ObservableProperty]
        private string currentVersionMessage = string.Empty;

        [ObservableProperty]
        private string errorMessage = string.Empty;

        [ObservableProperty]
        private ICollection<string> errorMessages = [];

        [ObservableProperty]
        private string currentInstallerTooltip = string.Empty;

        [ObservableProperty]
        private bool isInstallerDataTableVisible = true;

        [ObservableProperty]
        private bool hasRemindMeAfterVersionError;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSearchDomainConfigured))]
        private bool localNetworkSearchDomain = true;

        [ObservableProperty]
        [NotifyPropertyChangedFor(nameof(IsSearchDomainConfigured))]
        private bool downloadStoreDomain = true;

        [ObservableProperty]
        private ObservableCollection<string> searchDirectories = [];

        partial void OnLocalNetworkSearchDomainChanged(bool value)
        {
            logger.LogInformation("Save configuration LocalNetworkSearchDomain to {Value}", value);
            this.SaveUpdateConfiguration();
            this.LoadAvailableUpdates();
        }

        partial void OnDownloadStoreDomainChanged(bool value)
        {
            logger.LogInformation("Save configuration DownloadStoreDomain to {Value}", value);
            this.SaveUpdateConfiguration();
            this.LoadAvailableUpdates();
        }

        /// <summary>
        /// Gets a value indicating whether the search domain configuration contains information.
        /// </summary>
        public bool IsSearchDomainConfigured => LocalNetworkSearchDomain || DownloadStoreDomain;

        /// <summary>
        /// Loads the installed and available software packages.
        /// </summary>
        public void CheckSoftwareUpdate()
        {
            this.LoadUpdateConfiguration();

            this.LoadAvailableUpdates();

            // The window opens only when installers were found, startup notifications are on and
            // at least one search domain is enabled.
            if (installerHandler.InstallerInfos.Count > 0 && ShowNotificationsAtStartup && IsSearchDomainConfigured)
            {
                bool shouldShowSoftwareUpdateWindow = false;

                // With a skip version, the window opens only if some installer is newer; for
                // example installer 10.3 against skip version 10.2 compares as greater and opens
                // it.
                if (!string.IsNullOrEmpty(RemindMeAfterVersionText))
                {
                    foreach (var installerInfo in installerHandler.InstallerInfos)
                    {
                        try
                        {
                            // An installer whose version does not parse is skipped; a skip text
                            // that does not parse still ends the startup check with an exception.
                            if (Version.TryParse(installerInfo.Version, out Version installerVersion) &&
                                installerVersion.CompareTo(Version.Parse(RemindMeAfterVersionText)) > 0)
                            {
                                shouldShowSoftwareUpdateWindow = true;
                            }
                        }
                        catch (ArgumentException e)
                        {
                            throw new ArgumentException("Version type is invalid", e);
                        }
                    }
                }
                else
                {
                    shouldShowSoftwareUpdateWindow = true;
                }

                if (shouldShowSoftwareUpdateWindow)
                {
                    logger.LogInformation("Open software update window");
                    // Only the first installer in the list is passed to the window, even when a
                    // later one triggered it.
                    dialogService.ShowSoftwareUpdateWindow(new SoftwareUpdateData(installerHandler.InstallerInfos[0]));
                }
            }
        }

        /// <summary>
        /// Adds a new directory to search for installers.
        /// </summary>
        [RelayCommand]
        private void AddNewDirectory()
        {
            string selectedDirectory = dialogService.ShowFolderSelectionDialog();

            if (!string.IsNullOrEmpty(selectedDirectory) && !SearchDirectories.Contains(selectedDirectory))
            {
                SearchDirectories.Add(selectedDirectory);
                logger.LogInformation("Add new directory: {FolderPath}", selectedDirectory);
                this.SaveUpdateConfiguration();
                this.LoadAvailableUpdates();
            }
        }

        /// <summary>
        /// Removes a selected directory from the list of search directories.
        /// </summary>
        /// <param name="selectedItem">The selected item in the <see cref="UpdateCheckerWindow" />.</param>
        [RelayCommand]
        private void RemoveSelectedDirectory(object selectedItem)
        {
            if (selectedItem is string item)
            {
                // IndexOf returns -1 when the item is not in the list, and RemoveAt then throws
                // ArgumentOutOfRangeException.
                int selectedItemIndex = SearchDirectories.IndexOf(item);
                SearchDirectories.RemoveAt(selectedItemIndex);
                logger.LogInformation("Remove selected directory: {SearchDir}", item);
                this.SaveUpdateConfiguration();
                this.LoadAvailableUpdates();
            }
            else
            {
                dialogService.ShowAlert(Strings.UpdateCheckerViewModel_Title_Error, Strings.UpdateCheckerViewModel_Text_NoItemIsSelected);
            }
        }

        /// <summary>
        /// Process incoming messages on <see cref="SkipVersionChanged" />.
        /// </summary>
        /// <param name="message">Message to process.</param>
        public void Receive(SkipVersionChanged message)
        {
            // Reloading sets every bound property, which fires their change handlers, so a reload
            // can save the configuration and search for installers again.
            this.LoadUpdateConfiguration();
        }

        /// <summary>
        /// Searches for available software packages in the source directories from the configuration.
        /// </summary>
        private void LoadAvailableUpdates()
        {
            // Errors from the previous search are cleared first, so that when no domain is enabled
            // nothing stale stays on screen.
            ErrorMessage = string.Empty;
            ErrorMessages = [];

            // With both domains off, no search is made and the table is hidden.
            if (!IsSearchDomainConfigured)
            {
                IsInstallerDataTableVisible = false;
                return;
            }

            VersionFilter versionFilter = ShowOnlyNewerVersions ? VersionFilter.S4M_VERSIONS_GREATER_LIST_VERSION : VersionFilter.ALL_VERSIONS;

            // The skip version text is passed here even when the check box is off, unlike
            // SaveUpdateConfiguration, which passes an empty string in that case.
            var updateConfiguration = new UpdateConfiguration(
                SearchDirectories,
                versionFilter,
                RemindMeAfterVersionText,
                ShowNotificationsAtStartup,
                LocalNetworkSearchDomain,
                DownloadStoreDomain);

            try
            {
                InstalledData installedData = installerHandler.LoadAvailableUpdates(updateConfiguration);
                currentPackage = installedData.InstalledPackage;

                // The current version message is updated only when both name and version are
                // known; otherwise the previous message stays.
                if (installedData.InstalledPackage.Name is not null && installedData.InstalledPackage.Version is not null)
                {
                    CurrentVersionMessage = string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.UpdateCheckerViewModel_TextBlock_CurrentVersion,
                        installedData.InstalledPackage.Version.ToString());
                }

                if (installedData.Errors.Count > 0)
                {
                    // Each error becomes one formatted line; a null AdditionalInfo is shown with
                    // the "not available" text.
                    ErrorMessages = [.. installedData.Errors
                                        .Select(e => string.Format(
                                        CultureInfo.CurrentCulture,
                                        Strings.UpdateCheckerViewModel_Notification_Error,
                                        e.ErrorCode,
                                        e.AdditionalInfo ?? Strings.UpdateCheckerViewModel_Notification_NA))];
                }

                // The tooltip is reset before each search, so plugins from an earlier search never
                // carry over.
                CurrentInstallerTooltip = string.Empty;
                if (installedData.LoadedPlugins.Count > 0)
                {
                    CurrentInstallerTooltip = Strings.UpdateCheckerViewModel_ToolTip_LoadedIxdalinPlugins;
                    foreach (var plugin in installedData.LoadedPlugins)
                    {
                        // Each loaded plugin adds one line in the form key, space, value.
                        CurrentInstallerTooltip += "\n" + plugin.Key + " " + plugin.Value;
                    }
                }

                IsInstallerDataTableVisible = installerHandler.InstallerInfos.Count > 0;
            }
            catch (InternalErrorException e)
            {
                IsInstallerDataTableVisible = false;
                ErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        private void LoadUpdateConfiguration()
        {
            UpdateConfiguration updateConfiguration = configurationAccessService.LoadProperties();

            // The existing collection is cleared and refilled rather than replaced, so bindings to
            // it stay attached.
            SearchDirectories.Clear();
            foreach (string searchDirectory in updateConfiguration.SearchDirectories)
            {
                SearchDirectories.Add(searchDirectory);
            }

            // Each assignment below fires its change handler when the value differs, and several
            // of those handlers save and search again, so one reload can cause several saves and
            // searches.
            ShowOnlyNewerVersions = updateConfiguration.VersionFilter == VersionFilter.S4M_VERSIONS_GREATER_LIST_VERSION;
            RemindMeAfterVersionText = updateConfiguration.SkipVersion;
            // The check box state is not stored; it is derived from whether a skip version was
            // saved.
            RemindMeAfter = !string.IsNullOrEmpty(RemindMeAfterVersionText);
            ShowNotificationsAtStartup = updateConfiguration.ShowNotification;
            LocalNetworkSearchDomain = updateConfiguration.LocalNetworkSearchDomain;
            DownloadStoreDomain = updateConfiguration.DownloadStoreDomain;
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        private void SaveUpdateConfiguration()
        {
            VersionFilter versionFilter = ShowOnlyNewerVersions ? VersionFilter.S4M_VERSIONS_GREATER_LIST_VERSION : VersionFilter.ALL_VERSIONS;

            UpdateConfiguration updateConfiguration = new (
                SearchDirectories,
                versionFilter,
                RemindMeAfter ? RemindMeAfterVersionText : string.Empty,
                ShowNotificationsAtStartup,
                LocalNetworkSearchDomain,
                DownloadStoreDomain);

            configurationAccessService.SaveProperties(updateConfiguration);
        }
    }
}
