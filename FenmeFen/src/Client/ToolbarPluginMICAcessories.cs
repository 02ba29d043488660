/*
 * Registers the accessories button for camera tiles in the Live and Playback workspaces, in the
 * Normal state only, and always places it inside the overflow menu. All visible behaviour lives in
 * MICAccessoriesToolbarInstance, one per tile.
 */
using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using static FenmeFen.BCA_Definition;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI.Controls;
using FenmeFen.Background;
using System.Windows.Forms;
using FenmeFen.Properties;
using FenmeFen.Translation;

namespace FenmeFen.Client
{
    class ToolbarPluginMICAcessories : ViewItemToolbarPlugin
    {
        static readonly Guid PluginId = new Guid("71E56AAA-772D-46DB-A7C0-9275EB66732D");

        public override Guid Id
        {
            get { return PluginId; }
        }

        public override string Name
        {
            get { return "Acessories Wiper"; }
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

            // Playback is listed as well as Live, so the accessories menu is offered while viewing
            // recordings too.
            ViewItemToolbarPlaceDefinition.WorkSpaceIds =
                new System.Collections.Generic.List<Guid> { ClientControl.LiveBuildInWorkSpaceId, ClientControl.PlaybackBuildInWorkSpaceId };

            ViewItemToolbarPlaceDefinition.WorkSpaceStates =
                new System.Collections.Generic.List<VideoOS.Platform.WorkSpaceState> { VideoOS.Platform.WorkSpaceState.Normal };
        }

        public override void Close()
        { }

        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // Each call yields a separate instance, so per-tile state such as the last menu and
            // the receiver handle is not shared between tiles.
            return new MICAccessoriesToolbarInstance();
        }
    }
}
