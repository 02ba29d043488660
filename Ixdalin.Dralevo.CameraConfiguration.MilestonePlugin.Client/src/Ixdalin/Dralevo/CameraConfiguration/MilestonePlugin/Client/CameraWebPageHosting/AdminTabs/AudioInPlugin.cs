/*
 * Admin tab for microphone items: it supplies only a fixed Id, the translated audio-in name and
 * Kind.Microphone, and leaves control creation, visibility and cleanup to BasePlugin.
 */
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;

using System;

using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Translation;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using VideoOS.Platform;

internal sealed class AudioInPlugin(
    IFirmwareWebpageHostConfigService webPageNavigation,
    IServiceScopeFactory scopeFactory,
    ILogger<AudioInPlugin> logger) : BasePlugin(webPageNavigation, scopeFactory, logger)
{
    /// <summary>
    /// A new Guid is parsed from the same constant on each read, so the tab's Id stays stable.
    /// </summary>
    public override Guid Id => new("DA04B0C2-BCA1-4B42-99AF-58B946DC66A7");

    public override string Name => Strings.PluginDefinition_AudioInTabName;

    public override Guid AssociatedKind => Kind.Microphone;
}
