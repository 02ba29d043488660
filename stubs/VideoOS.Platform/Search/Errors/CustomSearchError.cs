// Stand-in for the host SDK's search error with a free text.
namespace VideoOS.Platform.Search.Errors
{
    public class CustomSearchError : SearchError
    {
        public CustomSearchError(string message) : base(message)
        {
        }
    }
}
