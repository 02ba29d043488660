using System;
using System.Collections.Generic;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.EventSubscription;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Services;
using Ixdalin.Dralevo.CommonMilestone.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CameraConfiguration
{
    [CollectionDefinition("Camera configuration host", DisableParallelization = true)]
    public class CameraConfigurationHostCollection
    {
    }

    /// <summary>
    /// Plays the Management Client after PluginDefinition.Init (whose theme set-up is WPF, so Mono
    /// cannot run it): a site with a recording server and an Ixdalin hardware with one camera, the
    /// tabs that Init takes from its service provider, and the rights of the logged-in user.
    /// </summary>
    internal sealed class CameraConfigurationSite
    {
        public CameraConfigurationSite(bool https = true)
        {
            var server = new ServerId(Guid.NewGuid());
            Configuration.Instance.Clear();
            Configuration.Instance.AddItem(new Item(new FQID(server, Guid.Empty, server.Id, Kind.Server), "Recorder"));
            Hardware = new Item(new FQID(server, server.Id, Guid.NewGuid(), Kind.Hardware), "Hardware");
            Hardware.Properties["Address"] = "http://127.0.0.1/";
            Hardware.Properties["HttpSEnabled"] = https ? "Yes" : "No";
            Hardware.Properties["HttpSPort"] = "8443";
            Hardware.Properties["HttpSValidateCertificate"] = "Yes";
            Hardware.Properties["HttpSValidateHostname"] = "No";
            Camera = new Item(new FQID(server, Hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Camera), "Camera");
            Camera.Properties["UserName"] = "service";
            Camera.Properties["Password"] = "secret";
            foreach (var item in new[] { Hardware, Camera })
            {
                item.Properties["ProductID"] = "Ixdalin camera";
                Configuration.Instance.AddItem(item);
            }

            foreach (var right in Enum.GetNames(typeof(UserRights)))
                SecurityAccess.Revoke(DummyItemManager.NodeId, right);

            // The provider that PluginDefinition.Init builds, whose TabPlugins it adds. Mono cannot
            // load AddCameraWebPageHosting, as it names WebView2 (WPF): its registrations are made
            // here but for the WebView2, its view model and the control factory, which only
            // GenerateUserControl resolves.
            var services = new ServiceCollection()
                .AddLogging(logging => logging.SetMinimumLevel(LogLevel.Debug).AddMilestone())
                .AddSingleton<ICredentialService, MilestoneCredentialService>()
                .AddScoped<TabPlugin, HardwarePlugin>()
                .AddScoped<TabPlugin, CameraPlugin>()
                .AddScoped<TabPlugin, AudioInPlugin>()
                .AddSingleton<IFirmwareWebpageHostConfigService, DefaultFirmwareWebpageConfigService>()
                .AddEventSubscription();
            Services = services.BuildServiceProvider();
            Tabs = new List<TabPlugin>(Services.GetServices<TabPlugin>());
        }

        public Item Hardware { get; }
        public Item Camera { get; }
        public IServiceProvider Services { get; }
        public List<TabPlugin> Tabs { get; }

        public T Tab<T>() where T : TabPlugin => (T)Tabs.Find(t => t is T);

        public static void Grant(UserRights right) => SecurityAccess.Grant(DummyItemManager.NodeId, right.ToString());
    }
}
