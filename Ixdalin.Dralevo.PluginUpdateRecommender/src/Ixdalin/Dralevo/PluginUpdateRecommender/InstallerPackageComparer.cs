/*
 * Treats packages as duplicates when name, version and checksum algorithm match and checksum
 * values match ignoring case; the hash uses the same upper-cased fields, so equal packages hash
 * alike.
 */
namespace Ixdalin.Dralevo.PluginUpdateRecommender;

internal sealed class InstallerPackageComparer : IEqualityComparer<InstallerPackage>
{
    public bool Equals(InstallerPackage p1, InstallerPackage p2)
    {
        return p1.Name == p2.Name &&
               p1.Version == p2.Version &&
               p1.Checksum?.Algorithm == p2.Checksum?.Algorithm &&
               p1.Checksum?.Value.ToUpperInvariant() == p2.Checksum?.Value.ToUpperInvariant();
    }

    public int GetHashCode(InstallerPackage p)
    {
        return HashCode.Combine(p.Name, p.Version, p.Checksum?.Algorithm, p.Checksum?.Value.ToUpperInvariant());
    }
}
