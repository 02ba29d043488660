/*
 * Settings panel that reads and writes its settings through the plugin passed to the constructor.
 * It shows the plugin's UseLatestConfig value in a checkbox, writes each toggle back to the plugin
 * and saves at once, reporting failures in a message box. It also filters typed text to digits and
 * opens license text files from the assembly's folder with their associated programs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace DRAROVIO.ForensicSearchAgent.Client
{
    public partial class SettingsPanelControl : UserControl
    {
        private readonly SettingsPanelPlugin plugin;

        public SettingsPanelControl(SettingsPanelPlugin plugin)
        {
            // Assigned before InitializeComponent and the IsChecked assignment, so any handler
            // those raise already has a plugin to read and save.
            this.plugin = plugin ?? throw new ArgumentNullException(nameof(plugin));

            InitializeComponent();

            UseLatestConfig.IsChecked = this.plugin.UseLatestConfig;
        }

        /// <summary>
        /// Resolves the path against this assembly's folder, not the process working directory.
        /// </summary>
        private static void OpenFile(string relativePath)
        {
            if (string.IsNullOrWhiteSpace(relativePath))
            {
                // Whitespace-only paths count as missing and throw the same exception as null.
                throw new ArgumentNullException(nameof(relativePath));
            }

            string executableAssemblyPath = Assembly.GetExecutingAssembly().Location;
            // If GetDirectoryName yields null, the empty fallback makes Combine return
            // relativePath unchanged, which then resolves against the current directory; a rooted
            // relativePath is also returned unchanged by Combine.
            string executableAssemblyDirectory = Path.GetDirectoryName(executableAssemblyPath) ?? string.Empty;
            string fullPath = Path.Combine(executableAssemblyDirectory, relativePath);

            if (File.Exists(fullPath))
            {
                try
                {
                    // Shell execution opens the file with its associated program.
                    Process.Start(new ProcessStartInfo()
                    {
                        FileName = fullPath,
                        UseShellExecute = true
                    });
                }
                catch (Exception ex)
                {
                    // Start failures are shown to the user, not rethrown to the caller.
                    MessageBox.Show("Failed to open file: " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // The resolved full path is shown so the user can see where the file was looked
                // for.
                MessageBox.Show("File not found: " + fullPath, "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Handles both Checked and Unchecked, and saves after every toggle.
        /// </summary>
        private void CheckBoxChecked(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                // Matches on the control's Name; a checkbox with any other name changes no setting
                // but still triggers a save below.
                switch (checkBox.Name)
                {
                    case "UseLatestConfig":
                        // An indeterminate (null) IsChecked is stored as false.
                        plugin.UseLatestConfig = checkBox.IsChecked ?? false;
                        break;
                }

                // TrySaveChanges returns false on failure, with the reason in errorMessage.
                if (!plugin.TrySaveChanges(out string errorMessage))
                {
                    MessageBox.Show("Failed to save changes: " + errorMessage, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void IntPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            // Rejects any input containing a non-digit, allowing only whole numbers to be typed.
            Regex regex = new Regex("[^0-9]+");
            // Setting Handled to true blocks the text, e.g. "12" passes and "1a" is blocked.
            e.Handled = regex.IsMatch(e.Text);
        }

        /// <summary>
        /// Each button passes a path relative to the assembly's folder, with backslash-separated
        /// subfolders.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OpenFile("licenses.txt");
        }

        private void Button_MSClick(object sender, RoutedEventArgs e)
        {
            OpenFile(@"_Ixdalin_FSS_Bin\3rd_party_software_terms_and_conditions.txt");
        }

        private void Button_VCAClick(object sender, RoutedEventArgs e)
        {
            OpenFile(@"vcs_plugins\open_source_licenses.txt");
        }
    }
}
