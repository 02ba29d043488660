// Stand-in for the host SDK (VideoOS.Platform.Login): the login on one server.
namespace VideoOS.Platform.Login
{
    public class LoginSettings
    {
        public string Token { get; set; }
    }
}
