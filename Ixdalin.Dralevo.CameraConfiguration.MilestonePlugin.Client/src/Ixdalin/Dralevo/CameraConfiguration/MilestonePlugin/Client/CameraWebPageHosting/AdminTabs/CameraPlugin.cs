/*
 * Admin tab for camera items, showing the firmware Video section: it adds only a fixed Id, the
 * translated video name and Kind.Camera to BasePlugin's shared behaviour.
 */
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;

using System;

using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Translation;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using VideoOS.Platform;

internal sealed class CameraPlugin(
    IFirmwareWebpageHostConfigService webPageNavigation,
    IServiceScopeFactory scopeFactory,
    ILogger<CameraPlugin> logger) : BasePlugin(webPageNavigation, scopeFactory, logger)
{
    /// <summary>
    /// This Id differs from the event subscription camera tab's Id, so the two camera tabs are told
    /// apart.
    /// </summary>
    public override Guid Id => new("999E8CBD-C59E-4462-96A6-FA1345EF7C1B");

    public override string Name => Strings.PluginDefinition_VideoTabName;

    public override Guid AssociatedKind => Kind.Camera;
}
