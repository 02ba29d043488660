// Stand-in for the host SDK (VideoOS.Platform): the user's permissions; a check that is not
// granted throws.
using System;
using System.Collections.Generic;

namespace VideoOS.Platform
{
    public static class SecurityAccess
    {
        private static readonly HashSet<string> _granted = new HashSet<string>();

        /// <summary>Grants a plug-in's security action to the logged-in user.</summary>
        public static void Grant(Guid pluginId, string securityAction)
        {
            lock (_granted) { _granted.Add(pluginId + "/" + securityAction); }
        }

        public static void CheckPermission(Guid pluginId, string securityAction, ServerId serverId)
        {
            lock (_granted)
            {
                if (!_granted.Contains(pluginId + "/" + securityAction))
                    throw new UnauthorizedAccessException(securityAction + " is not granted");
            }
        }
    }
}
