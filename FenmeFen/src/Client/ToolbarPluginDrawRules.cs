/*
 * Registers the rules-display button for camera tiles in both the Live and Playback workspaces, in
 * the Normal workspace state only. It gives each tile its own RulesToolbarInstance, which toggles
 * the per-camera rulesDisplay flag in the shared capability table.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace FenmeFen.Client
{
    class ToolbarPluginDrawRules : ViewItemToolbarPlugin
    {
        static readonly Guid PluginId = new Guid("DB1705F2-F0A3-43ED-B7DC-56856F037DE3");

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
            // AlwaysInOverflow places the button in the tile toolbar's overflow menu, never on the
            // bar itself.
            get { return ToolbarPluginOverflowMode.AlwaysInOverflow; }
        }

        public override void Init()
        {
            // Register this plugin for the PTZ view items toolbar.
            // Use the ViewItemIds to specify the type of ViewItems.
            ViewItemToolbarPlaceDefinition.ViewItemIds =
                new System.Collections.Generic.List<Guid> { ViewAndLayoutItem.CameraBuiltinId };
            ViewItemToolbarPlaceDefinition.WorkSpaceIds =
                new System.Collections.Generic.List<Guid> { ClientControl.LiveBuildInWorkSpaceId, ClientControl.PlaybackBuildInWorkSpaceId };
            ViewItemToolbarPlaceDefinition.WorkSpaceStates =
                new System.Collections.Generic.List<VideoOS.Platform.WorkSpaceState> { VideoOS.Platform.WorkSpaceState.Normal };
        }

        public override void Close()
        { }

        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // A new instance per call, so each tile keeps its own camera lookup and receiver
            // handle.
            return new RulesToolbarInstance();
        }
    }
}
