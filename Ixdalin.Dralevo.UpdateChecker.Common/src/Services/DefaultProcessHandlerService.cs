/*
 * Installs plugin updates and opens release notes by launching system processes. For the
 * installation-artifactory domain, InstallAsync writes an embedded PowerShell script to the temp
 * folder. It then calls DownloadFileAsync to fetch the zip into memory and check its hash, calls
 * UnzipFile to extract it, and checks the signature of the first MSI found before handing that MSI
 * to the script. Other domains run msiexec on an existing local file after the same signature
 * check. Expected failures come back as a ProcessHandlerError, and null means the process service
 * reported a successful launch. OpenFileInDefaultBrowser uses GetDefaultBrowserPath to read the
 * registered HTTP open command, then either starts that executable or falls back to shell
 * execution.
 */
using System.Diagnostics;
using System.Globalization;
using System.IO.Compression;
using System.Reflection;
using System.Security;
using Ixdalin.Dralevo.Common.AssemblyTools;
using Ixdalin.Dralevo.Common.Exceptions;
using Ixdalin.Dralevo.PluginUpdateRecommender;
using Ixdalin.Dralevo.UpdateChecker.Common.Models;
using Ixdalin.Dralevo.UpdateChecker.Common.Translation;
using CommunityToolkit.Diagnostics;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace Ixdalin.Dralevo.UpdateChecker.Common.Services;

/// <summary>
/// The default IProcessHandlerService implementation.
/// </summary>
public class DefaultProcessHandlerService : IProcessHandlerService
{
    private readonly ILogger<DefaultProcessHandlerService> _logger;
    private readonly IHttpClientService _httpClientService;
    private readonly IProcessService _processes;
    private readonly IVerificationService _verificationService;
    private const string RegistryDefaultBrowserPath = @"HTTP\shell\open\command";
    /// <summary>
    /// Every artifactory install shares one fixed subfolder of the user temp path, so a zip or
    /// extraction folder with the same name from an earlier run is replaced.
    /// </summary>
    private readonly string downloadDirectory;

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultProcessHandlerService"/> class.
    /// </summary>
    /// <param name="logger">Logger.</param>
    /// <param name="httpClientService">Instance to execute http requests.</param>
    /// <param name="processService">Instance to interact with system process.</param>
    /// <param name="verificationService">Instance to verify files.</param>
    public DefaultProcessHandlerService(ILogger<DefaultProcessHandlerService> logger, IHttpClientService httpClientService, IProcessService processService, IVerificationService verificationService)
    {
        this._logger = logger;
        this._httpClientService = httpClientService;
        this._processes = processService;
        this._verificationService = verificationService;
        this.downloadDirectory = Path.Combine(Path.GetTempPath(), "UpdateCheckerInstallers");
    }

