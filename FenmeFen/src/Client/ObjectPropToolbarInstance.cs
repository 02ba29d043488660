/*
 * A Smart Client view-item toolbar button whose state follows messages filtered on the
 * "BIT.ToolBar" ID. Init hides and disables the button, picks an icon by theme and registers
 * ToolBarObjectClassification as the receiver. The receiver acts only on messages for the camera
 * currently shown in this view: it shows or hides the button and stores the message. Activate
 * takes that camera's entry from the shared BIT_Background._cameraCapaLookUptable, or adds a
 * default one, then pops up a two-item menu checked from it. Close unregisters the receiver handle
 * that Init saved.
 */
using System;
using System.Windows.Forms;

namespace FenmeFen.Client
{
    partial class ObjectPropToolbarInstance : VideoOS.Platform.Client.ViewItemToolbarPluginInstance
    {
        /// <summary>
        /// Set in Init; together with _window, resolves the current camera through
        /// FindCurrentCamera.
        /// </summary>
        private VideoOS.Platform.Item _viewItemInstance;
        private VideoOS.Platform.Item _window;

        /// <summary>
        /// Handle returned by RegisterReceiver, handed back in Close.
        /// </summary>
        object _toolBarReceiver;
        /// <summary>
        /// Last known toolbar state for this view's camera, written by the receiver and by
        /// Activate's table lookup; null until one of them sets it.
        /// </summary>
        BCA_Definition.ToolBarMessageData _received = null;

        public override void Init(VideoOS.Platform.Item viewItemInstance, VideoOS.Platform.Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;

            // The button stays hidden and disabled until a matching message with isEnabled set
            // arrives.
            Visible = false;


            Enabled = false;
            Title = Translation.Strings.SmartClientToolControlsTitle;
            Tooltip = Translation.Strings.SmartClientToolTipControls;

            // Only the Dark theme gets the dark icon; every other theme gets the light one.
            if (VideoOS.Platform.ClientControl.Instance.Theme.ThemeType == VideoOS.Platform.Client.ThemeType.Dark)
            {
                IconSource = new VideoOS.Platform.UI.Controls.VideoOSIconUriSource()
                {
                    // Bit crude, but easy way to populate Uri pointing to embedded resource in compiled binary.
                    Uri = new Uri("pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/classification_dark.png")
                };
            }
            else
            {
                IconSource = new VideoOS.Platform.UI.Controls.VideoOSIconUriSource()
                {
                    // Bit crude, but easy way to populate Uri pointing to embedded resource in compiled binary.
                    Uri = new Uri("pack://application:,,,/" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ";component/Resources/classification_light.png")
                };
            }
            //register a receiver for incomming Message
            _toolBarReceiver = VideoOS.Platform.EnvironmentManager.Instance.RegisterReceiver(ToolBarObjectClassification, new VideoOS.Platform.Messaging.MessageIdFilter("BIT.ToolBar"));
        }

        /// <summary>
        /// Messages for other cameras are ignored; one for this view's camera is stored below.
        /// </summary>
        private object ToolBarObjectClassification(VideoOS.Platform.Messaging.Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID source)
        {
            //handle incomming Messages

            try
            {
                // Message data of any other type becomes null here and is ignored.
                BCA_Definition.ToolBarMessageData tbm = message.Data as BCA_Definition.ToolBarMessageData;

                if (tbm != null)
                {

                    // Compares GUIDs, so only the message for this view's camera changes the
                    // button.
                    if (tbm.CameraFQID.EqualGuids(Background.BIT_Background.FindCurrentCamera(_viewItemInstance, this._window)))
                    {

                        // isEnabled drives Visible and Enabled together, so the button is never
                        // shown while disabled.
                        if (tbm.isEnabled)
                        {
                            Visible = true;
                            Enabled = true;
                        }
                        else
                        {
                            Visible = false;
                            Enabled = false;
                        }

                        // The stored message is what Activate falls back on when it can't look the
                        // camera up.
                        _received = null;
                        //save toolbar message for later
                        _received = tbm;
                    }

                }
            }
            catch (Exception) { Visible = false; Enabled = false; }

            // Nothing is sent back to the sender.
            return null;
        }

        /// <summary>
        /// UI Params
        /// </summary>
        public override void Activate()
        {
            // The lookup runs only after Init has supplied both items.
            if (_viewItemInstance != null && _window != null)
            {
                // TryGetValue sets _received to null when the camera has no entry, which replaces
                // any message stored by the receiver.
                Background.BIT_Background._cameraCapaLookUptable.TryGetValue(Background.BIT_Background.FindCurrentCamera(_viewItemInstance, _window), out _received);
            }
            if (_received == null)
            {

                _received = new BCA_Definition.ToolBarMessageData();

                // Stores the new default under the current camera. If an entry is already there,
                // the update delegate swaps in _received, so the table and this instance hold the
                // same object.
                Background.BIT_Background._cameraCapaLookUptable.AddOrUpdate(Background.BIT_Background.FindCurrentCamera(_viewItemInstance, _window), _received,
                    (key, existingVal) =>
                    {
                        if (_received != existingVal)
                            existingVal = _received;
                        return existingVal;
                    });

            }
            //create ContextMove
            ContextMenuStrip PopUpPropMenu = new ContextMenuStrip();

            // The check margin is needed for the items' Checked marks to show.
            PopUpPropMenu.ShowCheckMargin = true;

            ToolStripMenuItem itemMetadata = new ToolStripMenuItem(Translation.Strings.SmartClientToolControlsObjectClass, FenmeFen.Properties.Resources.tag, new EventHandler(objectALL_Click));
            ToolStripMenuItem itemProperties = new ToolStripMenuItem(Translation.Strings.SmartClientToolControlsAttributes, FenmeFen.Properties.Resources.tag, new EventHandler(objectAttributes_Click));

            // The checks reflect the stored flags; a freshly created default shows whatever its
            // constructor sets.
            if (_received.hasObjects)
                itemMetadata.Checked = true;
            if (_received.hasAttributes)
                itemProperties.Checked = true;

            PopUpPropMenu.Items.Add(itemMetadata);
            PopUpPropMenu.Items.Add(itemProperties);
            // The menu opens at the mouse pointer and extends up and to the right.
            PopUpPropMenu.Show(Cursor.Position, ToolStripDropDownDirection.AboveRight);
        }

        public override void Close()
        {
            VideoOS.Platform.EnvironmentManager.Instance.UnRegisterReceiver(_toolBarReceiver);
        }

    }
}
