/*
 * Registers a forensic search plugin with the VideoOS platform, exposing its identity, version,
 * icon and the collections of settings-panel and search-agent plugins the platform reads. Init
 * does nothing outside the Smart Client. There it checks the host's product version and the
 * primary screen size, and fills both collections only when both checks pass, handing the first
 * settings panel to the search agent. The search user-control plugin is created with the
 * definition, so it is exposed whatever Init decides. Close empties both collections before the
 * base close runs.
 */
using Ixdalin.Dralevo.CommonMilestone;
using Ixdalin.Dralevo.CommonMilestone.Version;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search;

namespace DRAROVIO.ForensicSearchAgent
{
    /// <summary>
    /// Definitions class for VideoOS plugin system
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class PluginDefinition : VideoOS.Platform.PluginDefinition
    {
        internal static Guid SettingsPanel = new Guid("a315a7d5-be50-45c3-b21b-0119996cd397");
        internal static Guid SettingsKind = new Guid("7E29BB10-0947-4856-9448-C79A3A4680EC");

        internal static String PropDisplayHintTop = "Top.DisplayHint.FSA.DRAROVIO";
        internal static String PropDisplayHintLeft = "Left.DisplayHint.FSA.DRAROVIO";
        internal static String PropDisplayString = "DisplayString.FSA.DRAROVIO";

        /// <summary>
        /// Stays empty unless Init passes every check, so in any other case the platform gets no
        /// settings panel.
        /// </summary>
        private Collection<SettingsPanelPlugin> settingsPanelPlugins = new Collection<SettingsPanelPlugin>();

        /// <summary>
        /// Filled only at the end of Init, after the settings panel it depends on.
        /// </summary>
        private Collection<SearchAgentPlugin> searchAgentPlugins = new Collection<SearchAgentPlugin>();
        /// <summary>
        /// Built when the definition is constructed, independent of the environment, version and
        /// screen checks in Init.
        /// </summary>
        public override IEnumerable<SearchUserControlsPlugin> SearchUserControlsPlugins { get; } = new[] { new SearchUserControl.SearchUserControlsPlugin() };

        /// <summary>
        /// Plugin name
        /// </summary>
        public static String StaticName => "Ixdalin Forensic Search Agent";

        /// <summary>
        /// Plugin id
        /// </summary>
        public override Guid Id => new Guid("8c15d729-6a2a-484d-82ac-b9cf80d5c99c");

        /// <summary>
        /// Plugin name
        /// </summary>
        public override String Name => StaticName;

        public override Collection<SettingsPanelPlugin> SettingsPanelPlugins => settingsPanelPlugins;

        /// <summary>
        /// Plugin version
        /// </summary>
        public override String VersionString => StaticVersionString;

        /// <summary>
        /// Plugin version string in definitions class
        /// </summary>
        public static String StaticVersionString => VersionInfo.GetVersionString(Assembly.GetExecutingAssembly());

        /// <summary>
        /// Plugin manufacturer
        /// </summary>
        public override String Manufacturer => Ixdalin.Dralevo.Common.Strings.CompanyName;

        /// <summary>
        /// Node id for shared branch in Milestone Management Client
        /// </summary>
        public override Guid SharedNodeId => Guids.IxdalinSharedNodeId;

        /// <summary>
        /// Image shown in Management Application Pane listing installed plugins
        /// </summary>
        public override Image Icon
        {
            get
            {
                // The pack URI only resolves once the WPF resource system is available in the
                // process; the stream is disposed after a copy that needs no stream is made.
                using (Stream stream = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,,/DRAROVIO.ForensicSearchAgent;component/Resources/AgentIcon.ico")).Stream)
                using (Image image = Image.FromStream(stream))
                {
                    // Each read of Icon builds a fresh Bitmap, so repeated reads return distinct
                    // objects.
                    return new Bitmap(image);
                }
            }
        }

        public override IEnumerable<SearchAgentPlugin> SearchAgentPlugins => searchAgentPlugins;

        /// <summary>
        /// Initializes VideoOS Plugin system
        /// </summary>
        public override void Init()
        {
            // In any other environment the method leaves both plugin collections empty.
            if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.SmartClient)
            {
                return;
            }

            EnvironmentManager.Instance.Log(false, $"{StaticName}: Main", $"\n\n>>>>>>>>>>>>>>> Initializing Plugin: {Name} - {VersionString}");

            // Check Milestone Smart Client version >= 24.1
            FileVersionInfo currentVersionInfo = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName);
            // A warning is shown and logged, and the plugin stays unregistered; for example
            // "24.1.0" passes, while "23.2.5" fails.
            if (IsBelow2024R1(currentVersionInfo.ProductVersion))
            {
                System.Windows.MessageBox.Show($"The {StaticName} requires Smart Client 2024 R1 or later. Current version is {currentVersionInfo.ProductVersion}",
                    "Incompatible Smart Client Version", MessageBoxButton.OK, MessageBoxImage.Warning);
                EnvironmentManager.Instance.Log(true, $"{StaticName}: Main", $"Incompatible Smart Client Version: {currentVersionInfo.ProductVersion}");
                return;
            }

            // Check minimum primary monitor resolution
            System.Drawing.Rectangle screenRect = Screen.PrimaryScreen.Bounds;
            // Both limits must hold; for example 1920x1080 passes, while 1366x768 fails on width
            // alone.
            if (screenRect.Width < 1600 || screenRect.Height < 720)
            {
                System.Windows.MessageBox.Show($"The {StaticName} requires a minimum screen resolution of 1600x720 pixels.\n\n" +
                    $"Current resolution is {screenRect.Width}x{screenRect.Height} pixels.",
                    "Insufficient Screen Resolution",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Warning);
                // Unlike the version check, this refusal is shown to the user but not logged.
                return;
            }

            // Must run before the next line, which reads index 0 and would throw on an empty
            // collection.
            settingsPanelPlugins.Add(new Client.SettingsPanelPlugin());

            searchAgentPlugins.Add(new SearchAgent.FSASearchAgentPlugin(settingsPanelPlugins[0]));
        }

        /// <summary>
        /// A null version counts as too old, so an unreadable host version blocks registration.
        /// </summary>
        public static bool IsBelow2024R1(string productVersion)
        {
            if (productVersion == null)
            {
                return true;
            }

            string[] parts = productVersion.Split('.');
            // Any failed parse or a missing minor part also returns true: "24" and "24.x" count as
            // too old, while "25.0" passes. The minor value only has to be numeric and is never
            // compared.
            return parts.Length < 2 ||
                   !int.TryParse(parts[0], out int major) ||
                   !int.TryParse(parts[1], out int minor) ||
                   major < 24;
        }

        public override void Close()
        {
            EnvironmentManager.Instance.Log(false, $"{StaticName}: Main", "Closing Plugins");
            // Clearing first means the base close and any later reads see no plugins.
            settingsPanelPlugins.Clear();
            searchAgentPlugins.Clear();
            base.Close();
            EnvironmentManager.Instance.Log(false, $"{StaticName}: Main", " << Closed Plugins");
        }
    }
}
