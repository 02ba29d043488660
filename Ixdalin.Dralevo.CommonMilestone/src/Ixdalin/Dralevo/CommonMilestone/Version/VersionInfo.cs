using System.Reflection;

namespace Ixdalin.Dralevo.CommonMilestone.Version
{
    /// <summary>
    /// The version text that a plug-in shows to the host.
    /// </summary>
    public static class VersionInfo
    {
        /// <summary>
        /// The assembly's informational version when it has one, else its assembly version.
        /// </summary>
        public static string GetVersionString(Assembly assembly)
        {
            var informational = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            return informational?.InformationalVersion ?? assembly.GetName().Version.ToString();
        }
    }
}
