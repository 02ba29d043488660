using System;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Helpers;

/// <summary>
/// Helper methods for checking user permissions in the XProtect environment.
/// </summary>
internal static class PermissionHelper
{
    #pragma warning disable AA0005

    /// <summary>
    /// Checks if the current user has permission to execute a specific action on an item node.
    /// </summary>
    /// <param name="itemNodeId">The unique identifier of the item node to check permission for.</param>
    /// <param name="actionId">The action identifier to verify permission for.</param>
    /// <param name="logger">Logger to record permission check failures.</param>
    /// <returns>True if the user has permission; false if permission is denied.</returns>
    /// <remarks>
    /// This method performs a access control verification using Milestone's SecurityAccess class. 
    /// If permission is denied, the exception is caught and logged, and the method returns false.
    /// </remarks>
    public static bool HasPermission(Guid itemNodeId, string actionId, ILogger logger)
    {
        // SecurityAccess reports a denied action by throwing rather than by a return value.
        try
        {
            SecurityAccess.CheckPermission(itemNodeId, actionId);
        }
        catch (NotAuthorizedMIPException ex)
        {
            // Only NotAuthorizedMIPException is caught; any other exception reaches the caller.
            logger.LogError(ex, "Permission denied for action {SecurityAction}: {ExceptionMessage}", actionId, ex.Message);
            return false;
        }

        return true;
    }

    #pragma warning restore AA0005
}
