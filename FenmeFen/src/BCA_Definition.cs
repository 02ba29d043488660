using FenmeFen.Background;
using FenmeFen.Client;
using FenmeFen.Properties;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.RuleAction;
using VideoOS.Platform.UI.Controls;

namespace FenmeFen
{
    /// <summary>
    /// Class BCA_Definition maintains information about the plug-in including identification (id).
    /// </summary>
    public class BCA_Definition : PluginDefinition
    {
        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        [Obsolete]
        private List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();

        private List<ViewItemPlugin> _viewItemPlugin = new List<ViewItemPlugin>();

        private List<ItemNode> _itemNodes = new List<ItemNode>();

        private List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();
        private List<string> _messageIdStrings = new List<string>();
        private List<SecurityAction> _securityActions = new List<SecurityAction>();

        private List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();

        private List<ViewItemToolbarPlugin> _viewItemToolbarPlugins = new List<ViewItemToolbarPlugin>();

        /// <summary>
        /// Capability flags for the toolbar; only this assembly can set the has* values, while
        /// isEnabled and CameraFQID stay publicly writable.
        /// </summary>
        public class ToolBarMessageData
        {
            public bool isEnabled { get; set; }
            public FQID CameraFQID { get; set; }
            public bool hasMic { get; internal set; }
            public bool hasAutoDome { get; internal set; }
            public bool hasAutoTrackerStatus { get; internal set; }
            public bool hasPtz { get; internal set; }
            public bool hasWiper { get; internal set; }
            public bool hasWasher { get; internal set; }
            public bool hasMicLight { get; internal set; }
            public bool hasIRLight { get; internal set; }
            public bool hasObjects { get; internal set; }
            public bool hasCarsProperty { get; internal set; }
            public bool hasITracker { get; internal set; }
            public bool hasAttributes { get; internal set; }
            public DrawRulesState rulesDisplay { get; internal set; }
            public EVCD_TrackerStateMode trackerState { get; internal set; }
            public bool hasPanoramic { get; internal set; }
            public EVCD_AutoFocusState autoFocusState { get; internal set; }
        }



        private static Image _treeNodeImage;

        /// <summary>
        /// These identifiers name the plug-in and its parts to the client, so they should stay
        /// unchanged between builds.
        /// </summary>
        internal static Guid FenmeFenPluginId = new Guid("8882a72b-4005-4d22-973a-df45aa37ef53");
        internal static Guid FenmeFenKind = new Guid("55a1541e-445b-4841-bfa3-e7b3ede64c37");
        internal static Guid FenmeFenViewItemPlugin = new Guid("76f1f4d3-2305-4db3-8d82-4b705561cb1e");
        internal static Guid FenmeFenOptionsDialog = new Guid("02159da5-1364-455c-ac14-eece81aa0b81");
        internal static Guid FenmeFenBackgroundPlugin = new Guid("de5227bf-be9e-4e78-9765-be0977f20042");
        internal static Guid FenmeFenViewItemToolbarId = new Guid("fc984ba8-839a-4fed-b62b-5518c2f7a8f3");
        internal static Guid FenmeFenActionKind = new Guid(@"7456ABCF-D3A2-48EB-8D67-74569792293E");
        internal static Guid FenmeFenActionBackgroundPlugin = new Guid(@"7577F29E-3960-4C4B-92F7-0C305DA1A8CF");
        internal static string _LogFileName = "";

        private ActionManager _actionManager;


        /// <summary>
        /// Identification of the plug-in.
        /// </summary>
        public override Guid Id
        {
            get
            {
                return FenmeFenPluginId;
            }
        }

        /// <summary>
        /// Identification of the tree that the plug-in adds its sidebar to.
        /// </summary>
        public override Guid SharedNodeId
        {
            get
            {
                return Ixdalin.Dralevo.CommonMilestone.Guids.IxdalinSharedNodeId;
            }
        }

        /// <summary>
        /// Texts that identifies the messages that the plugin understands.
        /// </summary>
        public override List<string> PluginDefinedMessageIds
        {
            get
            {
                return _messageIdStrings;
            }
        }

