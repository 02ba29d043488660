/*
 * Declares the plugin's state enumerations for viewer mode, playback direction, camera capability,
 * tracking, audio events, wiper and illumination. Several of them use 9 for the uninitialized
 * state and 0 for OFF, so a default-initialized field of those types reads as OFF rather than
 * NotIntialized.
 */
namespace FenmeFen.Background
{
    /// <summary>
    /// define the enumerations used by this plugin
    /// </summary>
    enum ImageViewerAddonState
    {
        /// <summary>
        /// 9 marks an unknown mode, and no member of this enum has the value 0.
        /// </summary>
        NOT_KNOWN       = 9,

        LIVE_MODE       = 1,
        PLAYBACK_MODE   = 2
    }
    enum PlaybackIndication
    {
        FORWARD      = 0,
        REVERSE      = 1,
        OTHER        = 9
    }
    public enum PTZmode
    {
        NOT_SET  = 0,
        /// <summary>
        /// UNKNOWN is an alias of NOT_SET: both are 0, so either name compares equal.
        /// </summary>
        UNKNOWN  = NOT_SET,
        IS_PTZ   = 1,
        NOT_PTZ  = 2
    }
    public enum IXDALINCam
    {
        NOT_SET = 0,
        /// <summary>
        /// Same aliasing as in PTZmode: UNKOWN and NOT_SET are both 0.
        /// </summary>
        UNKOWN = NOT_SET,
        IS_IXDALIN = 1,
        NOT_IXDALIN = 2
    }
    public enum DrawRulesState
    {
        NotIntialized = 9,
        OFF = 0,
        ON = 1,
        CLICK=2
    }
    public enum EVCDDomeInfoStatus
    {
        /// <summary>
        /// The explicit 100 sits outside the run of 0 to 4 below.
        /// </summary>
        e_dome_not_available = 100,
        e_dome_off = 0,
        e_dome_object_lost_and_waiting = 1,
        /// <summary>
        /// Implicit values continue from 1, so waiting for object is 2, tracking is 3 and manual
        /// control is 4.
        /// </summary>
        e_dome_waiting_for_object,
        e_dome_tracking,
        e_dome_manual_control
    }
    public enum EVCD_TrackerStateMode
    {
        e_autotracking_undetermined_mode = 0,
        e_autotracking_off_mode         = 1,
        e_autotracking_auto_mode        = 2,
        e_autotracking_click_mode       = 3
    }
    public enum iTrackerState
    {
        NotIntialized = 9,
        OFF = 0,
        AUTO = 1,
        CLICK = 2
    }
    public enum EVCD_AudioAlarmAIEvents
    {
        GunShot = 0,
        T3      = 1,
        T4      = 2
    }
    public enum MicWiperStates
    {
        NotIntialized   = 9,
        OFF             = 0,
        ON              = 1,
        INTERMITTENT    = 2,
        OneShot         = 3,
        OffWiperWasher  = 4,
        OnWiperWasher   = 5,
        OffOnlyWasher   = 6,
        OnOnlyWasher    = 7
    }
    public enum MicIlluminationWhiteLightStates
    {
        NotIntialized = 9,
        OFF = 0,
        ON  = 1
    }
    public enum MicIlluminationIRStates
    {
        NotIntialized   = 9,
        OFF             = 0,
        ON              = 1,
        AUTO            = 2,
        AutoCovert      = 3
    }

}