    /// <inheritdoc />
    public async Task<ProcessHandlerError?> InstallAsync(InstallerInfo installerInfo, IProgress<ProgressData> progress, CancellationToken ct)
    {
        ArgumentNullHelper.ThrowIfNull(installerInfo, nameof(installerInfo));
        ArgumentNullHelper.ThrowIfNull(progress, nameof(progress));

        ProcessStartInfo processStartInfo;

        // Only this domain downloads anything; every other domain treats Source as a path to a
        // file already on disk.
        if (installerInfo.Domain == SearchDomain.InstallationArtifactory)
        {
            // CreateDirectory does nothing if the folder exists; the folder must exist before
            // DownloadFileAsync opens its output FileStream there.
            Directory.CreateDirectory(this.downloadDirectory);

            string embeddedResource = "Ixdalin.Dralevo.UpdateChecker.Common.Tools.Installation.ps1";
            // The script is written to a fixed name in the temp root, and FileMode.Create
            // overwrites any earlier copy.
            string tempScriptPath = Path.Combine(Path.GetTempPath(), "Installation.ps1");

            using (Stream? resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
            {
                if (resourceStream == null)
                {
                    // A missing resource is thrown as an exception, not returned as a
                    // ProcessHandlerError like the other failures.
                    throw new InvalidOperationException($"Embedded PowerShell script not found.");
                }

                using (FileStream fileStream = new FileStream(tempScriptPath, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    await resourceStream.CopyToAsync(fileStream).ConfigureAwait(false);
                }
            }

            string zipPath = Path.Combine(this.downloadDirectory, Path.GetFileName(installerInfo.Source.AbsolutePath));
            var downloadResult = await this.DownloadFileAsync(installerInfo.Source, installerInfo.Checksum, zipPath, progress, ct).ConfigureAwait(false);
            if (downloadResult is not null)
            {
                return downloadResult;
            }

            // Extraction goes to a sibling folder named after the zip without its extension, e.g.
            // "<downloadDirectory>\Plugin_2".
            string unzippedPath = Path.Combine(Path.GetDirectoryName(zipPath), Path.GetFileNameWithoutExtension(zipPath));
            var unzipResult = this.UnzipFile(zipPath, unzippedPath);
            if (unzipResult is not null)
            {
                return unzipResult;
            }

            // The search is recursive; if the archive holds several MSIs, only the first one
            // GetFiles returns is used, and GetFiles does not guarantee an order.
            string[] msiFiles = Directory.GetFiles(unzippedPath, "*.msi", SearchOption.AllDirectories);
            string installerPath = msiFiles.Length > 0 ? msiFiles[0] : string.Empty;
            if (string.IsNullOrEmpty(installerPath))
            {
                return new ProcessHandlerError(Strings.DefaultProcessService_Label_InstallerCouldNotBeFound);
            }

            // This signature check covers the extracted MSI and is separate from the zip hash
            // check already done during download.
            if (!this._verificationService.VerifySignature(installerPath))
            {
                return new ProcessHandlerError(string.Format(CultureInfo.CurrentCulture, Strings.DefaultProcessService_Label_UnknownSignatureDetected, installerInfo.Name));
            }

            // The script receives three quoted arguments: the installer path, the download
            // directory and its own path.
            processStartInfo = new ProcessStartInfo
            {
                FileName = "powershell.exe",
                Arguments = $"-File \"{tempScriptPath}\" \"{installerPath}\" \"{this.downloadDirectory}\" \"{tempScriptPath}\"",
                UseShellExecute = false,
                CreateNoWindow = true,
            };
        }
        else
        {
            // LocalPath turns a file URI into a plain path; the file must already exist.
            if (!File.Exists(installerInfo.Source.LocalPath))
            {
                return new ProcessHandlerError(Strings.DefaultProcessService_Label_InstallerCouldNotBeFound);
            }

            if (!this._verificationService.VerifySignature(installerInfo.Source.LocalPath))
            {
                return new ProcessHandlerError(string.Format(CultureInfo.CurrentCulture, Strings.DefaultProcessService_Label_UnknownSignatureDetected, installerInfo.Name));
            }

            processStartInfo = new ProcessStartInfo
            {
                FileName = "msiexec.exe",
                Arguments = $"/i \"{installerInfo.Source.LocalPath}\"",
                UseShellExecute = false,
                CreateNoWindow = true,
            };
        }

        // Both branches converge here, and null is returned only when the process service reports
        // that the launch succeeded.
        if (!this._processes.Start(processStartInfo))
        {
            return new ProcessHandlerError(Strings.DefaultProcessService_Label_UnableToExecuteInstaller);
        }

        return null;
    }

    /// <inheritdoc />
    public ProcessHandlerError? OpenFileInDefaultBrowser(SearchDomain domain, Uri? filePath)
    {
        // Existence is checked only for file-system notes; other domains' URIs, such as web links,
        // go straight to the browser.
        if (filePath is null || (domain == SearchDomain.FileSystem && !File.Exists(filePath.LocalPath)))
        {
            return new ProcessHandlerError(Strings.DefaultProcessService_Label_ReleaseNoteCouldNotBeFound);
        }

        string browserPath = this.GetDefaultBrowserPath();

        ProcessStartInfo processStartInfo;
        // With no registry association found, or a command without an ".exe" to split at, the
        // shell opens the URI with whatever handler it has registered.
        if (string.IsNullOrEmpty(browserPath) || browserPath.IndexOf(".exe", StringComparison.CurrentCultureIgnoreCase) < 0)
        {
            processStartInfo = new ProcessStartInfo
            {
                FileName = filePath.ToString(),
                UseShellExecute = true,
            };
        }
        else
        {
            // The command is cut just after the last ".exe", e.g. "c:\b\b.exe -x %1" gives
            // application "c:\b\b.exe".
            int exeIndex = browserPath.LastIndexOf(".exe", StringComparison.CurrentCultureIgnoreCase);
            string application = browserPath.Substring(0, exeIndex + ".exe".Length);
            // When "%1" is present, the quoted URI is substituted and the executable part is
            // removed, leaving the switches as they are; otherwise the quoted URI alone is passed.
            string parameters = browserPath.Contains("%1")
                 ? browserPath.Replace("%1", $"\"{filePath}\"").Replace(application, string.Empty).Trim()
                 : $"\"{filePath}\"";

            processStartInfo = new ProcessStartInfo
            {
                FileName = application,
                Arguments = parameters,
                UseShellExecute = false,
            };
        }

        if (!this._processes.Start(processStartInfo))
        {
            return new ProcessHandlerError(Strings.DefaultProcessService_Label_UnableToOpenReleaseNote);
        }

        return null;
    }

    /// <summary>
    /// Buffers the whole response in memory and verifies its hash before anything is written, so a
    /// zip that fails the check never reaches outputPath. Only HttpRequestException, which includes
    /// a non-success status from EnsureSuccessStatusCode, is turned into an error; cancellation and
    /// file errors propagate to the caller.
    /// </summary>
    private async Task<ProcessHandlerError?> DownloadFileAsync(Uri downloadUri, Checksum checksum, string outputPath, IProgress<ProgressData> progress, CancellationToken ct)
    {
        ArgumentNullHelper.ThrowIfNull(downloadUri, nameof(downloadUri));
        ArgumentNullHelper.ThrowIfNull(outputPath, nameof(outputPath));
        ArgumentNullHelper.ThrowIfNull(progress, nameof(progress));

        try
        {
            this._logger.LogDebug("Get installer zip file from {DownloadUri}", downloadUri);
            using HttpResponseMessage result = await this._httpClientService.GetAsync(downloadUri, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
            result.EnsureSuccessStatusCode();

            long? contentLength = result.Content.Headers.ContentLength;
            // With no Content-Length header, the progress maximum falls back to 1.
            ProgressData pData = new ProgressData(0, contentLength ?? 1, Strings.DefaultProcessService_Label_Downloading);
            progress.Report(pData);

            using Stream contentStream = await result.Content.ReadAsStreamAsync().ConfigureAwait(false);
            using MemoryStream memoryStream = new MemoryStream();
            byte[] buffer = new byte[8192];
            long totalRead = 0;
            int bytesRead;
            while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length, ct).ConfigureAwait(false)) > 0)
            {
                await memoryStream.WriteAsync(buffer, 0, bytesRead, ct).ConfigureAwait(false);
                totalRead += bytesRead;
                // The with expression yields a fresh value carrying the running byte count, so
                // each report gets its own instance.
                pData = pData with { Value = totalRead };
                progress.Report(pData);
            }

            // The copy loop left the position at the end; without this rewind the hash would be
            // computed over no bytes.
            memoryStream.Seek(0, SeekOrigin.Begin);

            if (!this._verificationService.VerifyZipHash(memoryStream, checksum))
            {
                return new ProcessHandlerError(Strings.DefaultProcessService_Label_ChecksumNotMatch);
            }

            // Hashing read the stream to its end, so it must be rewound again before it is copied
            // to disk.
            memoryStream.Seek(0, SeekOrigin.Begin);

            using FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write, FileShare.None);
            await memoryStream.CopyToAsync(fs).ConfigureAwait(false);
        }
        catch (HttpRequestException)
        {
            return new ProcessHandlerError(Strings.DefaultProcessService_Label_CannotFetchZipFile);
        }

