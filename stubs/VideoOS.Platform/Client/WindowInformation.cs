// Stand-in for the host SDK (VideoOS.Platform.Client): the window a view item is shown in, and its mode.
namespace VideoOS.Platform.Client
{
    public class WindowInformation
    {
        public Mode Mode { get; set; } = Mode.ClientLive;
    }
}
