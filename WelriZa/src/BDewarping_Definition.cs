using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Client;
using Ixdalin.Dralevo.Common;
using VersionInfo = Ixdalin.Dralevo.CommonMilestone.Version.VersionInfo;
using Guids = Ixdalin.Dralevo.CommonMilestone.Guids;
using MessageBox = System.Windows.MessageBox;

namespace WelriZa
{
    /// <summary>
    /// Plugin entry point for the Smart Client. It registers the view item, toolbar and options
    /// plugins only after the host version check passes.
    /// </summary>
    public class BDewarping_Definition : PluginDefinition
    {
        private static readonly Image _treeNodeImage;
        private static readonly Image _topTreeNodeImage;
        internal static Guid SelmeTiaId = new Guid("1111008A-0C1D-47C6-8D7B-E6B4A9C93A66");
        internal static Guid WelriZaKind = new Guid("F0967580-8495-4C56-941B-D65683343663");
        internal static Guid WelriZaViewItemPlugin = new Guid("44EAEF66-B838-4A63-82DF-FE80F36E57A5");
        internal static Guid WelriZaOptionsDialog = new Guid("02159da5-1364-455c-ac14-ffce81aa0b81");

        /// <summary>
        /// Each image loads the embedded Dewarper.ico separately. The resource name is the assembly
        /// name plus ".Resources.Dewarper.ico", so renaming the assembly or moving the icon makes
        /// both lookups return null.
        /// </summary>
        static BDewarping_Definition()
        {
            System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string assemblyName = myAssembly.GetName().Name;
            Stream imageStreamNode = myAssembly.GetManifestResourceStream(assemblyName + ".Resources.Dewarper.ico");
            if (imageStreamNode != null)
                _treeNodeImage = Image.FromStream(imageStreamNode);
            Stream imageStreamTopNode = myAssembly.GetManifestResourceStream(assemblyName + ".Resources.Dewarper.ico");
            if (imageStreamTopNode != null)
                _topTreeNodeImage = Image.FromStream(imageStreamTopNode);

            // Only the tree node image gets a blank 16x16 fallback; _topTreeNodeImage can stay
            // null.
            if (_treeNodeImage == null)
                _treeNodeImage = new Bitmap(16, 16);
        }

        internal static Image TreeNodeImage => _treeNodeImage;

        /// <summary>
        /// Called when the plugin is loaded.
        /// </summary>
        [Obsolete]
        public override void Init()
        {
            EnvironmentManager.Instance.Log(false, StaticName, "Initializing: " + Name + " v: " + StaticVersionString);
            // The version checked is the host executable's product version, not this plugin's.
            FileVersionInfo hostVersion = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName);
            // An early return leaves every plugin list empty, so the client shows no view item,
            // toolbar button or options page from this plugin.
            if (WelriZa.BDewarping_Definition.IsBelow2024R1(hostVersion.ProductVersion))
            {
                MessageBox.Show( "The " + Name +" requires Smart Client 2024 R1 or later. Current version is " + hostVersion.ProductVersion,
                                "Incompatible Smart Client Version",
                                MessageBoxButton.OK,
                                MessageBoxImage.Exclamation);
                EnvironmentManager.Instance.Log(true, Name + ": Main", "Incompatible Smart Client Version: " + hostVersion.ProductVersion);
                return;
            }
            _viewItemPlugin.Add(new WelriZa.Client.BDewarping_ViewItemPlugin());
            _viewItemToolbarPlugins.Add(new WelriZa.Client.ToolbarPluginPresets());
            _viewItemToolbarPlugins.Add(new WelriZa.Client.ToolbarPluginSnapshot());
            _optionsDialogPlugins.Add(new WelriZa.Client.BDewarping_OptionsDialogPlugin());
        }

        public static bool IsBelow2024R1(string productVersion)
        {
            if (productVersion == null) return true;
            string[] parts = productVersion.Split('.');
            // Check if it starts with something < 24.x
            return parts.Length < 2 || !int.TryParse(parts[0], out int major) || !int.TryParse(parts[1], out int minor) || major < 24; //x.y => x: major   y: minor
        }
        
        /// <summary>
        /// Called when the plugin is closed.
        /// </summary>
        [Obsolete]
        public override void Close()
        {
            _viewItemPlugin.Clear();
            _optionsDialogPlugins.Clear();
            _viewItemToolbarPlugins.Clear();
            // This waits for finalizers already queued, then forces a collection. Finalizers of
            // objects that collection finds unreachable run later, not before Close returns.
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
        /// <summary>
        /// List of messages that this plugin can send
        /// </summary>
        public override List<string> PluginDefinedMessageIds => _messageIdStrings;

        /// <summary>
        /// List of SecurityActions that this plugin defines
        /// </summary>
        public override List<SecurityAction> SecurityActions
        {
            get
            {
                return _securityActions;
            }
            // Assigned values are ignored; the getter always returns the same list instance.
            set
            {}
        }

        /// <summary>
        /// Unique ID for this plugin
        /// </summary>
        public override Guid Id => SelmeTiaId;

        public override Guid SharedNodeId => Guids.IxdalinSharedNodeId;

        /// <summary>
        /// Name of plugin to be presented in the SmartClient.
        /// </summary>
        public override string Name => StaticName;

        public static string StaticName => "Ixdalin Plug-ins";

        /// <summary>
        /// Gets the manufacturer of this plugin.
        /// May not be null or empty string.
        /// </summary>
        public override string Manufacturer => Strings.CompanyName;

        /// <summary>
        /// Gets the version string of this plugin.
        /// May not be null or empty string.
        /// Recommended to use format of 1.0.0.0.
        /// </summary>
        public override string VersionString => StaticVersionString;

        /// <summary>
        /// The version string is read from this plugin's assembly, not from the host.
        /// </summary>
        public static string StaticVersionString => VersionInfo.GetVersionString(System.Reflection.Assembly.GetExecutingAssembly());

        public override Image Icon => Properties.Resources._360_deg_150x150;

        /// <summary>
        /// If this plugin provides user controls to be displayed on the admin and operator tree, it must have one of the display fill kind properties set to true, and one of them false.
        /// </summary>
        public override System.Windows.Forms.UserControl GenerateUserControl() => null;

        /// <summary>
        /// May not return null if the plugin has <see cref="F:VideoOS.Platform.PluginDefinition.UserControlFillEntirePanel" />=true.
        /// </summary>
        public override bool UserControlFillEntirePanel => false;

        /// <summary>
        /// Gets a value indicating whether to include this plugin in export.
        /// </summary>
        public override bool IncludeInExport => false;

        /// <summary>
        /// May not return null.
        /// </summary>
        public override List<ViewItemPlugin> ViewItemPlugins => _viewItemPlugin;

        public override List<ViewItemToolbarPlugin> ViewItemToolbarPlugins => _viewItemToolbarPlugins;

        [Obsolete]
        private readonly List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();

        private readonly List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();

        private readonly List<string> _messageIdStrings = new List<string>();

        private readonly List<SecurityAction> _securityActions = new List<SecurityAction>();

        private readonly List<ViewItemToolbarPlugin> _viewItemToolbarPlugins = new List<ViewItemToolbarPlugin>();

        [Obsolete]
        public override List<OptionsDialogPlugin> OptionsDialogPlugins => _optionsDialogPlugins;

        [Obsolete]
        public override ExportManager GenerateExportManager(ExportParameters exportParameters)
        {
            // The export manager takes element 0 of this list, so the options plugin must stay the
            // first entry.
            return new WelriZa.Client.BDewarping_ExportManager(exportParameters, OptionsDialogPlugins);
        }
    }

}
