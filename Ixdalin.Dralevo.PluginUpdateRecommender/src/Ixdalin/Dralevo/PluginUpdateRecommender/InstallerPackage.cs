using System;
using System.Text.Json.Serialization;

namespace Ixdalin.Dralevo.PluginUpdateRecommender
{
    /// <summary>
    /// Represents an available installer package for a product.
    /// </summary>
    public record InstallerPackage(
        [JsonPropertyName("name"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0251:Make member 'readonly'", Justification = "Required for initialization")] string Name,
        [JsonPropertyName("friendly_name"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0251:Make member 'readonly'", Justification = "Required for initialization")] string FriendlyName,
        [JsonPropertyName("version"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0251:Make member 'readonly'", Justification = "Required for initialization")] Version Version,
        [JsonPropertyName("url"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0251:Make member 'readonly'", Justification = "Required for initialization")] Uri PackageUri,
        [JsonPropertyName("releasenote"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0251:Make member 'readonly'", Justification = "Required for initialization")] Uri ReleaseNotesUri,
        [JsonPropertyName("rn_internal"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0251:Make member 'readonly'", Justification = "Required for initialization")] Uri DeviceSpecificInfoUri,
        [JsonPropertyName("checksum"), System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0251:Make member 'readonly'", Justification = "Required for initialization")] Checksum Checksum,
        SearchDomain Origin)
    {
        /// <summary>
        /// Validation of this <see cref="InstallerPackage"/>
        /// </summary>
        /// <remarks>
        /// This is necessary because nullability of properties can't be specified when record is defined, since they are
        /// generated from constructur parameters.
        /// We don't want to use a default constructor BC it is easier to make sure all properties are initialized
        /// as expected in the JSON deserialization as in the actual USAGE of these objects. In our UpdateRecommender usage
        /// all properties are always initialized. So initialize the properties in the record constructur/definition.
        /// But this default validation is implemented to make it more usable for other uses....
        /// </remarks>
        /// <returns>if all properties are initialized <see langword="true"/>; otherwise <see langword="false"/>.</returns>
        public bool IsValid()
        {
            // Returns true only when every reference member is non-null; an empty Name or
            // FriendlyName still passes. When a named JSON key is absent or null, the matching
            // parameter is left at its default, so a false result usually means incomplete server
            // data. Origin is not part of this check. Packages built outside the deserializer, or
            // read from other sources, should pass this before their links or checksum are used.
            return Name != null &&
                FriendlyName != null &&
                Version != null &&
                PackageUri != null &&
                ReleaseNotesUri != null &&
                DeviceSpecificInfoUri != null &&
                Checksum != null;
        }
    }
}
