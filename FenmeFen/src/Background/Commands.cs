namespace FenmeFen.Background
{
    /// <summary>
    /// RCP+ tags of the commands the plug-in sends to its cameras. Each is sent as one octet
    /// (the state enum's value) unless said otherwise. Only 0x0b2b is named by the code
    /// (CheckIxdalinPTZ's query); the other tags are this build's own, which the camera stand-in
    /// keeps.
    /// </summary>
    public enum Commands : ushort
    {
        /// <summary>
        /// Read: the camera's capabilities, one bit each: 0x01 intelligent tracker, 0x02 IR
        /// illuminator, 0x04 white light, 0x08 wiper, 0x10 washer.
        /// </summary>
        Capabilities = 0x0b2b,
        /// <summary>Write: the tracker mode (EVCD_TrackerStateMode).</summary>
        TrackerMode = 0x0b2c,
        /// <summary>Write: the id of the object to track (8 octets).</summary>
        AddClickTrackTarget = 0x0b2d,
        /// <summary>Write: the IR illuminator state (MicIlluminationIRStates).</summary>
        MicIR = 0x0b30,
        /// <summary>Write: the white light state (MicIlluminationWhiteLightStates).</summary>
        MicWhiteLight = 0x0b31,
        /// <summary>Write: the wiper and washer state (MicWiperStates).</summary>
        MicWiper = 0x0b32,
        /// <summary>Write: refocus of a fixed camera (AutoFocusState).</summary>
        AutoFocus = 0x0b38,
        /// <summary>Write: focus of a dome (DomeAutoFocusState).</summary>
        DomeFocus = 0x0b39
    }

    /// <summary>
    /// The rules display states that the rules toolbar reads.
    /// </summary>
    public static class RULES_MODE
    {
        public const DrawRulesState DISABLE = DrawRulesState.OFF;
        public const DrawRulesState ENABLE = DrawRulesState.ON;
    }
}