        this._logger.LogInformation("The downloaded zip matches checksum, file downloaded: {OutputPath}", outputPath);
        return null;
    }

    /// <summary>
    /// ExtractToDirectory with this overload does not overwrite existing files, so an earlier
    /// extraction folder is deleted first. PathTooLongException and DirectoryNotFoundException both
    /// derive from IOException, so the filter catches IOException; other errors, such as a corrupt
    /// archive, propagate.
    /// </summary>
    private ProcessHandlerError? UnzipFile(string inputPath, string outputPath)
    {
        ArgumentNullHelper.ThrowIfNull(inputPath, nameof(inputPath));
        ArgumentNullHelper.ThrowIfNull(outputPath, nameof(outputPath));

        if (Directory.Exists(outputPath))
        {
            Directory.Delete(outputPath, true);
            this._logger.LogInformation("Directory deleted: {ExtractToPath}", outputPath);
        }

        try
        {
            ZipFile.ExtractToDirectory(inputPath, outputPath);
        }
        catch (Exception e)
        when (e is PathTooLongException || e is DirectoryNotFoundException || e is IOException)
        {
            return new ProcessHandlerError(Strings.DefaultProcessService_Label_UnzipFail);
        }

        this._logger.LogInformation("File unzipped: {InputPath} to {OutputPath}", inputPath, outputPath);
        return null;
    }

    private string GetDefaultBrowserPath()
    {
        // This empty value is returned when the key exists but has no default value, or when one
        // of the filtered exceptions is caught and logged.
        string urlAssociation = string.Empty;

        try
        {
            using RegistryKey? userChoiceKey = Registry.ClassesRoot.OpenSubKey(RegistryDefaultBrowserPath);
            if (userChoiceKey is null)
            {
                return string.Empty;
            }

            // A null name reads the key's unnamed default value, which holds the open command.
            object? userChoiceObject = userChoiceKey.GetValue(null);
            if (userChoiceObject != null)
            {
                // The command is lowercased and its quotes are removed, e.g. "\"C:\B\b.exe\" -x
                // \"%1\"" becomes "c:\b\b.exe -x %1", ready for the split in
                // OpenFileInDefaultBrowser.
                urlAssociation = userChoiceObject.ToString()!.ToLower(CultureInfo.CurrentCulture).Replace("\"", string.Empty);
            }
        }
        catch (Exception e)
        when (e is ArgumentNullException || e is ObjectDisposedException || e is SecurityException)
        {
            this._logger.LogError("An error occurred while retrieving the default browser path: {E.Message}", e.Message);
        }

        return urlAssociation;
    }
}
