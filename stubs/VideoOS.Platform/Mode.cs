// Stand-in for the host SDK (VideoOS.Platform): the Smart Client's mode, sent with ModeChangedIndication.
namespace VideoOS.Platform
{
    public enum Mode
    {
        ClientLive,
        ClientPlayback,
        ClientSetup
    }
}
