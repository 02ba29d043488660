/*
 * Stores one update-available flag as text under a key in the current user's registry hive, so it
 * can be read back later. Reading returns false when the key or the value is missing.
 */
using Ixdalin.Dralevo.UpdateChecker.Common.Services;
using Microsoft.Win32;

namespace Ixdalin.Dralevo.UpdateChecker.MilestonePlugin.Client.Services;

internal sealed class MilestoneRegistryAccessLayer : IRegistryAccessService
{
    private const string RegistryProductPath = @"SOFTWARE\Ixdalin\DRAROVIO_Milestone_BSE\UpdateChecker";
    /// <summary>
    /// Registry.CurrentUser maps to HKEY_CURRENT_USER, so the flag is kept separately for each
    /// Windows user.
    /// </summary>
    private static readonly RegistryKey RegistryProductRoot = Registry.CurrentUser;

    private const string KeyName = "UpdateAvailable";

    public bool GetUpdateAvailableFromRegistry()
    {
        var updateRecommended = false;
        var productKey = RegistryProductRoot.OpenSubKey(RegistryProductPath);
        if (productKey != null)
        {
            var value = productKey.GetValue(KeyName);
            if (value is not null)
            {
                // Only the exact text "True" written by the setter counts as true. Any other value
                // reads as false.
                updateRecommended = value.ToString() == bool.TrueString;
            }

            productKey.Close();
        }

        return updateRecommended;
    }

    public void SetUpdateAvailableToRegistry(bool updateAvailable)
    {
        // Try to open the registry key for writing
        var productKey = RegistryProductRoot.OpenSubKey(RegistryProductPath, true) ??
                         RegistryProductRoot.CreateSubKey(RegistryProductPath); // If key doesn't exist, create it

        // The value is stored as the string "True" or "False", which is the form the reader
        // compares against.
        productKey.SetValue(KeyName, updateAvailable.ToString());
        productKey.Close();
    }
}
