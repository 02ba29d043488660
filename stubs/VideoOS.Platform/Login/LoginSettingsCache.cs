// Stand-in for the host SDK (VideoOS.Platform.Login): the logins, by server address.
using System.Collections.Generic;

namespace VideoOS.Platform.Login
{
    public static class LoginSettingsCache
    {
        private static readonly Dictionary<string, LoginSettings> _logins = new Dictionary<string, LoginSettings>();

        public static void Add(string serverAddress, LoginSettings loginSettings)
        {
            lock (_logins) { _logins[serverAddress] = loginSettings; }
        }

        public static LoginSettings GetLoginSettings(string serverAddress)
        {
            lock (_logins) { return _logins.TryGetValue(serverAddress, out var l) ? l : null; }
        }
    }
}
