/*
 * Immutable record struct with value equality, holding a product version, an upgrade code GUID and
 * a product name.
 */
using System;

namespace Ixdalin.Dralevo.PluginUpdateRecommender
{
    public readonly record struct InstallerMetaData(Version ProductVersion, Guid UpgradeCode, string ProductName);
}
