/*
 * Looks up a device item in the Milestone configuration by camera and type ID and returns its
 * stored UserName and Password properties as a NetworkCredential. A missing item returns null and
 * is logged. Invalidation throws NotSupportedException, and every camera is reported as having its
 * credential from the server.
 */
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;

using Microsoft.Extensions.Logging;

using System;
using System.Net;

using VideoOS.Platform;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Services;

// Handles getting the credentials from within the milestone server
public class MilestoneCredentialService(ILogger<MilestoneCredentialService> logger) : ICredentialService
{
    private readonly ILogger<MilestoneCredentialService> _logger = logger;

    public NetworkCredential GetCredential(Guid cameraEntity, Guid typeIdentity)
    {
        var deviceItem = Configuration.Instance.GetItem(cameraEntity, typeIdentity);
        if (deviceItem == null)
        {
            _logger.LogError("Item for ID {CamEntity} not found.", cameraEntity);
            return null;
        }

        // Both properties must be present. If only one exists, the method returns null without
        // logging.
        if (deviceItem.Properties.TryGetValue("UserName", out var username)
            && deviceItem.Properties.TryGetValue("Password", out var password))
        {
            return new NetworkCredential(username, password);
        }

        return null;
    }

    public void InvalidateCredentialsFor(Guid cameraEntity)
    {
        throw new NotSupportedException();
    }

    public bool IsCredentialFromServer(Guid cameraEntity)
    {
        return true;
    }

}
