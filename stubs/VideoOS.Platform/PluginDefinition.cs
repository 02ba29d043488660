// Stand-in for the host SDK (VideoOS.Platform): the base of a plug-in that the host loads; the
// host calls Init and then reads the lists Init filled.
using System;
using System.Collections.Generic;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.RuleAction;

namespace VideoOS.Platform
{
    /// <summary>
    /// Gives a subclass defaults to override: Init and Close do nothing, and most members yield
    /// null, false, an empty string or an empty collection, where each list getter builds a new
    /// list per read, so items added to a returned list are lost; only SecurityActions keeps one
    /// settable list.
    /// </summary>
    public abstract class PluginDefinition
    {
        public abstract Guid Id { get; }
        public abstract string Name { get; }
        public virtual Guid SharedNodeId => Guid.Empty;
        public virtual string Manufacturer => "";
        public virtual string VersionString => "";
        public virtual System.Drawing.Image Icon => null;
        public virtual bool IncludeInExport => false;
        public virtual List<string> PluginDefinedMessageIds => new List<string>();
        public virtual List<SidePanelPlugin> SidePanelPlugins => new List<SidePanelPlugin>();
        public virtual List<ViewItemPlugin> ViewItemPlugins => new List<ViewItemPlugin>();
        public virtual List<OptionsDialogPlugin> OptionsDialogPlugins => new List<OptionsDialogPlugin>();
        public virtual List<BackgroundPlugin> BackgroundPlugins => new List<BackgroundPlugin>();
        public virtual List<WorkSpacePlugin> WorkSpacePlugins => new List<WorkSpacePlugin>();
        public virtual List<ViewItemToolbarPlugin> ViewItemToolbarPlugins => new List<ViewItemToolbarPlugin>();
        public virtual List<SecurityAction> SecurityActions { get; set; } = new List<SecurityAction>();
        public virtual ActionManager ActionManager => null;

        public virtual ExportManager GenerateExportManager(ExportParameters exportParameters)
        {
            return null;
        }

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }

        public virtual IEnumerable<VideoOS.Platform.Search.SearchUserControlsPlugin> SearchUserControlsPlugins => new List<VideoOS.Platform.Search.SearchUserControlsPlugin>();
        public virtual System.Collections.ObjectModel.Collection<SettingsPanelPlugin> SettingsPanelPlugins => new System.Collections.ObjectModel.Collection<SettingsPanelPlugin>();
        public virtual IEnumerable<VideoOS.Platform.Search.SearchAgentPlugin> SearchAgentPlugins => new List<VideoOS.Platform.Search.SearchAgentPlugin>();
        public virtual string SharedNodeName => "";
        public virtual List<ItemNode> ItemNodes => new List<ItemNode>();
        public virtual ICollection<TabPlugin> TabPlugins => new List<TabPlugin>();

        public virtual Admin.AdminPlacementHint AdminPlacementHint => Admin.AdminPlacementHint.Root;

        /// <summary>The control shown for the plug-in's node in the tree; none by default.</summary>
        public virtual System.Windows.Forms.UserControl GenerateUserControl() => null;

        public virtual bool UserControlFillEntirePanel => false;
    }
}
