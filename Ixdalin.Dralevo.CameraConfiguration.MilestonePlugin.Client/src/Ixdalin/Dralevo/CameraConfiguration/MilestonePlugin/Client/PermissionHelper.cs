/*
 * Turns the SDK permission check into a boolean. HasPermission returns true unless CheckPermission
 * throws NotAuthorizedMIPException; in that case it logs the denial with the action ID and returns
 * false.
 */
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client
{
    using System;
    using VideoOS.Platform.Util;

    internal static class PermissionHelper
    {
        public static bool HasPermission(
            Guid itemNodeId,
            string actionId,
            ILogger logger)
        {
            try
            {
                // Other exception types are not caught and reach the caller.
                SecurityAccess.CheckPermission(itemNodeId, actionId);
            }
            catch (VideoOS.Platform.NotAuthorizedMIPException e)
            {
                logger.LogError(e, "Permission denied for action {SecurityAction}: {ExceptionMessage}", actionId, e.Message);
                return false;
            }

            return true;
        }
    }
}