        /// <summary>
        /// List of tools to be included in the siderail.
        /// </summary>
        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get { return _sidePanelPlugins; }
        }

        /// <summary>
        /// Should the plugin be included when a user creates a export for another user.
        /// </summary>
        public override bool IncludeInExport
        {
            get { return false; }
        }

        /// <summary>
        /// The name used for this plug-in.
        /// </summary>
        public override string Name
        {
            get { return StaticName; }
        }

        /// <summary>
        /// The name used for this plug-in.
        /// </summary>
        public static string StaticName
        {
            get { return "Ixdalin Enhanced Metadata"; }
        }

        /// <summary>
        /// The manufacturer of the plug-in.
        /// </summary>
        public override string Manufacturer
        {
            get { return Ixdalin.Dralevo.Common.Strings.CompanyName; }
        }

        /// <summary>
        /// Version string
        /// </summary>
        public override string VersionString
        {
            get { return Ixdalin.Dralevo.CommonMilestone.Version.VersionInfo.GetVersionString(Assembly.GetExecutingAssembly()); }
        }

        internal static Image TreeNodeImage
        {
            get { return _treeNodeImage; }
        }

        /// <summary>
        /// Icon to be used on the Plug-ins tab in the Options dialog.
        /// </summary>
        public override System.Drawing.Image Icon
        {
            get { return Resources.ixdalin_logo; }
        }

