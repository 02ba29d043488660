/*
 * Adds a client settings panel that holds one boolean, UseLatestConfig, stored as a plugin
 * property under a fixed key. Init loads the stored properties and reads the flag from them.
 * GenerateUserControl hands this object to the panel control. TrySaveChanges writes the flag back
 * as text and saves the properties.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace DRAROVIO.ForensicSearchAgent.Client
{
    public class SettingsPanelPlugin : VideoOS.Platform.Client.SettingsPanelPlugin
    {
        public string Status { get; private set; } = "Unknown";
        UserControl userControl;
        /// <summary>
        /// Key under which the flag is stored; Init reads it and TrySaveChanges writes it.
        /// </summary>
        readonly string propLatestConfig = "DRAROVIO.Property.UseLatestConfig";

        public bool UseLatestConfig { get; set; }
        public override Guid Id => PluginDefinition.SettingsPanel;

        public override string Title => "Ixdalin Forensic Search Agent";

        public override void Close()
        {
        }

        public override void CloseUserControl()
        {
            userControl = null;
        }

        public override UserControl GenerateUserControl()
        {
            userControl = new SettingsPanelControl(this);
            return userControl;
        }

        public override void Init()
        {
            LoadProperties(false);

            Status = "Ok!";

            // Default used when the key is missing or empty; only a stored value can turn the flag
            // off.
            UseLatestConfig = true;

            try
            {
                if (!string.IsNullOrEmpty(GetProperty(propLatestConfig)))
                {
                    // Reads the "True" or "False" text that TrySaveChanges writes. Any other text
                    // throws FormatException, and the catch below puts its message in Status, logs
                    // it and rethrows.
                    UseLatestConfig = Convert.ToBoolean(GetProperty(propLatestConfig), CultureInfo.InvariantCulture);
                }

            }
            catch (Exception ex)
            {
                Status = ex.Message;
                EnvironmentManager.Instance.Log(true, PluginDefinition.StaticName + ": SettingsPanel", "Error: " + ex.Message);
                throw;
            }
        }

        public override bool TrySaveChanges(out string errorMessage)
        {
            try
            {
                SetProperty(propLatestConfig, UseLatestConfig.ToString());
                SaveProperties(false);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                EnvironmentManager.Instance.Log(true, $"{PluginDefinition.StaticName}: SettingsPanel", $"Error: {ex.Message}");
                // Logged and returned as false, so the caller shows the message.
                return false;
            }
            errorMessage = "Properties updated.";
            return true;
        }
    }
}
