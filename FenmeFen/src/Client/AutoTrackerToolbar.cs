/*
 * Adds an auto-tracking button to camera tiles in the Live workspace and keeps it in step with the
 * shared per-camera capability table in BIT_Background. ToolbarPluginTracker places the button and
 * makes one AutoTrackerToolbarInstance per tile. Init records the camera's PTZ status in the table
 * and subscribes to the "BIT.ToolBar" and theme-change messages. Each "BIT.ToolBar" message for
 * the tile's camera reads the table entry, shows the button only when the camera has both PTZ and
 * a tracker, and writes the entry back. Activate builds a mode menu from that entry, and Close
 * drops the three subscriptions.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using static FenmeFen.BCA_Definition;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI.Controls;
using System.Reflection;
using FenmeFen.Background;
using System.Windows.Forms;
using FenmeFen.Properties;
using FenmeFen.Translation;

namespace FenmeFen.Client
{
    class ToolbarPluginTracker : ViewItemToolbarPlugin
    {
        static readonly Guid PluginId = new Guid("46bd54ee-fec6-441e-ae63-ef4204dd55d5");

        public override Guid Id
        {
            get { return PluginId; }
        }

        public override string Name
        {
            get { return "Toggles autotracker functionality"; }
        }

        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode
        {
            // AsNeeded keeps the button on the tile toolbar and moves it into the overflow only
            // when space runs out, unlike the other plugins here, which are always in the
            // overflow.
            get { return ToolbarPluginOverflowMode.AsNeeded; }
        }

        public override void Init()
        {
            // Register this plugin for the PTZ view items toolbar.
            // Use the ViewItemIds to specify the type of ViewItems.
            ViewItemToolbarPlaceDefinition.ViewItemIds =
                new List<Guid> { ViewAndLayoutItem.CameraBuiltinId };
            // Only the Live workspace is listed, so unlike the rules and accessories buttons this
            // one does not appear in Playback.
            ViewItemToolbarPlaceDefinition.WorkSpaceIds =
                new List<Guid> { ClientControl.LiveBuildInWorkSpaceId };
            ViewItemToolbarPlaceDefinition.WorkSpaceStates =
                new List<WorkSpaceState> { WorkSpaceState.Normal };
        }

        public override void Close() { }

        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // A new instance per call, so each tile keeps its own view item, window and received
            // state.
            return new AutoTrackerToolbarInstance();
        }
    }

    partial class AutoTrackerToolbarInstance : ViewItemToolbarPluginInstance
    {
        /// <summary>
        /// Set by Init; together they let FindCurrentCamera resolve the camera this button belongs
        /// to, and ToolBar reads the table only while both are set.
        /// </summary>
        private Item _viewItemInstance;
        private Item _window;

        public override void Init(Item viewItemInstance, Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;

            // Initially, hide this toolbar button.
            Visible = false;
            // Visible and Enabled stay false until a "BIT.ToolBar" message confirms PTZ and
            // tracker support for this camera.
            Enabled = false;

            // This ViewItem toolbar is initially hidden.

            // A language dependent tooltip for displaying on the ViewItem toolbar plugin button.
            Title = Strings.MICAutoTrackingTitle;
            // A language dependent tooltip for displaying on the ViewItem toolbar plugin button.
            Tooltip = Strings.MICAutoTrackingToolTip;
            // The icon follows the client theme at load time; HandleThemeChangeLight repeats the
            // same choice.
            if (ClientControl.Instance.Theme.ThemeType == VideoOS.Platform.Client.ThemeType.Dark)
            {
                IconSource = new VideoOSIconUriSource

                {
                    Uri = new Uri("pack://application:,,," + "/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/dark_p1.png")
                };
            }
            else
            {
                IconSource = new VideoOSIconUriSource

                {
                    Uri = new Uri("pack://application:,,," + "/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/light_p1.png")
                };
            }

            // This runs on the ToolBarMessageData created with the field, before any message
            // arrives: the PTZ status is stored in it and then handed to addorupdateCapa under the
            // same camera, so a later ToolBar lookup finds hasPtz already set.
            _received.hasPtz = BIT_Background.Get_PTZStatusFQID(BIT_Background.FindCurrentCamera(_viewItemInstance, _window));

            // update the value in the capability hashmap
            // this is done directly when the toolbar is loaded.
            BIT_Background.addorupdateCapa(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), _received);

            // the main toolbar message receiver
            _toolBarReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(ToolBar),
                new MessageIdFilter("BIT.ToolBar"));

            // following two message receiver is for theme change
            _themeChangeObjLight = EnvironmentManager.Instance.RegisterReceiver(
            new MessageReceiver(HandleThemeChangeLight), new MessageIdFilter("BIT.ThemeChange.Light"));

            // The two theme receivers answer separate message ids; Light re-checks the client
            // theme, while Dark sets the dark icon without checking.
            _themeChangeObjDark = EnvironmentManager.Instance.RegisterReceiver(
            new MessageReceiver(HandleThemeChangeDark), new MessageIdFilter("BIT.ThemeChange.Dark"));
        }
        /// <summary>
        /// The registration handles are kept as fields, so that Close can unregister the receivers.
        /// </summary>
        private object _toolBarReceiver;
        private object _themeChangeObjLight;
        private object _themeChangeObjDark;

        // handles the theme change for Light theme
        private object HandleThemeChangeLight(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            // The Light message does not force the light icon: the theme is read again, so a
            // client that is still dark keeps the dark icon.
            if (ClientControl.Instance.Theme.ThemeType == VideoOS.Platform.Client.ThemeType.Dark)
            {
                IconSource = new VideoOSIconUriSource

                {
                    Uri = new Uri("pack://application:,,," + "/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/dark_p1.png")
                };
            }
            else
            {
                IconSource = new VideoOSIconUriSource

                {
                    Uri = new Uri("pack://application:,,," + "/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/light_p1.png")
                };
            }
            return null;
        }

        // handles the theme change for Dark theme
        private object HandleThemeChangeDark(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            IconSource = new VideoOSIconUriSource

            {
                Uri = new Uri("pack://application:,,," + "/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/dark_p1.png")
            };
            return null;
        }

        /// <summary>
        /// Responds to the MessageId recieved from OutBoundHandler #_message.MessageId = "BIT.ToolBar"
        /// enables or disables the toolbar functionality
        /// </summary>
        /// <param name="message"></param>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        private ToolBarMessageData _received = new ToolBarMessageData();
        /// <summary>
        /// Replaces _received with the table entry for this tile's camera, or with null on a miss,
        /// since TryGetValue leaves its out value at the default; a null entry makes the rest a
        /// no-op. The button changes only when the message's camera matches this tile's. The entry
        /// is written back whenever the data is ToolBarMessageData and an entry was found.
        /// </summary>
        private object ToolBar(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            try
            {

                // to avoid race condition in client when developing cross platege
                if (_viewItemInstance != null && _window != null)
                {
                    BIT_Background._cameraCapaLookUptable.TryGetValue(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), out _received);
                }
                if (message.Data is ToolBarMessageData data && _received != null)
                {

                    // is FQID of the current ViewItem matching the message FQID
                    if (data.CameraFQID.EqualGuids(BIT_Background.FindCurrentCamera(_viewItemInstance, _window)))
                    {
                        // Example: an entry with hasPtz true and a message with hasITracker true
                        // shows the button and copies the tracker flag and state into the entry.
                        // If hasPtz is false, or the message lacks the tracker, the button is
                        // hidden and the entry's tracker fields stay as they were.
                        if (_received.hasPtz == true && data.hasITracker == true) // this toggles whether to show ui tools or not
                        {
                            Visible = true;
                            Enabled = true;
                            _received.hasITracker = true;
                            _received.trackerState = data.trackerState;


                        }
                        else
                        {
                            Visible = false;
                            Enabled = false;
                        }
                    }
                    // update the value in the capability hashmap
                    BIT_Background.addorupdateCapa(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), _received);
                }
            }
            catch (Exception)
            {
                // Any exception while reading or matching leaves the button hidden and disabled.
                Visible = false;
                Enabled = false;
            }
            return null;
        }


        public override void Activate()
        {
            // _received is null after a ToolBar call that found no table entry; nothing is shown
            // then.
            if (_received == null)
            {
                return;
            }

            // The menu is rebuilt on every click, so its check marks reflect the trackerState that
            // ToolBar last copied in.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.ShowCheckMargin = true;


            // The Off, Auto and Click items are added only when hasITracker is true; otherwise the
            // strip is shown with no items.
            if (_received.hasITracker == true)
            {
                ToolStripMenuItem offMenu = new ToolStripMenuItem(Strings.MICAutoTrackingOff, Resources.off, offMenu_Click);
                ToolStripMenuItem autoMenu = new ToolStripMenuItem(Strings.MICAutoTrackingAuto, Resources.auto, autoMenu_Click);
                ToolStripMenuItem clickMenu = new ToolStripMenuItem(Strings.MICAutoTrackingClick, Resources.click, clickMenu_Click);
                // At most one item is checked, the one whose mode equals trackerState; a state
                // matching none of the three leaves all three unchecked.
                if (_received.trackerState == EVCD_TrackerStateMode.e_autotracking_off_mode)
                {
                    offMenu.Checked = true;
                }
                if (_received.trackerState == EVCD_TrackerStateMode.e_autotracking_auto_mode)
                {
                    autoMenu.Checked = true;
                }
                if (_received.trackerState == EVCD_TrackerStateMode.e_autotracking_click_mode)
                {
                    clickMenu.Checked = true;
                }
                menu.Items.Add(offMenu);
                menu.Items.Add(autoMenu);
                menu.Items.Add(clickMenu);
            }

            menu.Show(Cursor.Position, ToolStripDropDownDirection.AboveRight);
        }

        public override void Close()
        {
            // Uses the handles stored in Init, so none of the three handlers is called for this
            // tile after it closes.
            EnvironmentManager.Instance.UnRegisterReceiver(_toolBarReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangeObjLight);
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangeObjDark);
        }
    }
}
