/*
 * Menu handlers that set the tracker of this tile's camera to off, auto or click mode by sending
 * the mode's value as one octet under the TrackerMode tag.
 */
using System;
using FenmeFen.Background;

namespace FenmeFen.Client
{
    partial class AutoTrackerToolbarInstance
    {
        internal void offMenu_Click(object sender, EventArgs e)
        {
            SetTrackerMode(EVCD_TrackerStateMode.e_autotracking_off_mode);
        }

        internal void autoMenu_Click(object sender, EventArgs e)
        {
            SetTrackerMode(EVCD_TrackerStateMode.e_autotracking_auto_mode);
        }

        internal void clickMenu_Click(object sender, EventArgs e)
        {
            // Click mode is the state in which DrawOverlay gives the shapes their click-to-track
            // mouse events.
            SetTrackerMode(EVCD_TrackerStateMode.e_autotracking_click_mode);
        }

        /// <summary>
        /// Sends the tracker mode to this tile's camera; the camera's metadata then reports it.
        /// </summary>
        private void SetTrackerMode(EVCD_TrackerStateMode mode)
        {
            BIT_Background.Instance.SendOctetCommand(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), Commands.TrackerMode, (byte)mode);
        }
    }
}
