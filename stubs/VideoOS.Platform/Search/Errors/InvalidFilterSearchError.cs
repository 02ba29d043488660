// Stand-in for the host SDK's error for a filter whose value cannot be searched with.
namespace VideoOS.Platform.Search.Errors
{
    public class InvalidFilterSearchError : SearchError
    {
        public InvalidFilterSearchError(string filterName, string reason) : base("Invalid filter " + filterName + ": " + reason)
        {
        }
    }
}
