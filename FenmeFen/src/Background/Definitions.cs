/*
 * Declares the enumerations for camera focus and installation settings: focus modes for PTZ and
 * dome cameras, auto-focus ranges, installation modes and a panoramic flag. Members named
 * NotIntialized use 9, so the default value zero falls on a real mode.
 */
using VideoOS.Platform;

namespace FenmeFen.Background
{
    public enum EVCD_AutoFocusState
    {
        e_AutoFocusState_onePush = 1,
        e_AutoFocusState_auto = 2,
        e_AutoFocusState_manual = 3
    }
    public enum InstallationModes
    {
        NotIntialized = 9,
        NORMAL = 0,
        INSTALLATION = 1,
        LOCALINSTALLATION = 2
    }
    public enum AutoFocusState
    {
        NotIntialized = 9,
        FIXED = 0,
        CENTER = 1,
        LOCALRANGE = 2,
        FULLRANGE = 3
    }
    public enum PanoCamera
    {
        NOT_SET = 0,
        Is_PANAROMIC = 1,
        Not_PANAROMIC = 2
    }
    public enum DomeAutoFocusState
    {
        NotIntialized = 9,
        SPOT = 0,
        AUTO = 1,
        MANUAL = 2,
        FOCUSNEAR = 3,
        FOCUSFAR = 4
    }
}
