// Stand-in for the host SDK's search error base: a message the host shows.
namespace VideoOS.Platform.Search.Errors
{
    public abstract class SearchError
    {
        protected SearchError(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
