/*
 * Menu handlers for a camera's accessories, each sending one octet under one of three tags. MicIR
 * sets the IR illuminator to off, on, auto or auto covert, and MicWhiteLight switches the white
 * light. MicWiper serves both the wiper and the washer.
 */
using System;
using FenmeFen.Background;

namespace FenmeFen.Client
{
    partial class MICAccessoriesToolbarInstance
    {
        internal void offMenu_ClickIR(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicIR, (byte)MicIlluminationIRStates.OFF);

        internal void onMenu_ClickIR(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicIR, (byte)MicIlluminationIRStates.ON);

        internal void autoMenu_ClickIR(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicIR, (byte)MicIlluminationIRStates.AUTO);

        internal void autoCovertMenu_ClickIR(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicIR, (byte)MicIlluminationIRStates.AutoCovert);

        internal void offMenu_ClickWhiteLight(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWhiteLight, (byte)MicIlluminationWhiteLightStates.OFF);

        internal void onMenu_ClickWhiteLight(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWhiteLight, (byte)MicIlluminationWhiteLightStates.ON);

        internal void offMenu_ClickWiper(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.OFF);

        internal void onMenu_ClickWiper(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.ON);

        /// <summary>
        /// Intermittent and one-shot wiping are further states of the same MicWiper tag.
        /// </summary>
        internal void interMenu_ClickWiper(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.INTERMITTENT);

        internal void OneShot_ClickWiper(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.OneShot);

        /// <summary>
        /// The wiper and the washer share the MicWiper tag; only the state value tells the camera
        /// whether to run the wiper with the washer or the washer alone.
        /// </summary>
        internal void offMenu_ClickWiperWasher(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.OffWiperWasher);

        internal void onMenu_ClickWiperWasher(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.OnWiperWasher);

        internal void offMenu_ClickWasher(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.OffOnlyWasher);

        internal void onMenu_ClickWasher(object sender, EventArgs e) => SendAccessoryCommand(Commands.MicWiper, (byte)MicWiperStates.OnOnlyWasher);

        /// <summary>
        /// As in the other toolbars, the tile's current camera is found again on each click.
        /// </summary>
        private void SendAccessoryCommand(Commands command, byte state)
        {
            BIT_Background.Instance.SendOctetCommand(BIT_Background.FindCurrentCamera(_viewItemInstance, _window), command, state);
        }
    }
}
