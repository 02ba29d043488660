/*
 * Adds a "PTZ Presets" button to the toolbar of this plugin's own view item in the Live and
 * Playback workspaces. ToolbarPluginPresets limits where the button is placed in its Init and
 * creates a new BDewaping_ToolbarPreset each time it is asked for one. Each instance shows a light
 * or dark icon that matches the client theme. It updates that icon through a theme-change receiver
 * that it registers in Init and releases in Close. On Activate it broadcasts a named message that
 * carries the cursor's screen position, so the receiver of that message knows where the button was
 * used.
 */
using System;
using System.Collections.Generic;
using WelriZa.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace WelriZa.Client
{
    /// <summary>
    /// One of these exists for each generated toolbar button. Init must run before Close, because
    /// Close unregisters the receiver that Init stored.
    /// </summary>
    internal class BDewaping_ToolbarPreset : ViewItemToolbarPluginInstance
    {
        #region Private Fields

        private Item _viewItemInstance;
        private Item _window;
        /// <summary>
        /// Token returned by RegisterReceiver. Close hands it back to UnRegisterReceiver and then
        /// clears it, after which the theme handler no longer runs.
        /// </summary>
        private object _themeChangedReceiver;
        private object _ResponseMessageParser;
        private BDewarping_ViewItemManager _viewItemManager;

        #endregion Private Fields

        #region Public Methods

        public override void Init(Item viewItemInstance, Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;

            Title = "PTZ Presets";
            Tooltip = "Select dewarping presets";

            // A Light theme gets the plain icon and every other theme type gets the _d icon.
            // ThemeChangedIndicationHandler repeats the same test so the icon follows later theme
            // switches.
            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Light)
            {
                Icon = Resources.PTZ;
            }
            else
            {
                Icon = Resources.PTZ_d;
            }

            // The MessageIdFilter lets only theme-changed indications reach the handler.
            _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(
                ThemeChangedIndicationHandler,
                new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
        }

        public override void Activate()
        {
            // Cursor.Position is in screen coordinates and is read at the moment Activate runs,
            // not at a position inside the view item.
            System.Drawing.Point point = System.Windows.Forms.Cursor.Position;
            // The message id text is the only link between this sender and its receiver, so both
            // sides must use exactly the same string.
            Message msg = new VideoOS.Platform.Messaging.Message("WelriZa.Client.BDewarping_Toolbar.ptz_preset_context", point);
            EnvironmentManager.Instance.SendMessage(msg);
        }

        /// <summary>
        /// Called when the plugin is closing down...
        /// </summary>
        public override void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
            _themeChangedReceiver = null;
        }

        /// <summary>
        /// Notification that the theme has been changed by the client user.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private object ThemeChangedIndicationHandler(Message message, FQID destination, FQID source)
        {
            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Light)
            {
                Icon = Resources.PTZ;
            }
            else
            {
                Icon = Resources.PTZ_d;
            }

            // The handler has no reply to give, so it returns null.
            return null;
        }

        #endregion Public Methods
    }

    internal class ToolbarPluginPresets : ViewItemToolbarPlugin
    {
        #region Private Fields

        /// <summary>
        /// Fixed identity of this toolbar plugin. It must not collide with the Guid of any other
        /// toolbar plugin, such as the snapshot plugin.
        /// </summary>
        private static readonly Guid PluginId = new Guid("36088E6C-26E4-41B1-9620-EB24EFAD3B08");

        #endregion Private Fields

        #region Public Properties

        public override Guid Id => PluginId;

        public override string Name => "Provides PTZ preset access";

        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode => ToolbarPluginOverflowMode.InDropdown;

        #endregion Public Properties

        #region Public Methods

        public override void Init()
        {
            // Places the button only on view items of this plugin's own kind.
            ViewItemToolbarPlaceDefinition.ViewItemIds = new List<Guid> { BDewarping_Definition.WelriZaViewItemPlugin };

            ViewItemToolbarPlaceDefinition.WorkSpaceIds = new List<Guid> { ClientControl.LiveBuildInWorkSpaceId,
                ClientControl.PlaybackBuildInWorkSpaceId};

            // Normal is the only state listed, so the button is placed only when the workspace is
            // in that state.
            ViewItemToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal };
        }

        public override void Close()
        { }

        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // Creates a new instance on every call, so each button keeps its own icon and its own
            // theme receiver.
            return new BDewaping_ToolbarPreset();
        }

        #endregion Public Methods
    }
}