        /// <summary>
        /// Definition of which ViewItemWpfUserControl generated by ViewItemManager is to be used in the client.
        /// Unique identifier of the plug-in/ViewItem in the system.
        /// </summary>
        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get { return _viewItemPlugin; }
        }

        /// <summary>
        /// Exports the BIT settings to be used on client side
        /// </summary>
        /// <param name="exportParameters"></param>
        /// <returns></returns>
        public override ExportManager GenerateExportManager(ExportParameters exportParameters)
        {
            return new BITExportManager(exportParameters);
        }

        /// <summary>
        /// Definition of which OptionsDialogPlugin are to be used in the client.
        /// </summary>
        [Obsolete]
        public override List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get { return _optionsDialogPlugins; }
        }

        /// <summary>
        /// Tell the client that the system wants some background processing to be done by the plugin
        /// </summary>
        public override List<BackgroundPlugin> BackgroundPlugins
        {
            // Logs every time the client reads this property, not just once.
            get {
                EnvironmentManager.Instance.Log(false, BCA_Definition.StaticName, "Checking for Background ...");
                return _backgroundPlugins; 
            }
        }

        /// <summary>
        /// Definition of a WorkSpacePlugin are to be used in the client.
        /// </summary>
        public override List<WorkSpacePlugin> WorkSpacePlugins
        {
            get { return _workSpacePlugins; }
        }

        /// <summary>
        /// Definition of ViewItemToolbarPlugin are to be used in the client.
        /// </summary>
        public override List<ViewItemToolbarPlugin> ViewItemToolbarPlugins
        {
            get { return _viewItemToolbarPlugins; }
        }

        /// <summary>
        /// Access to the action manager which can execute actions from rules.
        /// </summary>
        public override ActionManager ActionManager
        {
            get { return _actionManager; }
        }

        /// <summary>
        /// Runs once, before first use of the type, so the assembly name is logged ahead of any
        /// Init call.
        /// </summary>
        static BCA_Definition()
        {
            string assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            EnvironmentManager.Instance.Log(false, BCA_Definition.StaticName, "Init: " + assemblyName);
        }

        /// <summary>
        /// Toolbar, background and options plug-ins are registered only when running inside the
        /// Smart Client; other environments go straight to base.Init with empty lists.
        /// </summary>
        [Obsolete]
        public override void Init()
        {
            EnvironmentManager.Instance.Log(false, "Ixdalin Enhanced Metadata", "Environment ...");
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {// client
                // Reads the version of the hosting executable, not of this plug-in assembly.
                FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule.FileName);
                // On an older client the early return skips both plug-in registration and
                // base.Init, so nothing of this plug-in becomes active.
                if (IsBelow2024R1(fvi.ProductVersion))
                {
                    var smVersionError = $"The {StaticName} requires Smart Client 2024 R1 or later. " +
                        $"Current version is {fvi.ProductVersion}";
                    MessageBox.Show(smVersionError, "Incompatible Smart Client Version",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    EnvironmentManager.Instance.Log(true, StaticName + ": Main", $"Incompatible Smart Client Version: {fvi.ProductVersion}");
                    return;
                }

                // Registration has to finish before base.Init and before the client reads the
                // plug-in lists.
                _viewItemToolbarPlugins.Add(new ToolbarPluginTracker());
                _viewItemToolbarPlugins.Add(new ToolbarPluginMICAcessories());
                _viewItemToolbarPlugins.Add(new ToolbarPluginObjectProp());
                _viewItemToolbarPlugins.Add(new ToolbarPluginDrawRules());
                _viewItemToolbarPlugins.Add(new ToolbarPluginAutoFocus());

                _backgroundPlugins.Add(new BIT_Background());
                _optionsDialogPlugins.Add(new BIT_OptionsDialogPlugin());

            }

            base.Init();
        }

        /// <summary>
        /// Compare the current Smart Client version to the minimum requirement,
        /// Smart Client 2024 R1 (product version 24.x.y.z).
        /// </summary>
        /// <param name="productVersion">The product version string,
        ///     typically from FileVersionInfo.ProductVersion.</param>
        /// <returns>True if the major version is less than 24 or the string
        ///     cannot be parsed; false otherwise.</returns>
        public static bool IsBelow2024R1(string productVersion)
        {
            // An unknown version counts as too old, so a missing or malformed string blocks
            // loading.
            if (productVersion == null)
            {
                return true;
            }

            var parts = productVersion.Split('.');
            if (parts.Length < 2)
            {
                return true;
            }

            int major, minor;
            if (!int.TryParse(parts[0], out major) || !int.TryParse(parts[1], out minor))
            {
                return true;
            }

            return major < 24;
        }

        /// <summary>
        /// Clears only the lists that Init and the client fill. Message ids, security actions and
        /// view item plug-ins are left as they are.
        /// </summary>
        [Obsolete]
        public override void Close()
        {
            _itemNodes.Clear();
            _sidePanelPlugins.Clear();
            _optionsDialogPlugins.Clear();
            _backgroundPlugins.Clear();
            _workSpacePlugins.Clear();
            _viewItemToolbarPlugins.Clear();
        }

        /// <summary>
        /// Access a list of permissions that can be set for roles in the system.
        /// Actually only used for permissions in the System so not SecurityActionCategory.ClientPlugin.
        /// </summary>
        public override List<SecurityAction> SecurityActions
        {
            get { return _securityActions; }
            // Assignments are discarded, so the list this class creates is always the one
            // returned.
            set { }
        }


        internal static string SetViewItemBackgroundColor = "FenmeFen.SetViewItemBackgroundColor";
        internal static string ViewItemBackgroundColorChanged = "FenmeFen.ViewItemBackgroundColorChanged";


        private static void MilestoneMessageBox(Window owner, string title, string header, string message)
        {
            VideoOSMessageBox.Show(owner, title, header, message, VideoOSMessageBox.Buttons.OK, VideoOSMessageBox.ResultButtons.DefaultIndex1);
        }


        /// <summary>
        /// Show message box, falling back to a standard message box on error
        /// </summary>
        /// <param name="owner">The owner window</param>
        /// <param name="title">The title of the message</param>
        /// <param name="header">The header of the message</param>
        /// <param name="message">Details of the message</param>
        public static void IxdalinMessageBox(Window owner, string title, string header, string message)
        {
            try 
            { 
                MilestoneMessageBox(owner, title, header, message);
            }
            catch (Exception)
            {
                MessageBox.Show(owner, message, header, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }

    /// <summary>
    /// The general data structure of the messages between than plugin and the workspace.
    /// </summary>
    public class RCPPMessageData
    {
        public string command { get; set; }
        public FQID CameraFQID { get; set; }
        public FQID ServerFQID { get; set; }
    }
}
