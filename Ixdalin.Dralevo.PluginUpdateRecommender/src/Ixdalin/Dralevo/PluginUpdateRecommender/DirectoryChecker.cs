/*
 * Scans folders for .msi installers belonging to one manufacturer and appends each match, together
 * with its release notes, to a list supplied by the caller. AddAvailablePackages walks the
 * top-level .msi files of each folder. It calls GetInstallerMetaData to read ProductVersion,
 * UpgradeCode and ProductName from the installer's Property table. A file is kept only when all
 * three values were read, the upgrade code equals the UpgradeCodes.Mapping entry for the
 * manufacturer, and a release notes file sits beside it. Missing folders and missing release notes
 * are logged and reported to the error collector; other rejected files are only logged.
 * Cancellation is checked before each folder, and before and after each metadata read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
namespace Ixdalin.Dralevo.PluginUpdateRecommender
{
    using Microsoft.Deployment.WindowsInstaller;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Provides the ability to set up folder paths that will be searched for plugin suite installers.
    /// </summary>
    internal sealed class DirectoryChecker : IDirectoryChecker
    {
        private ILogger<DirectoryChecker> _logger;
        private IErrorMessageCollector _errorMessageCollector;

        private const string MsiFileSearchPattern = "*.msi";
        /// <summary>
        /// Appended to the installer's file name without extension, so 'Suite.msi' looks for
        /// 'Suite*ReleaseNotes.*' in the same folder.
        /// </summary>
        private const string ReleaseNotesSearchPattern = "*ReleaseNotes.*";

        public DirectoryChecker(ILogger<DirectoryChecker> logger, IErrorMessageCollector errorMessageCollector)
        {
            _logger = logger;
            _errorMessageCollector = errorMessageCollector;
        }

        /// <summary>
        /// Adds to installerPackages in place and returns nothing. An empty folderPaths leaves the
        /// list unchanged, and packages added before a cancellation exception stay in the list.
        /// </summary>
        public void AddAvailablePackages(List<InstallerPackage> installerPackages, VmsManufacturer manufacturer, IEnumerable<string> folderPaths, CancellationToken cancellationToken)
        {
            foreach (var folderPath in folderPaths)
            {
                cancellationToken.ThrowIfCancellationRequested();

                if (!Directory.Exists(folderPath))
                {
                    _logger?.LogWarning("Path '{Path}' is not available but has been passed to look for installer packages.", folderPath);
                    _errorMessageCollector.AddError(new Error(ErrorCode.FolderIsNotAccessible, folderPath));
                    continue;
                }

                foreach (string msiPath in Directory.GetFiles(folderPath, MsiFileSearchPattern, SearchOption.TopDirectoryOnly))
                {
                    cancellationToken.ThrowIfCancellationRequested();

                    (Version? version, Guid upgradeCode, string? productName) = GetInstallerMetaData(msiPath);
                    cancellationToken.ThrowIfCancellationRequested();

                    // GetInstallerMetaData returns default when reading fails, which shows up here
                    // as a null version or name or as Guid.Empty, so such files are skipped.
                    if ((version == null) || (upgradeCode == Guid.Empty) || (productName == null))
                    {
                        _logger?.LogInformation("The installer '{FilePath}' doesn't seem to be a Ixdalin Plugin Suite installer.", msiPath);
                        continue;
                    }

                    if (upgradeCode != UpgradeCodes.Mapping[manufacturer])
                    {
                        _logger?.LogInformation("The installer '{FilePath}' has set a mismatching upgrade code '{UpgradeCode}'.", msiPath, upgradeCode);
                        continue;
                    }

                    string releaseNotesPattern = Path.GetFileNameWithoutExtension(msiPath) + ReleaseNotesSearchPattern;
                    string[] releaseNotesFiles = Directory.GetFiles(folderPath, releaseNotesPattern, SearchOption.TopDirectoryOnly);

                    // When several files match, only the first one GetFiles returns is used; with
                    // none, the installer is reported and skipped.
                    if (releaseNotesFiles.Length == 0)
                    {
                        _logger?.LogError("The installer '{FilePath}' has no accompanying release notes file.", msiPath);
                        _errorMessageCollector.AddError(new Error(ErrorCode.MissingReleaseNotes, msiPath));
                        continue;
                    }

                    InstallerPackage package = new InstallerPackage(Path.GetFileName(msiPath), productName, version, new Uri(msiPath),
                        new Uri(releaseNotesFiles[0]), null, null, SearchDomain.LocalOrUncPath);
                    installerPackages.Add(package);
                }
            }
        }

        public InstallerMetaData GetInstallerMetaData(string pathToMsiFile)
        {
            // Each {0} is filled with the property name passed as the argument to ExecuteScalar.
            var productVersionSql = "SELECT `Value` FROM `Property` WHERE `Property` = '{0}'";
            var upgradeCodeSql = "SELECT `Value` FROM `Property` WHERE `Property` = '{0}'";
            var productNameSql = "SELECT `Value` FROM `Property` WHERE `Property` = '{0}'";

            try
            {
                using (var db = new Database(pathToMsiFile))
                {
                    var productVersionRaw = db.ExecuteScalar(productVersionSql, "ProductVersion") as string;
                    var upgradeCodeRaw = db.ExecuteScalar(upgradeCodeSql, "UpgradeCode") as string;
                    var productName = db.ExecuteScalar(productNameSql, "ProductName") as string;

                    // remove the tailing version number from the product name (some MSIs have the version appended and some don't)
                    productName = Regex.Replace(productName, @"(.*?)(?:\s*\d{1,4}\.\d{1,4}\.\d{1,4}(?:\.\d{1,4})?)?$", "$1");

                    // Example: ProductName 'Plugin Suite 4.2.0' becomes 'Plugin Suite', and
                    // 'Plugin Suite' stays unchanged. Malformed version or GUID text throws
                    // FormatException, ArgumentException or OverflowException, which the filter
                    // below catches.
                    return new InstallerMetaData(Version.Parse(productVersionRaw), Guid.Parse(upgradeCodeRaw), productName);
                }
            }
            catch (Exception ex) when (IsRelevantException(ex))
            {
                _logger?.LogError("The product version, upgrade code or product name could not be read from installer '{FilePath}'.", pathToMsiFile);
                return default(InstallerMetaData);
            }
        }

        /// <summary>
        /// Only these exception types turn into a default result; any other exception from reading
        /// the installer propagates to the caller.
        /// </summary>
        private static bool IsRelevantException(Exception e) => e is InstallerException or ArgumentException
            or FormatException or OverflowException;
    }
}
