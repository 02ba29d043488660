using VideoOS.ConfigurationAPI;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Login;
using VideoOS.Platform.UI.Controls;

namespace FenmeFen
{
    /// <summary>
    /// A helper structure for dealing with tokens, only used internally in the plugin
    /// </summary>
    public class ClientTokenHelper : TokenHelper
    {
        private string _serverAddress;

        /// <summary>
        /// Set the information of the server to be used to get the local token
        /// </summary>
        /// <param name="serverAddress">The adress of the management server we need to login to.</param>
        public ClientTokenHelper(string serverAddress)
        {
            _serverAddress = serverAddress;
        }

        /// <summary>
        /// Read the token from the client user.
        /// </summary>
        /// <returns>The actual token in form of a string</returns>
        public override string GetToken()
        {
            LoginSettings loginSettings = VideoOS.Platform.Login.LoginSettingsCache.GetLoginSettings(_serverAddress);
            if (loginSettings != null)
                return loginSettings.Token;
            return "";
        }

        public override bool ValidateToken(string token)
        {
            return true;
        }
    }
}
