using System;
using System.Collections.Generic;
using WelriZa.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace WelriZa.Client
{
    /// <summary>
    /// Toolbar button that asks the view item to take a snapshot.
    /// </summary>
    internal class BDewaping_ToolbarSnapshot : ViewItemToolbarPluginInstance
    {
        #region Private Fields

        private Item _viewItemInstance;
        private Item _window;
        private object _themeChangedReceiver;

        #endregion Private Fields

        #region Public Methods

        public override void Init(Item viewItemInstance, Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;

            Title = "Snapshot";
            Tooltip = "Take a snapshot";

            // Same light/dark icon choice as the preset button, repeated on theme change.
            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Light)
            {
                Icon = Resources.Snapshot;
            }
            else
            {
                Icon = Resources.Snapshot_d;
            }

            // Handle kept for Close; without unregistering, theme messages would still reach a
            // closed instance.
            _themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(
                ThemeChangedIndicationHandler,
                new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
        }

        public override void Activate()
        {
            System.Drawing.Point point = System.Windows.Forms.Cursor.Position;
            // The message name is the contract with the receiver; both sides must use the same
            // string.
            Message msg = new VideoOS.Platform.Messaging.Message("WelriZa.Client.BDewarping_Toolbar.snapshot", point);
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
                Icon = Resources.Snapshot;
            }
            else
            {
                Icon = Resources.Snapshot_d;
            }

            return null;
        }

        #endregion Public Methods
    }

    /// <summary>
    /// The toolbar plugin groups action related to the view item while the toolbar is in PushPane or Floating mode
    /// When the toolbar button is pressed, it generates an instance of ViewItemToolbarPluginInstance.
    /// It is not recommended to show a ViewItemWpfUserControl directly on the WPF Pane (Window), but let the
    /// ViewItemToolbarPluginInstance generate the ViewItemWpfUserControl...
    /// </summary>
    internal class ToolbarPluginSnapshot : ViewItemToolbarPlugin
    {
        #region Private Fields

        /// <summary>
        /// Fixed id identifying this toolbar plug-in; it must differ from the preset button's id.
        /// </summary>
        private static readonly Guid PluginId = new Guid("10120DEF-7D24-4155-967A-714E59B35C91");

        #endregion Private Fields

        #region Public Properties

        public override Guid Id => PluginId;

        public override string Name => "Provides a snapshot";

        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode => ToolbarPluginOverflowMode.InDropdown;

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        ///  Decide which ViewItemPlugin you'd like to group action.
        ///  Decide which WorkSpace this Plugin function can work; Live or Playback mode.
        /// </summary>
        public override void Init()
        {
            ViewItemToolbarPlaceDefinition.ViewItemIds = new List<Guid> { BDewarping_Definition.WelriZaViewItemPlugin };

            ViewItemToolbarPlaceDefinition.WorkSpaceIds = new List<Guid> { ClientControl.LiveBuildInWorkSpaceId,
                ClientControl.PlaybackBuildInWorkSpaceId };

            ViewItemToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal };

            // Unlike the preset plug-in, this one also registers for the client's automatic
            // theming.
            ClientControl.Instance.RegisterUIControlForAutoTheming(this);
        }

        public override void Close()
        { }

        /// <summary>
        /// Each time an end user presses a ToolbarButton, an instance of the ToolbarPluginInstance is
        /// created so that the user implementation can have separate data context for multiple instances...
        /// </summary>
        /// <returns></returns>
        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            return new BDewaping_ToolbarSnapshot();
        }

        #endregion Public Methods
    }
}
