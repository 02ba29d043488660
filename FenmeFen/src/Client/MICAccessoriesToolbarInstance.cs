/*
 * Drives the accessories button on camera tiles. The button is shown when the shared capability
 * table in BIT_Background has hasIRLight, hasMicLight, hasWiper or hasWasher set for the tile's
 * camera, and clicking it opens one submenu per flag that is set. Init hides the button, sets its
 * icon and subscribes to "BIT.ToolBar". ToolBarMIC updates visibility on each message, and
 * Activate rebuilds the menu from the table entry. Close unsubscribes and disposes the last menu.
 */
using System;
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
    partial class MICAccessoriesToolbarInstance : ViewItemToolbarPluginInstance
    {
        /// <summary>
        /// Set by Init; the table lookups in ToolBarMIC and Activate run only while both are
        /// non-null.
        /// </summary>
        private Item _viewItemInstance;
        private Item _window;

        public override void Init(Item viewItemInstance, Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;

            // Initially, hide this toolbar button.
            Visible = false;
            // The button stays hidden until a "BIT.ToolBar" message for this camera finds at least
            // one accessory flag set.
            Enabled = false;

            // This ViewItem toolbar is initially hidden.

            // A language dependent tooltip for displaying on the ViewItem toolbar plugin button.
            Title = Strings.MICAssessoriesTitle;
            // A language dependent tooltip for displaying on the ViewItem toolbar plugin button.
            Tooltip = Strings.MICAssessoriesToolTip;

            // Unlike the auto-tracking button, this one uses a single icon for every theme and
            // subscribes to no theme messages.
            IconSource = new VideoOSIconUriSource
            {
                Uri = new Uri("pack://application:,,," + "/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/micAcc.png")
            };

            _toolBarReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(ToolBarMIC),
                new MessageIdFilter("BIT.ToolBar"));
        }
        private object _toolBarReceiver;
        private ContextMenuStrip _menu;

        /// <summary>
        /// Holds either the table entry for this tile's camera or the data of the last message.
        /// Activate reads the table again before it builds the menu.
        /// </summary>
        ToolBarMessageData _receivedMIC;
        private object ToolBarMIC(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            try
            {

                // to disable the capbility whne the cross plege type access camera in the background.
                if (_viewItemInstance != null && _window != null)
                {
                    // On a miss TryGetValue sets _receivedMIC to null, and the message is then
                    // ignored.
                    BIT_Background._cameraCapaLookUptable.TryGetValue(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), out _receivedMIC);
                }

                if (message.Data is ToolBarMessageData data && _receivedMIC != null)
                {
                    // Visibility comes from the table entry's flags, not the message's; the
                    // message only supplies the camera to match. Example: an entry with only
                    // hasWiper true shows the button.
                    if (data.CameraFQID.EqualGuids(BIT_Background.FindCurrentCamera(_viewItemInstance, _window)))
                    {
                        // is FQID of the current ViewItem matching the message FQID
                        if (_receivedMIC.hasIRLight || _receivedMIC.hasMicLight || _receivedMIC.hasWiper || _receivedMIC.hasWasher)
                        {
                            // this toggles whether to show ui tools or not
                            Visible = true;
                            Enabled = true;

                        }
                        else
                        {
                            Visible = false;
                            Enabled = false;
                        }
                    }

                    _receivedMIC = null;
                    // This runs for every ToolBarMessageData message whose lookup succeeded,
                    // whatever its camera, so between messages the field holds the last message
                    // data.
                    _receivedMIC = data;
                }
            }
            catch (Exception)
            {
                Visible = false;
                Enabled = false;
            }
            return null;
        }

        public override void Activate()
        {
            // An empty table means no camera has reported capabilities yet, so no menu opens.
            if (BIT_Background._cameraCapaLookUptable.IsEmpty)
            {
                return;
            }
            // to disable the capbility whne the cross plege type access camera in the background.
            if (_viewItemInstance != null && _window != null)
            {
                BIT_Background._cameraCapaLookUptable.TryGetValue(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), out _receivedMIC);
            }
            if (_receivedMIC == null)
            {
                return;
            }
            // The menu of the previous click is closed by now; its handles are released here.
            _menu?.Dispose();
            // Kept in _menu so that the next click or Close can dispose it.
            ContextMenuStrip menu = _menu = new ContextMenuStrip();
            menu.ShowCheckMargin = true;

            // Each flag that is set adds one submenu followed by a separator. Example: with
            // hasIRLight and hasWasher true the menu shows the IR and wiper-washer submenus, four
            // choices each.
            if (_receivedMIC.hasIRLight == true)
            {
                ToolStripMenuItem menuIR = new ToolStripMenuItem(Strings.MICAssessoriesIR);
                menuIR.DropDownItems.Add(Strings.MICAssessoriesIROff, Resources.off, offMenu_ClickIR);
                menuIR.DropDownItems.Add(Strings.MICAssessoriesIROn, Resources.auto, onMenu_ClickIR);
                menuIR.DropDownItems.Add(Strings.MICAssessoriesIRAuto, Resources.click, autoMenu_ClickIR);
                menuIR.DropDownItems.Add(Strings.MICAssessoriesIRAutoCovert, Resources.click, autoCovertMenu_ClickIR);
                menu.Items.Add(menuIR);
                menu.Items.Add(new ToolStripSeparator());
            }
            if (_receivedMIC.hasMicLight == true)
            {
                ToolStripMenuItem menuWhiteLight = new ToolStripMenuItem(Strings.MICAssessoriesWhiteLight);
                menuWhiteLight.DropDownItems.Add(Strings.MICAssessoriesWhiteLightOff, Resources.off, offMenu_ClickWhiteLight);
                menuWhiteLight.DropDownItems.Add(Strings.MICAssessoriesWhiteLightOn, Resources.auto, onMenu_ClickWhiteLight);
                menu.Items.Add(menuWhiteLight);
                menu.Items.Add(new ToolStripSeparator());
            }
            if (_receivedMIC.hasWiper == true)
            {
                ToolStripMenuItem menuWiper = new ToolStripMenuItem(Strings.MICAssessoriesWiper);
                menuWiper.DropDownItems.Add(Strings.MICAssessoriesWiperOff, Resources.off, offMenu_ClickWiper);
                menuWiper.DropDownItems.Add(Strings.MICAssessoriesWiperOn, Resources.auto, onMenu_ClickWiper);
                menuWiper.DropDownItems.Add(Strings.MICAssessoriesWiperIntermittent, Resources.auto, interMenu_ClickWiper);
                menuWiper.DropDownItems.Add(Strings.MICAssessoriesWiperOneShot, Resources.click, OneShot_ClickWiper);
                menu.Items.Add(menuWiper);
                menu.Items.Add(new ToolStripSeparator());
            }
            if (_receivedMIC.hasWasher == true)
            {
                ToolStripMenuItem menuWiperWasher = new ToolStripMenuItem(Strings.MICAssessoriesWiperWasher);
                menuWiperWasher.DropDownItems.Add(Strings.MICAssessoriesWiperWasherOff, Resources.off, offMenu_ClickWiperWasher);
                menuWiperWasher.DropDownItems.Add(Strings.MICAssessoriesWiperWasherOn, Resources.auto, onMenu_ClickWiperWasher);
                menuWiperWasher.DropDownItems.Add(Strings.MICAssessoriesWiperWasherOffWasherOnly, Resources.off, offMenu_ClickWasher);
                menuWiperWasher.DropDownItems.Add(Strings.MICAssessoriesWiperWasherOnWasherOnly, Resources.auto, onMenu_ClickWasher);
                menu.Items.Add(menuWiperWasher);
                menu.Items.Add(new ToolStripSeparator());
            }
            menu.Show(Cursor.Position, ToolStripDropDownDirection.AboveRight);
        }

        public override void Close()
        {
            // Releases the receiver and the menu of the last click.
            EnvironmentManager.Instance.UnRegisterReceiver(_toolBarReceiver);
            _menu?.Dispose();
        }
    }
}
