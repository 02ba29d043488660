using System;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using static FenmeFen.BCA_Definition;
using VideoOS.Platform.Messaging;
using FenmeFen.Background;

namespace FenmeFen.Client
{
    /// <summary>
    /// Per-tile instance that follows BIT.ToolBar messages to set the rules button's state and
    /// tooltip.
    /// </summary>
    class RulesToolbarInstance : ViewItemToolbarPluginInstance
    {
        private Item _viewItemInstance;
        private Item _window;

        /// <summary>
        /// Nothing here hides the button, so it starts visible until a message says otherwise.
        /// </summary>
        public override void Init(Item viewItemInstance, Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;

            // A language dependent tooltip for displaying on the ViewItem toolbar plugin button.
            Title = "Show rules";

            // A language dependent tooltip for displaying on the ViewItem toolbar plugin button.
            Tooltip = "Click to Enable Rules Display";

            _toolBarReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(ToolBarRules),
                new MessageIdFilter("BIT.ToolBar"));

        }
        private object _toolBarReceiver;

        /// <summary>
        /// Responds to the MessageId recieved from OutBoundHandler #_message.MessageId = "BIT.ToolBar"
        /// enables or disables the toolbar functionality
        /// </summary>
        /// <param name="message"></param>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <returns></returns>
        ToolBarMessageData _received = new ToolBarMessageData();
        /// <summary>
        /// Only messages for this tile's camera are acted on; data of any other type is ignored.
        /// </summary>
        private object ToolBarRules(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            try
            {
                if (message.Data is ToolBarMessageData data)
                {
                    if (data.CameraFQID.EqualGuids(BIT_Background.FindCurrentCamera(_viewItemInstance, _window)))
                    {
                        // is FQID of the current ViewItem matching the message FQID
                        if (data.isEnabled == true && data.rulesDisplay == RULES_MODE.DISABLE)
                        {
                            // this toggles whether to show ui tools or not
                            Visible = true;
                            Enabled = true;
                            Tooltip = "Click to Enable Rules Display";

                        }
                        else
                        {
                            // Shown while the plug-in is enabled, hidden when it is not.
                            Visible = data.isEnabled;
                            Enabled = data.isEnabled;
                            Tooltip = "Click to Disable Rules Display";
                        }
                    }
                }
            }
            catch (Exception)
            {
                Visible = false;
                Enabled = false;
            }
            return null;
        }

        /// <summary>
        /// Turns the rules display of this tile's camera on or off; the background draws the
        /// rules from the next frame on.
        /// </summary>
        public override void Activate()
        {
            FQID camera = BIT_Background.FindCurrentCamera(_viewItemInstance, _window);
            if (camera == null)
                return;
            _received = BIT_Background._cameraCapaLookUptable.GetOrAdd(camera, _ => new ToolBarMessageData { CameraFQID = camera });
            _received.rulesDisplay = _received.rulesDisplay == RULES_MODE.ENABLE ? RULES_MODE.DISABLE : RULES_MODE.ENABLE;
            Tooltip = _received.rulesDisplay == RULES_MODE.ENABLE ? "Click to Disable Rules Display" : "Click to Enable Rules Display";
        }

        public override void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_toolBarReceiver);
        }
    }
}
