// Stand-in for the host SDK (VideoOS.Platform.Client): a handler of a view's live start and stop.
namespace VideoOS.Platform.Client
{
    public delegate void PassRequestEventHandler(object sender, PassRequestEventArgs e);
}
