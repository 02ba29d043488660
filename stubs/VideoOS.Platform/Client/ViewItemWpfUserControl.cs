// Stand-in for the host SDK (VideoOS.Platform.Client): the WPF control of a view item. No caller
// derives from it, and it is no WPF type itself, so that a view item manager, whose
// GenerateViewItemWpfUserControl names this type, still loads where WPF is missing (Mono).
namespace VideoOS.Platform.Client
{
    public class ViewItemWpfUserControl
    {
    }
}
