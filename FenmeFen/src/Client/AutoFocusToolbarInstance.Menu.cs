/*
 * Menu handlers that each send one focus octet to this tile's camera. Fixed cameras get the
 * AutoFocus tag with a local-range or full-range refocus. Domes get the DomeFocus tag with spot,
 * auto, manual, near or far.
 */
using System;
using FenmeFen.Background;

namespace FenmeFen.Client
{
    internal partial class AutoFocusToolbarInstance
    {
        internal void LocalRangeRefocus_Click(object sender, EventArgs e) => SendFocusCommand(Commands.AutoFocus, (byte)AutoFocusState.LOCALRANGE);

        internal void FullRangeRefocus_Click(object sender, EventArgs e) => SendFocusCommand(Commands.AutoFocus, (byte)AutoFocusState.FULLRANGE);

        internal void DomeFocusOnePush_Click(object sender, EventArgs e) => SendFocusCommand(Commands.DomeFocus, (byte)DomeAutoFocusState.SPOT);

        internal void DomeFocusAuto_Click(object sender, EventArgs e) => SendFocusCommand(Commands.DomeFocus, (byte)DomeAutoFocusState.AUTO);

        internal void DomeFocusManual_Click(object sender, EventArgs e) => SendFocusCommand(Commands.DomeFocus, (byte)DomeAutoFocusState.MANUAL);

        internal void DomeFocusNear(object sender, EventArgs e) => SendFocusCommand(Commands.DomeFocus, (byte)DomeAutoFocusState.FOCUSNEAR);

        internal void DomeFocusFar(object sender, EventArgs e) => SendFocusCommand(Commands.DomeFocus, (byte)DomeAutoFocusState.FOCUSFAR);

        /// <summary>
        /// The camera is looked up again from the tile and its window on every click; nothing is
        /// cached here.
        /// </summary>
        private void SendFocusCommand(Commands command, byte state)
        {
            BIT_Background.Instance.SendOctetCommand(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), command, state);
        }
    }
}
