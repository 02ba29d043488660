/*
 * Adds an auto-focus entry to the overflow menu of camera view items in the live and playback
 * workspaces. The plugin class sets where the entry may appear and creates one instance per view
 * item. Each instance reads its camera's PTZ and panoramic flags in Init and stores them with
 * BIT_Background.addorupdateCapa. It then reacts to "BIT.ToolBar" messages by reloading that
 * record and showing or hiding itself. Activate builds a context menu from the record: range
 * refocus entries without PTZ, or focus-mode and near/far submenus with PTZ. Theme messages swap
 * the icon, and Close unregisters the three receivers Init registered.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using FenmeFen.Background;
using FenmeFen.Translation;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UI.Controls;
using ItemFindResult = VideoOS.Platform.EnvironmentManager.ItemFindResult;

namespace FenmeFen.Client
{
    internal class ToolbarPluginAutoFocus : ViewItemToolbarPlugin
    {
        private static readonly Guid PluginId = new Guid("627528A8-A8E4-47CE-B843-388A8D80C0D7");
        public override Guid Id => PluginId;
        public override string Name => "Show Auto Focus toolbar plugin";
        // Shows the Analytics Plugin options in the "overflow"-menu
        public override ToolbarPluginOverflowMode ToolbarPluginOverflowMode => ToolbarPluginOverflowMode.InOverflowOnly;

        /// <summary>
        /// Limits placement to built-in camera view items in the live and playback workspaces, and
        /// only while the workspace is in the Normal state.
        /// </summary>
        public override void Init()
        {
            //setup the ID's with the available PlaceDefinition interface
            ViewItemToolbarPlaceDefinition.ViewItemIds = new List<Guid> { ViewAndLayoutItem.CameraBuiltinId };
            ViewItemToolbarPlaceDefinition.WorkSpaceIds = new List<Guid> { ClientControl.LiveBuildInWorkSpaceId, ClientControl.PlaybackBuildInWorkSpaceId };
            ViewItemToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal };
        }
        public override void Close()
        {

        }
        /// <summary>
        /// Generate toolbar plugin instance for a Camera ViewItem
        /// </summary>
        /// <returns></returns>
        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // A new instance per call gives every camera view item its own capability record and
            // message receivers.
            return new AutoFocusToolbarInstance();
        }
    }
    internal partial class AutoFocusToolbarInstance : ViewItemToolbarPluginInstance
    {
        /// <summary>
        /// Together with _window, identifies the view item so BIT_Background.FindCurrentCamera can
        /// resolve the camera it shows.
        /// </summary>
        private Item _viewItemInstance;
        private Item _window;
        /// <summary>
        /// Capability record for the current camera; ToolBar replaces it through an out argument,
        /// which is why both ToolBar and Activate skip their work when it is null.
        /// </summary>
        private BCA_Definition.ToolBarMessageData _received = new BCA_Definition.ToolBarMessageData();
        private object _toolBarReceiver;
        public override void Init(Item viewItemInstance, Item window)
        {
            this._viewItemInstance = viewItemInstance;
            this._window = window;
            // The entry starts hidden and disabled; only a "BIT.ToolBar" message for this camera,
            // whose record is not panoramic, turns it on.
            Visible = false;
            Enabled = false;
            Title = Strings.AutoFocusTitel;
            Tooltip = Strings.AutoFocusToolTip;
            // The dark theme uses the icon without the _16 suffix, and every other theme uses the
            // _16 file.
            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark)
            {
                IconSource = new VideoOSIconUriSource
                {
                    Uri = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Ixdalin_IntelligentTracker.png")
                };
            }
            else
            {
                IconSource = new VideoOSIconUriSource
                {

                    Uri = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Ixdalin_IntelligentTracker_16.png")

                };
            }
            // The camera is looked up once per call; its flags are filled in before the record is
            // stored, so later table lookups find them set.
            _received.hasPtz = BIT_Background.Get_PTZStatusFQID(BIT_Background.FindCurrentCamera(this._viewItemInstance, this._window));
            _received.hasPanoramic = BIT_Background.Get_PanoCamera(BIT_Background.FindCurrentCamera(this._viewItemInstance, this._window));
            BIT_Background.addorupdateCapa(BIT_Background.FindCurrentCamera(this._viewItemInstance, this._window), _received);
            // The receiver handles returned here are kept in fields; Close unregisters them.
            _toolBarReceiver = EnvironmentManager.Instance.RegisterReceiver(
                ToolBar,
                    new MessageIdFilter("BIT.ToolBar"));
            // The two theme receivers change only the icon; neither touches the capability record.
            _themeChangeObjLight = EnvironmentManager.Instance.RegisterReceiver(
                HandleThemeChangeLight,
                    new MessageIdFilter("BIT.ThemeChange.Light"));
            _themeChangeObjDark = EnvironmentManager.Instance.RegisterReceiver(
                HandleThemeChangeDark,
                    new MessageIdFilter("BIT.ThemeChange.Dark"));
        }
        private object _themeChangeObjLight;
        private object _themeChangeObjDark;

        /// <summary>
        /// This handler does not force the light icon; it checks the current theme again and picks
        /// the icon the same way Init does.
        /// </summary>
        private object HandleThemeChangeLight(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            if (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark)
            {
                IconSource = new VideoOSIconUriSource
                {
                    Uri = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Ixdalin_IntelligentTracker.png")
                };
            }
            else
            {
                IconSource = new VideoOSIconUriSource
                {

                    Uri = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Ixdalin_IntelligentTracker_16.png")

                };
            }
            return null;
        }
        /// <summary>
        /// Sets the dark-theme icon unconditionally, whatever the client theme currently is.
        /// </summary>
        private object HandleThemeChangeDark(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            IconSource = new VideoOSIconUriSource
            {
                Uri = new Uri("pack://application:,,,/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/Ixdalin_IntelligentTracker.png")
            };
            return null;
        }
        /// <summary>
        /// Reloads this camera's record from the lookup table, then decides visibility when the
        /// message is a ToolBarMessageData for the same camera; returns null because no reply is
        /// sent.
        /// </summary>
        private object ToolBar(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            try
            {
                if (_viewItemInstance != null && _window != null)
                {
                    // The out argument overwrites the field, so the stored entry is used from here
                    // on.
                    BIT_Background._cameraCapaLookUptable.TryGetValue(
                        BIT_Background.FindCurrentCamera(_viewItemInstance, _window), out _received);
                }
                if (message.Data is BCA_Definition.ToolBarMessageData data && _received != null)
                {
                    // Messages naming another camera leave visibility unchanged, but the record is
                    // still written back below.
                    if (data.CameraFQID
                        .EqualGuids(BIT_Background.FindCurrentCamera(_viewItemInstance, _window)))
                    {
                        // It's the right device!
                        if (_received.hasPanoramic == false)
                        {
                            
                            Visible = true;
                            Enabled = true;
                        }
                        else
                        {
                            Visible = false;
                            Enabled = false;
                        }
                    }

                    // Writes the record back under the current camera even when the message was
                    // for a different camera.
                    BIT_Background.addorupdateCapa(BIT_Background.FindCurrentCamera(_viewItemInstance, _window),
                        _received);
                }
            }
            catch (Exception)
            {
                // Any exception during lookup or comparison hides and disables the entry instead
                // of leaving the handler.
                Visible = false;
                Enabled = false;
            }
            return null;

        }

        public override void Activate()
        {

            // Without a capability record no menu is built, so clicking does nothing.
            if (_received == null)
                return;
            // create ContextMenu
            ContextMenuStrip contextStrip = new ContextMenuStrip();
            contextStrip.ShowCheckMargin = true;
            // Without PTZ the menu offers only the local and full range refocus items; the check
            // margin is reserved, but neither item is checked.
            if (_received.hasPtz == false)
            {
                var local = new ToolStripMenuItem(Strings.AutoFocusToolLocal, null, LocalRangeRefocus_Click);
                var full = new ToolStripMenuItem(Strings.AutoFocusToolFull, null, FullRangeRefocus_Click);
                contextStrip.Items.Add(local);
                contextStrip.Items.Add(full);
                contextStrip.ShowImageMargin = false;
                contextStrip.ShowCheckMargin = true;
                // Opens at the mouse pointer, extending above and to the right, and returns before
                // the PTZ branch.
                contextStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveRight);
                return;
            }
            else
            {
                // PTZ cameras get two submenus: focus modes in the order one-push, auto, manual,
                // and near/far focus.
                var itemFocusMode = new ToolStripMenuItem(@"AutoFocus");
                itemFocusMode.DropDownItems.Add(Strings.DomeFocusToolOnePush, null, DomeFocusOnePush_Click);
                itemFocusMode.DropDownItems.Add(Strings.DomeFocusToolAuto, null, DomeFocusAuto_Click);
                itemFocusMode.DropDownItems.Add(Strings.DomeFocusToollManual, null, DomeFocusManual_Click);
                var itemNearFar = new ToolStripMenuItem(@"Focus");
                itemNearFar.DropDownItems.Add(Strings.DomeFocusNearTooll, null, DomeFocusNear);
                itemNearFar.DropDownItems.Add(Strings.DomeFocusFarTooll, null, DomeFocusFar);

                // The indexes 0, 1 and 2 follow the order the mode items were added, so the stored
                // mode gets its check mark; any other value leaves all three unchecked.
                if (_received.autoFocusState == EVCD_AutoFocusState.e_AutoFocusState_onePush)
                {
                    ((ToolStripMenuItem)itemFocusMode.DropDownItems[0]).Checked = true;
                }
                else if (_received.autoFocusState == EVCD_AutoFocusState.e_AutoFocusState_auto)
                {
                    ((ToolStripMenuItem)itemFocusMode.DropDownItems[1]).Checked = true;
                }
                else if (_received.autoFocusState == EVCD_AutoFocusState.e_AutoFocusState_manual)
                {
                    ((ToolStripMenuItem)itemFocusMode.DropDownItems[2]).Checked = true;
                }

                // These lambdas are subscribed after the handlers passed to Add, so each click
                // runs the named handler first and then records the chosen mode in _received.
                itemFocusMode.DropDownItems[0].Click += (s, e) =>
                {
                    _received.autoFocusState = EVCD_AutoFocusState.e_AutoFocusState_onePush;
                };
                itemFocusMode.DropDownItems[1].Click += (s, e) =>
                {
                    _received.autoFocusState = EVCD_AutoFocusState.e_AutoFocusState_auto;
                };
                itemFocusMode.DropDownItems[2].Click += (s, e) =>
                {
                    _received.autoFocusState = EVCD_AutoFocusState.e_AutoFocusState_manual;
                };
                // Stores the record before the menu opens; a later mode click updates only the
                // in-memory _received object.
                BIT_Background.addorupdateCapa(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), _received);
                contextStrip.Items.Add(itemFocusMode);
                contextStrip.Items.Add(itemNearFar);
                contextStrip.ShowImageMargin = false;
                contextStrip.ShowCheckMargin = true;
                contextStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveRight);
            }
        }
        /// <summary>
        /// Releases the three receivers registered in Init, so no handler runs for a closed view
        /// item.
        /// </summary>
        public override void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_toolBarReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangeObjLight);
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangeObjDark);
        }
    }
}
