/*
 * Shared base for the firmware web-page admin tabs: subclasses give the Id, name and item kind,
 * and this class decides visibility and builds each tab's control inside its own DI scope.
 * GenerateUserControl creates a scope, resolves AdminTabUserControlFactory from it and records
 * both scope and control; the next GenerateUserControl or Close disposes them, so at most one
 * generated control per plugin is kept alive.
 */
namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

internal abstract class BasePlugin : TabPlugin
{
    private readonly IFirmwareWebpageHostConfigService firmwareWebpageHostConfigService;
    private readonly IServiceScopeFactory scopeFactory;
    private readonly ILogger logger;
    /// <summary>
    /// Holds the DI scope and the control of the last generated tab, in creation order; emptied by
    /// ReleaseUserControl.
    /// </summary>
    private readonly List<IDisposable> disposables;

    protected BasePlugin(IFirmwareWebpageHostConfigService firmwareWebpageHostConfigService, IServiceScopeFactory scopeFactory, ILogger logger)
    {
        this.firmwareWebpageHostConfigService = firmwareWebpageHostConfigService;
        this.scopeFactory = scopeFactory;
        this.logger = logger;
        this.disposables = [];
    }

    public abstract override Guid Id { get; }

    public abstract override string Name { get; }

    public abstract override Guid AssociatedKind { get; }

    public override Image Icon => WpfHelper.GetIxdalinIcon();

    public override TabUserControl GenerateUserControl(Item associatedItem)
    {
        // The previous item's scope and control are disposed before a new pair is made.
        this.ReleaseUserControl();

        var scope = this.scopeFactory.CreateScope();
        var userControl = scope.ServiceProvider.GetRequiredService<AdminTabUserControlFactory>()
            .CreateUserControl(associatedItem);

        this.disposables.Add(scope);
        this.disposables.Add(userControl);

        return userControl;
    }

    public override bool IsVisible(Item associatedItem)
    {
        ReadOnlyCollection<FirmwarePageSetup> firmwareSetup = this.firmwareWebpageHostConfigService
            .GetFirmwarePageSetup(AdminTabUserControlFactory.ItemKindToSection(associatedItem));

        // With no firmware pages for the item's section the tab is hidden, and permissions are not
        // checked.
        if (firmwareSetup.Count == 0)
        {
            return false;
        }

        // At least one page's access right must be granted, each checked against
        // DummyItemManager.NodeId.
        if (!firmwareSetup.Any(
            x => PermissionHelper.HasPermission(
                DummyItemManager.NodeId,
                x.AccessRight.ToString(),
                this.logger)))
        {
            return false;
        }

        // Last, the item's ProductID must contain "ixdalin" in any letter case; an item without
        // that property is hidden.
        return associatedItem.Properties.TryGetValue("ProductID", out var productId) &&
            productId.IndexOf("ixdalin", StringComparison.OrdinalIgnoreCase) >= 0;
    }

    public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
    {
        return new AssociatedProperties(item, this.Id).Properties;
    }

    public override void Close()
    {
        this.ReleaseUserControl();
        base.Close();
    }

    private void ReleaseUserControl()
    {
        this.disposables.ForEach(x => x.Dispose());
        this.disposables.Clear();
    }
}
