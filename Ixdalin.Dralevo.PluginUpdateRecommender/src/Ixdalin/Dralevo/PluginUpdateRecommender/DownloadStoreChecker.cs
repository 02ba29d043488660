/*
 * Fetches the installer list for one VMS manufacturer from the download store as JSON, strips a
 * JSONP wrapper, deserializes it and appends the surviving packages to the caller's list. An
 * unreachable store is reported through the error collector and the method returns without adding
 * anything, while malformed JSON or incomplete entries throw InternalErrorException. Entries are
 * filtered in a fixed order by checksum, release notes, upgrade code and friendly name. The rest
 * are then validated, deduplicated and stamped with the download store as their origin.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace Ixdalin.Dralevo.PluginUpdateRecommender;

internal sealed class DownloadStoreChecker : IDownloadStoreChecker
{
    internal static readonly Uri DownloadStoreUrl =
        new("https://downloadstore.vendor.example/index.php");

    /// <summary>
    /// The keys are the only manufacturers this checker supports; any other manufacturer makes the
    /// indexer in AddAvailablePackages throw KeyNotFoundException before any request is sent.
    /// </summary>
    private static readonly Dictionary<VmsManufacturer, string> TypeMapping = new()
    {
        { VmsManufacturer.Genetec, "IPPG" },
        { VmsManufacturer.Geutebrueck, "IPPGB" },
        { VmsManufacturer.Milestone, "IPPM" }
    };

    /// <summary>
    /// These options are static, so the converter instances are created once and reused for every
    /// deserialization.
    /// </summary>
    private static readonly JsonSerializerOptions JsonSerializerOptions = new()
    {
        Converters = { new VersionConverter(), new UriConverter(), new ChecksumConverter() }
    };

    private readonly ILogger<DownloadStoreChecker> m_logger;
    private readonly IErrorMessageCollector m_errorCollector;
    private readonly IHttpClient m_httpClient;

    public DownloadStoreChecker(ILogger<DownloadStoreChecker> logger,
                                IErrorMessageCollector errorMessageCollector,
                                IHttpClient httpClient)
    {
        m_logger = logger;
        m_errorCollector = errorMessageCollector;
        m_httpClient = httpClient;
    }

    /// <summary>
    /// Results are appended to installerPackages rather than replacing it, so entries already in
    /// the list remain. Nothing is appended when the store is unreachable or lists no packages.
    /// </summary>
    public async Task AddAvailablePackages(List<InstallerPackage> installerPackages,
                                           VmsManufacturer manufacturer,
                                           CancellationToken cancellationToken)
    {
        // A relative reference holding only a query keeps the base path and replaces its query, so
        // the request goes to the same page with the format and type parameters set.
        var uri = new Uri(DownloadStoreUrl, "?format=json&type=" + TypeMapping[manufacturer]);
        string jsonResponseString;
        try
        {
            // ResponseContentRead makes the call return only after the whole body is buffered, so
            // the string read below does not wait on the network again.
            var response = await m_httpClient.GetAsync(uri, HttpCompletionOption.ResponseContentRead,
                                                        cancellationToken)
                                             .ConfigureAwait(false);
            // A status other than success (e.g. an error page) throws HttpRequestException and
            // counts as unreachable. Only HttpRequestException is caught; cancellation exceptions
            // propagate to the caller.
            response.EnsureSuccessStatusCode();
            // The body is read as a string so that the JSONP wrapper can be removed as text. For
            // example, jsonpcallback({"versions":[]}); becomes {"versions":[]}, because the greedy
            // capture runs to the last closing parenthesis. A body without jsonpcallback( passes
            // through unchanged.
            jsonResponseString = await response.Content.ReadAsStringAsync()
                                               .ConfigureAwait(false);

            // the JSON parser doesn't want to deal with a JSONP response
            jsonResponseString = Regex
                .Replace(jsonResponseString, @"[\S\s]*jsonpcallback\(([\s\S]*)\)[\s\S]*", "$1");
        }
        catch (HttpRequestException e)
        {
            m_logger?.LogError("Could not fetch the JSON data from the download store. {Error}",
                               e.InnerException?.Message ?? e.Message);
            // The method returns normally afterwards, so callers learn about the failure only
            // through the collector.
            m_errorCollector.AddError(
                new Error(ErrorCode.DownloadStoreUnreachable, null));
            return;
        }

        List<InstallerPackage> packages;
        try
        {
            // Cancellation is checked before and after deserialization. The resulting
            // OperationCanceledException is not a JsonException, so it escapes the catch below.
            cancellationToken.ThrowIfCancellationRequested();

            // use internal record to simplify object mapping
            var wrapper =
                JsonSerializer.Deserialize<InstallerVersionsWrapper>(jsonResponseString,
                    JsonSerializerOptions);
            // Deserialize returns null when the body is the JSON literal null, and that case is
            // treated as fatal, the same as unparseable JSON.
            if (wrapper == null)
            {
                m_logger?.LogError("Internal error: Could not deserialize the JSON response from the download store.\n{ResponseBody}",
                                   jsonResponseString);
                throw new InternalErrorException(
                    "Fatal error: Unable to deserialize the JSON response from the download store.");
            }

            // A missing or null versions property leaves this null, which the check below treats
            // as no packages rather than as an error.
            packages = wrapper.InstallerPackages;

            cancellationToken.ThrowIfCancellationRequested();
        }
        catch (JsonException e)
        {
            m_logger?.LogError("Internal error: Could not deserialize the JSON response from the download store.\n{Error}\n{ResponseBody}",
                               e.InnerException?.Message ?? e.Message, jsonResponseString);
            // The inner exception is passed on when present, so the underlying parser or converter
            // cause is kept.
            throw new InternalErrorException(
                "Fatal error: Unable to deserialize the JSON response from the download store.",
                e.InnerException ?? e);
        }

        // this is not about our error or the user's error, e.g. vendor might not have released anything
        if (packages == null ||
            packages.Count == 0 || packages.Any(package => package == null))
        {
            // A single null entry discards the whole list here, not only that entry.
            m_logger?.LogInformation("Did not find any suitable installers for vendor {Vendor}.",
                                     manufacturer.ToString());
            return;
        }

        // Each filter removes its matches in place and logs how many were removed. An entry
        // lacking both a checksum and release notes is counted only under the checksum.
        RemoveInvalidPackages(packages, package => package.Checksum == null, "a checksum");
        RemoveInvalidPackages(packages, package => package.ReleaseNotesUri == null,
                              "release notes");
        // A package is kept only when its device-specific info file name matches the requesting
        // manufacturer's upgrade code.
        RemoveInvalidPackages(packages,
                              package =>
                                  !IsUpgradeCodeValid(package.DeviceSpecificInfoUri,
                                                      manufacturer),
                              "a matching upgrade code");
        // Packages whose friendly name equals this name, ignoring case, are removed. Packages with
        // a null friendly name are kept here and left to IsValid.
        RemoveInvalidPackages(packages,
                              package =>
                                  package.FriendlyName is not null &&
                                  string.Equals(package.FriendlyName,
                                                "AI Alarm Verification Plug-in",
                                                StringComparison.OrdinalIgnoreCase),
                              "a valid plugin");
        // Only packages that survived the filters are checked. If every package was removed, the
        // empty list passes and nothing is appended.
        if (!ArePackagesValid(packages))
        {
            m_logger?.LogError("Internal error: The JSON data received isn't complete, some properties are null or invalid.\n{ResponseBody}",
                               jsonResponseString);
            throw new InternalErrorException(
                "Fatal error: Unable to deserialize the JSON response from the download store.");
        }

        // the backend may deliver duplicate entries, remove them
        packages = new List<InstallerPackage>(packages
                                                  .Distinct(
                                                      new InstallerPackageComparer()));

        // Distinct keeps the first entry of each duplicate group in the original order. The
        // with-expression builds a copy with Origin set and writes it back into the list, so the
        // deserialized entries themselves are not modified.
        for (var i = 0; i < packages.Count; i++)
        {
            packages[i] = packages[i] with { Origin = SearchDomain.DownloadStore };
        }

        installerPackages.AddRange(packages);
    }

    /// <summary>
    /// The file name of the path is upper-cased and stripped of every .MD, then compared with the
    /// upgrade code's upper-case string form. For example, a path ending in /abc-123.md yields
    /// ABC-123. A null URI always fails.
    /// </summary>
    private static bool IsUpgradeCodeValid(Uri deviceSpecificInfo,
                                           VmsManufacturer manufacturer)
    {
        if (deviceSpecificInfo == null)
        {
            return false;
        }

        var fileName = Path.GetFileName(deviceSpecificInfo.LocalPath)
                           .ToUpperInvariant()
                           .Replace(".MD", string.Empty);
        var upgradeCode = UpgradeCodes.Mapping[manufacturer].ToString().ToUpperInvariant();

        return fileName == upgradeCode;
    }

    /// <summary>
    /// Returns false at the first package whose IsValid fails; an empty list yields true.
    /// </summary>
    private static bool ArePackagesValid(List<InstallerPackage> packages)
    {
        foreach (var package in packages)
        {
            if (!package.IsValid())
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// RemoveAll evaluates the predicate on every entry and compacts the list in place. A warning
    /// naming the missing part is logged only when at least one entry was removed.
    /// </summary>
    private void RemoveInvalidPackages(List<InstallerPackage> packages,
                                       Predicate<InstallerPackage> predicate,
                                       string missingPart)
    {
        int numRemoved;
        if ((numRemoved = packages.RemoveAll(predicate)) > 0)
        {
            m_logger?.LogWarning("There were {NumPackages} installer packages without {MissingPart}. " +
                                 "These packages have been removed from the list.",
                                 numRemoved, missingPart);
        }
    }

    /// <summary>
    /// Mirrors the top-level JSON object, whose versions array maps to InstallerPackages.
    /// </summary>
    private record InstallerVersionsWrapper(
        [property: JsonPropertyName("versions")]
        List<InstallerPackage> InstallerPackages);
}
