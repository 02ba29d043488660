// Stand-in for the host SDK (VideoOS.Platform.Util): checks a security action of an item node for
// the logged-in user, against what VideoOS.Platform.SecurityAccess.Grant granted.
using System;

namespace VideoOS.Platform.Util
{
    public static class SecurityAccess
    {
        public static void CheckPermission(Guid itemNodeId, string securityAction)
        {
            try
            {
                Platform.SecurityAccess.CheckPermission(itemNodeId, securityAction, null);
            }
            catch (UnauthorizedAccessException e)
            {
                throw new NotAuthorizedMIPException(e.Message);
            }
        }
    }
}
