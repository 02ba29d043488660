/*
 * Registers the object-properties button for camera tiles in the Live and Playback workspaces, in
 * the Normal workspace state only, always in the overflow menu. It creates one
 * ObjectPropToolbarInstance per call.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace FenmeFen.Client
{
    class ToolbarPluginObjectProp : ViewItemToolbarPlugin
    {
        static readonly Guid PluginId = new Guid("FC698CAF-0503-4FC7-87BA-CE9D3212D7D8");

        public override Guid Id
        {
            get { return PluginId; }
        }

        public override string Name
        {
            get { return "Show Object Properties toolbar plugin"; }
        }

        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode
        {
            get { return ToolbarPluginOverflowMode.AlwaysInOverflow; }
        }

        public override void Init()
        {
            // Register this plugin for the PTZ view items toolbar.
            // Use the ViewItemIds to specify the type of ViewItems.
            ViewItemToolbarPlaceDefinition.ViewItemIds =
                new System.Collections.Generic.List<Guid> { ViewAndLayoutItem.CameraBuiltinId };

            // Only these two built-in workspaces are listed, so no other workspace gets this
            // button.
            ViewItemToolbarPlaceDefinition.WorkSpaceIds =
                new System.Collections.Generic.List<Guid> { ClientControl.LiveBuildInWorkSpaceId, ClientControl.PlaybackBuildInWorkSpaceId };

            ViewItemToolbarPlaceDefinition.WorkSpaceStates =
                new System.Collections.Generic.List<VideoOS.Platform.WorkSpaceState> { VideoOS.Platform.WorkSpaceState.Normal };
        }

        public override void Close()
        { }

        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // A fresh instance on each call, so this plugin class keeps nothing shared between
            // tiles.
            return new ObjectPropToolbarInstance();
        }
    }
}
