/*
 * Asks the update recommender for installers of the Milestone product and turns the answer into
 * three results. These are a display list of InstallerInfo, a registry flag saying whether a newer
 * version exists, and an InstalledData holding the installed version, the errors and the versions
 * of loaded plugins from one manufacturer. Versions are cut to major.minor.build before they are
 * compared or shown. LoadAvailableUpdates blocks on the asynchronous search, rebuilds the shared
 * list, writes the registry and then raises AvailableUpdatesChanged, so subscribers read the new
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Ixdalin.Dralevo.PluginUpdateRecommender;
using Ixdalin.Dralevo.UpdateChecker.Common.Models;
using Ixdalin.Dralevo.UpdateChecker.Common.Services;
using Ixdalin.Dralevo.UpdateChecker.Common.Extensions;
using VideoOS.Platform;

namespace Ixdalin.Dralevo.UpdateChecker.MilestonePlugin.Client.Services;

internal sealed class MilestoneInstallerHandler : IInstallerHandler
{
    private readonly IRegistryAccessService registryAccessServiceField;
    private readonly IUpdateRecommender updateRecommenderField;
    private readonly List<InstallerInfo> installerInfos;
    /// <summary>
    /// Only plugin definitions whose Manufacturer equals this exact string are reported as loaded
    /// plugins.
    /// </summary>
    private readonly string manufacturerName;

    public MilestoneInstallerHandler(
        IRegistryAccessService registryAccessService,
        IUpdateRecommender updateRecommender)
    {
        registryAccessServiceField = registryAccessService;
        updateRecommenderField = updateRecommender;
        manufacturerName = "Ixdalin Security Systems B.V.";
        installerInfos = new List<InstallerInfo>();
    }

    /// <summary>
    /// AsReadOnly wraps the live list instead of copying it, so readers see every later rebuild but
    /// cannot modify the list.
    /// </summary>
    public IReadOnlyList<InstallerInfo> InstallerInfos => installerInfos.AsReadOnly();

    public event EventHandler? AvailableUpdatesChanged;

    public InstalledData LoadAvailableUpdates(UpdateConfiguration updateConfiguration)
    {
        using var cts = new CancellationTokenSource();
        var token = cts.Token;

        // Set the search domain of the available updates
        var searchDomain = SearchDomain.All;

        try
        {
            // Only one flag set alone narrows the search. Local on and Download off gives Local,
            // the reverse gives Remote, and both on or both off keep All.
            if (updateConfiguration.LocalNetworkSearchDomain && !updateConfiguration.DownloadStoreDomain)
            {
                searchDomain = SearchDomain.Local;
            }
            else if (!updateConfiguration.LocalNetworkSearchDomain && updateConfiguration.DownloadStoreDomain)
            {
                searchDomain = SearchDomain.Remote;
            }

            // GetAwaiter().GetResult() blocks the calling thread until the search finishes and
            // rethrows its exception without an AggregateException wrapper.
            var (installedNameVersionPair, availableInstallers, errors) = updateRecommenderField.GetAvailableUpdatesAsync(
                VmsManufacturer.Milestone,
                searchDomain,
                updateConfiguration.VersionFilter,
                updateConfiguration.SearchDirectories,
                token).GetAwaiter().GetResult();

            // Remove build version
            if (installedNameVersionPair.Version is not null)
            {
                installedNameVersionPair = installedNameVersionPair with { Version = new Version(installedNameVersionPair.Version.Major, installedNameVersionPair.Version.Minor, installedNameVersionPair.Version.Build) };
            }

            // ToList copies the errors into a new list that InstalledData keeps.
            var errorList = errors.ToList();

            // Get dictionary of currently installed plugins
            var loadedPlugins = GetLoadedPlugins();

            // The list and the registry are updated before the event is raised, so handlers read
            // InstallerInfos and the flag already refreshed.
            UpdateInstallerInfos(availableInstallers);
            UpdateRegistry(installedNameVersionPair, availableInstallers);
            AvailableUpdatesChanged?.Invoke(this, new EventArgs());

            return new InstalledData(installedNameVersionPair, errorList, loadedPlugins);
        }
        catch (InternalErrorException)
        {
            throw;
        }
    }

    private void UpdateInstallerInfos(IReadOnlyCollection<InstallerPackage> availableInstallers)
    {
        // Clearing first means the list holds only the latest result. An empty input leaves it
        // empty.
        installerInfos.Clear();
        foreach (var installerPackage in availableInstallers)
        {
            // Remove build version
            var packageVersion = new Version(installerPackage.Version.Major, installerPackage.Version.Minor, installerPackage.Version.Build);

            var hasReleaseNote = false;
            Uri? releaseNoteUri = null;
            var packageUri = installerPackage.PackageUri;
            // A release note counts only when the URI exists and its text is not empty.
            if (installerPackage.ReleaseNotesUri != null && !string.IsNullOrEmpty(installerPackage.ReleaseNotesUri.ToString()))
            {
                hasReleaseNote = true;
                releaseNoteUri = installerPackage.ReleaseNotesUri;
            }

            // When the origin includes the Local flag, the package URI is rebuilt from its
            // LocalPath.
            if (installerPackage.Origin.HasFlag(SearchDomain.Local))
            {
                packageUri = new Uri(installerPackage.PackageUri.LocalPath);
            }

            installerInfos.Add(new InstallerInfo(
                installerPackage.FriendlyName,
                packageVersion.ToString(),
                hasReleaseNote,
                releaseNoteUri,
                installerPackage.Origin,
                installerPackage.Origin.ToDisplayName(),
                packageUri,
                installerPackage.DeviceSpecificInfoUri,
                installerPackage.Checksum));
        }
    }

    private Dictionary<string, string> GetLoadedPlugins()
    {
        var loadedPlugins = new Dictionary<string, string>();
        // With no platform environment instance, an empty dictionary is returned.
        if (EnvironmentManager.Instance is not null)
        {
            var allPluginDefinitions = EnvironmentManager.Instance.AllPluginDefinitions;
            foreach (var pluginDefinition in allPluginDefinitions)
            {
                if (pluginDefinition.Manufacturer == manufacturerName)
                {
                    // Keeps the leading three numeric parts, so "1.2.3.4567" gives "1.2.3". A
                    // string without a match, such as "1.2", is kept whole.
                    var match = Regex.Match(pluginDefinition.VersionString, @"^\d+\.\d+\.\d+");
                    // Dictionary.Add throws an ArgumentException if two matching plugins share a
                    // name.
                    loadedPlugins.Add(pluginDefinition.Name, match.Success ? match.Value : pluginDefinition.VersionString);
                }
            }
        }

        return loadedPlugins;
    }

    /// <summary>
    /// Writes true when at least one package is strictly newer than the installed version, both
    /// without their build version. An empty list, or only equal or older versions, writes false.
    /// </summary>
    private void UpdateRegistry(NameVersionPair installedPackage, IReadOnlyCollection<InstallerPackage> availableInstallers)
    {
        var noUpdateAvailable = true;
        foreach (var installerPackage in availableInstallers)
        {
            if (installedPackage.Version < new Version(installerPackage.Version.Major, installerPackage.Version.Minor, installerPackage.Version.Build))
            {
                noUpdateAvailable = false;
            }
        }

        registryAccessServiceField.SetUpdateAvailableToRegistry(!noUpdateAvailable);
    }
}
