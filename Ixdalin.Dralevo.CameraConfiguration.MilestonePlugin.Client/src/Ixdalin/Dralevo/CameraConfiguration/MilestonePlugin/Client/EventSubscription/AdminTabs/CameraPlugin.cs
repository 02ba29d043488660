/*
 * Admin tab for camera items that shows an event-subscription control rather than a firmware web
 * page. Each GenerateUserControl call builds a new control with an EventSubscriptionViewModel
 * taken from the service provider held by PluginDefinition, without a scope of its own, and the
 * plugin keeps no reference to the control for later disposal.
 */
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.EventSubscription.AdminTabs;

using System;
using System.Drawing;

using Ixdalin.Dralevo.CameraConfiguration.Common.ViewModels;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Translation;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using VideoOS.Platform;
using VideoOS.Platform.Admin;

internal sealed class CameraPlugin : TabPlugin
{
    private readonly ILogger<AdminTabUserControl> logger;

    public CameraPlugin(ILogger<AdminTabUserControl> logger)
    {
        this.logger = logger;
    }

    public override Guid Id => new("3F2504E0-4F89-11D3-9A0C-0305E82C3301");

    public override string Name => Strings.PluginDefinition_EventTabName;

    public override Guid AssociatedKind => Kind.Camera;

    public override Image Icon => WpfHelper.GetIxdalinIcon();

    public override TabUserControl GenerateUserControl(Item associatedItem)
    {
        return new AdminTabUserControl(
            this.logger,
            Client.PluginDefinition.ServiceProvider.GetRequiredService<EventSubscriptionViewModel>(),
            associatedItem);
    }

    /// <summary>
    /// Visibility rests only on the ProductID containing "ixdalin" in any letter case; unlike the
    /// firmware tabs, no page setup or permission is checked.
    /// </summary>
    public override bool IsVisible(Item associatedItem)
    {
        return associatedItem.Properties.TryGetValue("ProductID", out var productId) && productId.IndexOf("ixdalin", StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
