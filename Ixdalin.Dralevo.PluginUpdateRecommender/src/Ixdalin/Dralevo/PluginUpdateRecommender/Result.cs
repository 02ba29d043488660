/*
 * Immutable value that pairs an installed package's name and version with the installer packages
 * available for it and any errors.
 */
using System.Collections.Generic;

namespace Ixdalin.Dralevo.PluginUpdateRecommender
{
    /// <summary>
    /// The generated value equality checks the two collection members with each collection's own
    /// Equals method.
    /// </summary>
    public readonly record struct Result(
        NameVersionPair InstalledPackage,
        IReadOnlyCollection<InstallerPackage> AvailablePackages,
        IReadOnlyList<Error> Errors);
}
