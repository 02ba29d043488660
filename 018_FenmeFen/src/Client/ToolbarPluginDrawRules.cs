using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace FenmeFen.Client
{
    /// <summary>
    /// Toolbar plugin for the rules display button, placed on camera view items in both Live and
    /// Playback.
    /// </summary>
    class ToolbarPluginDrawRules : ViewItemToolbarPlugin
    {
        /// <summary>
        /// This Id is the same value used by the accessories and object properties plugins.
        /// </summary>
        static readonly Guid PluginId = new Guid("FC698CAF-0503-4FC7-87BA-CE9D3212D7D8");

        public override Guid Id
        {
            get { return PluginId; }
        }

        public override string Name
        {
            get { return "Shown DrawRules toolbar plugin"; }
        }

        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode
        {
            // AlwaysInOverflow keeps this button in the overflow menu, never on the main toolbar.
            get { return ToolbarPluginOverflowMode.AlwaysInOverflow; }
        }

        public override void Init()
        {
            // Register this plugin for the PTZ view items toolbar.
            // Use the ViewItemIds to specify the type of ViewItems.
            ViewItemToolbarPlaceDefinition.ViewItemIds =
                new System.Collections.Generic.List<Guid> { ViewAndLayoutItem.CameraBuiltinId };
            // Listing both workspaces makes the button available in Live and in Playback.
            ViewItemToolbarPlaceDefinition.WorkSpaceIds =
                new System.Collections.Generic.List<Guid> { ClientControl.LiveBuildInWorkSpaceId, ClientControl.PlaybackBuildInWorkSpaceId };
            ViewItemToolbarPlaceDefinition.WorkSpaceStates =
                new System.Collections.Generic.List<VideoOS.Platform.WorkSpaceState> { VideoOS.Platform.WorkSpaceState.Normal };
        }

        public override void Close()
        { }

        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            return new RulesToolbarInstance();
        }
    }
}
