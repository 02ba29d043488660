/*
 * Milestone plugin entry point. The platform reads the identity properties, then calls Init. Init
 * merges WPF resources, builds the dependency-injection container into the static ServiceProvider,
 * and, in the Administration environment, adds a dummy item node and registers every TabPlugin
 * from the container. Until Init runs, ServiceProvider throws, so services cannot be resolved
 * earlier.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.EventSubscription;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Services;
using Ixdalin.Dralevo.Common;
using Ixdalin.Dralevo.CommonMilestone;
using Ixdalin.Dralevo.CommonMilestone.Extensions;
using Ixdalin.Dralevo.CommonMilestone.Version;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using Action = System.Action;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client;

/// <summary>
/// Milestone plugin for Ixdalin camera configuration
/// </summary>
public sealed class PluginDefinition : VideoOS.Platform.PluginDefinition
{
    /// <summary>
    /// The static backing field is shared by all instances and stays null until Init assigns it.
    /// </summary>
    private static IServiceProvider? serviceProvider;

    public static IServiceProvider ServiceProvider
    {
        // Throws InvalidOperationException rather than returning null, so early access fails
        // immediately.
        get => serviceProvider ?? throw new InvalidOperationException("ServiceProvider accessed before it was initialized");
        private set => serviceProvider = value;
    }

    public static Guid PluginGuid { get; } = new("9E313BB6-1920-4BA7-B4C9-FD6B9A31A19E");

    public static Guid ItemIxdalinCameraConfigurationKind { get; } = new("51B6AE06-13E5-4BA6-8946-A32AA3F2D682");

    public override Guid Id => PluginGuid;

    public override string Name => Translation.Strings.PluginDefinition_ListElement_ProductName;

    public override Image Icon => WpfHelper.GetIxdalinIcon();

    public override string VersionString => VersionInfo.GetVersionString(Assembly.GetExecutingAssembly());

    public override string Manufacturer => global::Ixdalin.Dralevo.Common.Strings.CompanyName;

    public override Guid SharedNodeId => Guids.IxdalinSharedNodeId;

    public override string SharedNodeName => Translation.Strings.PluginDefinition_SharedRoleConfigName;

    /// <summary>
    /// ItemNodes and TabPlugins start empty, so they are non-null if read before Init fills them.
    /// </summary>
    public override List<ItemNode> ItemNodes { get; } = [];

    public override ICollection<TabPlugin> TabPlugins { get; } = new List<TabPlugin>();

    public override List<SecurityAction> SecurityActions => [];

    public override void Init()
    {
        // The theme and control dictionaries are merged into application resources before any
        // service or tab is created.
        WpfHelper.InitWpf();

        // Calling Init again rebuilds the provider and appends the node and tabs a second time.
        ServiceProvider = ConfigureServiceProvider();

        // Only the Administration environment enters this branch. In SmartClient and other
        // environments, no node or tab is added.
        if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.SmartClient &&
            EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
        {
            // works around a problem where security actions are not displayed if the node is hidden or does not exist. But we don't want a node
            // as user should be able to manage our components from their own tab.
            ItemNodes.Add(DummyItemManager.CreateDummyNodeToEnableSecurityActions(this));

            // Resolves each registered TabPlugin from the root provider, including CameraPlugin
            // added by AddEventSubscription.
            foreach (var tabPlugin in ServiceProvider.GetServices<TabPlugin>())
            {
                TabPlugins.Add(tabPlugin);
            }
        }
    }

    /// <summary>
    /// Registers logging, the credential service, web-page hosting and event subscription, then
    /// builds the container.
    /// </summary>
    private static ServiceProvider ConfigureServiceProvider()
    {
        void ConfigureLogging(ILoggingBuilder logging)
        {
            // Logs at Debug level and above, forwarded to the Milestone log through AddMilestone.
            logging.SetMinimumLevel(LogLevel.Debug);
            logging.AddMilestone();
        }

        var services = new ServiceCollection();
        services.AddLogging(ConfigureLogging);

        // A single MilestoneCredentialService instance serves every ICredentialService request.
        services.AddSingleton<ICredentialService, MilestoneCredentialService>();

        services.AddCameraWebPageHosting();

        services.AddEventSubscription();

        return services.BuildServiceProvider();
    }
}
