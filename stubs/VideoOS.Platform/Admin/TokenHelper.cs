// Stand-in for the host SDK (VideoOS.Platform.Admin): hands a login token to a web page.
namespace VideoOS.Platform.Admin
{
    public abstract class TokenHelper
    {
        public abstract string GetToken();
        public abstract bool ValidateToken(string token);
    }
}
