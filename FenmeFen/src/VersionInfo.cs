/*
 * Holds a const version string that only code in this assembly can reach.
 */
namespace FenmeFen
{
    internal class VersionInfo
    {
        public const string VersionInfoString = "2.0.5. ";
    }
}
