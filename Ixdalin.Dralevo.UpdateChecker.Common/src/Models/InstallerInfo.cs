#nullable enable

using Ixdalin.Dralevo.PluginUpdateRecommender;
using System.Linq;
using System;

namespace Ixdalin.Dralevo.UpdateChecker.Common.Models
{
    /// <summary>
    /// InstallerInfo contains name and version of the installer.
    /// </summary>
    /// <param name="Name"> Nane of the installer.</param>
    /// <param name="Version"> Version of the avaialble installer.</param>
    /// <param name="ReleaseNoteAvailable"> Marker if ReleaseNote is available.</param>
    /// <param name="ReleaseNoteUrl"> URL of release note.</param>
    /// <param name="Source"> Source from which this installer was obtained from. </param>
    /// <param name="Checksum">Checksum of the installer.</param>
    public record InstallerInfo(string Name, string Version, bool ReleaseNoteAvailable, Uri? ReleaseNoteUrl, SearchDomain Domain, string DomainDisplayName, Uri Source, Uri? DeviceSpecificInfoUri, Checksum Checksum);
}
