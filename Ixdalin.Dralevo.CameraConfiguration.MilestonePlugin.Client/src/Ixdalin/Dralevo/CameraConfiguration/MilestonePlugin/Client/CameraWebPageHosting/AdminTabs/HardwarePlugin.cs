/*
 * Tab plugin for hardware items. It supplies only a fixed identifier, a translated name and the
 * Hardware kind, while BasePlugin creates, shows or hides, and releases the tab's control.
 */
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;

using System;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Translation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;

/// <summary>
/// Tab for hardware items, which show the Hardware section of the firmware pages.
/// </summary>
internal sealed class HardwarePlugin(
    IFirmwareWebpageHostConfigService webPageNavigation,
    IServiceScopeFactory scopeFactory,
    ILogger<HardwarePlugin> logger) : BasePlugin(webPageNavigation, scopeFactory, logger)
{
    /// <summary>
    /// A new Guid is built on each read, but from a constant string, so every read gives the same
    /// value.
    /// </summary>
    public override Guid Id => new("50C90A4E-001B-4C89-8969-E3FCA4ACDCA3");

    public override string Name => Strings.PluginDefinition_HardwareTabName;

    public override Guid AssociatedKind => Kind.Hardware;
}
