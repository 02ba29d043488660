// Stand-in for the host SDK's error for a search server that cannot be reached.
namespace VideoOS.Platform.Search.Errors
{
    public class ServerNotAvailableSearchError : SearchError
    {
        public ServerNotAvailableSearchError(string serverName) : base("Server not available: " + serverName)
        {
        }
    }
}
