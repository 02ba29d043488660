/*
 * Plays the camera configuration plug-in's three jobs against a fresh CameraConfigurationSite in
 * each test. The site resets the shared configuration and revokes every right. Each test then
 * grants rights or sets item properties and asserts what the tab plug-ins, the registered services
 * and the item extension methods return. That state is static (Configuration.Instance and the
 * granted security actions), so the class sits in the serial host collection. Two tests reach
 * private statics by reflection, so renaming ExtractEventGroupName or SecurityActionsValue breaks
 * them at run time, not at build.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting;
using Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Extensions;
using Microsoft.Extensions.DependencyInjection;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using Xunit;
using WebPageTabs = Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.CameraWebPageHosting.AdminTabs;
using EventTab = Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.EventSubscription.AdminTabs.CameraPlugin;

namespace Ixdalin.Dralevo.Tests.CameraConfiguration
{
    /// <summary>
    /// The three jobs of the camera configuration plug-in (004), played after Init. The tab controls
    /// hold WPF views (WebView2, the event tree), so each test runs what the control does before
    /// its view: the pages, login and certificate policy it hands the web view, the events it
    /// reads and saves, the rights it checks.
    /// </summary>
    [Collection("Camera configuration host")]
    public class CameraConfigurationJobTests
    {
        /// <summary>
        /// The hardware tab's job: the section's page list, then what the web view gets on load and
        /// on navigation, all read from the site's Hardware and Camera items.
        /// </summary>
        [Fact]
        public void WebPagesTabShowsTheSectionsPagesWithTheCamerasLoginAndCertificatePolicy()
        {
            var site = new CameraConfigurationSite();
            // The site revokes every right, so this grant is what makes the hardware tab visible;
            // the rights test shows that full or video configuration is not enough for it.
            CameraConfigurationSite.Grant(UserRights.AllowHardwareConfig);

            // The hardware tab shows the Hardware pages (the kind once mapped to Settings, which has none).
            Assert.True(site.Tab<WebPageTabs.HardwarePlugin>().IsVisible(site.Hardware));
            var pages = site.Services.GetRequiredService<IFirmwareWebpageHostConfigService>()
                .GetFirmwarePageSetup(AdminTabUserControlFactory.ItemKindToSection(site.Hardware));
            // The order matters: pages[0] is the lens wizard, whose extension builds the address
            // checked at the end.
            Assert.Equal(new[] { "LensWizard", "Position", "NetworkServices", "Overview", "Licenses" }, pages.Select(p => p.PageIdentifier));
            Assert.All(pages, p => Assert.False(string.IsNullOrEmpty(p.PageLabel)));

            // OnLoad: the login; NavigateToPage: the certificate policy and the address.
            var login = site.Services.GetRequiredService<ICredentialService>().GetCredential(site.Hardware.FQID.ObjectId, Kind.Hardware);
            // Only the camera item carries UserName and Password in the site, so asking with the
            // hardware's id and kind gives null.
            Assert.Null(login);
            login = site.Services.GetRequiredService<ICredentialService>().GetCredential(site.Camera.FQID.ObjectId, Kind.Camera);
            Assert.Equal(("service", "secret"), (login.UserName, login.Password));
            // The camera's FQID has the hardware's ObjectId as its parent, and that link is how
            // the hardware's config item is found from the camera.
            var hardware = site.Camera.GetHardwareConfigItem();
            Assert.Equal(site.Hardware.FQID.ObjectId, hardware.Guid);
            var policy = hardware.GetHttpsSettings();
            // The site stores HttpSValidateCertificate as Yes, and these four checks are all on.
            Assert.True(policy.CheckCertificateExpired && policy.CheckCertificateIsInvalid && policy.CheckCertificateRevoked && policy.CheckClientCertificateContainsErrors);
            // HttpSValidateHostname is No, so the common-name check stays off.
            Assert.False(policy.CheckCertificateCommonNameIsIncorrect);
            Assert.Equal("https://127.0.0.1:8443/backfocus.htm", new Uri(hardware.GetHttpsAddress(), pages[0].PageExtension).ToString());
        }

        [Fact]
        public void WithoutHttpsThePagesAreAtTheStoredAddress()
        {
            var site = new CameraConfigurationSite(https: false);
            // With HttpSEnabled set to No, the stored Address comes back unchanged even though
            // HttpSPort is still set.
            Assert.Equal("http://127.0.0.1/", site.Hardware.GetHardwareConfigItem().GetHttpsAddress().ToString());
        }

        [Fact]
        public void EventTabReadsTheCamerasEventsAndSavesThemBack()
        {
            var site = new CameraConfigurationSite();
            // Events are camera properties named HardwareEvent: plus the display name; a value
            // holding Enabled reads as enabled, and an empty value reads as disabled.
            site.Camera.Properties["HardwareEvent:Motion [Video] started"] = "Enabled,EventUsed";
            site.Camera.Properties["HardwareEvent:SD card failure"] = "";
            // No right has been granted in this test, so the event tab's visibility here rests on
            // the camera's ProductID.
            Assert.True(site.Tab<EventTab>().IsVisible(site.Camera));

            // Init: the camera's events; ValidateAndSave: each takes its tree state, then one Save.
            var events = site.Camera.GetCameraHardwareDeviceEventConfigItem();
            // Both properties come back as events, named without the HardwareEvent: prefix.
            Assert.Equal(new[] { "Motion [Video] started", "SD card failure" }, events.HardwareDeviceEventChildItems.Select(e => e.DisplayName));
            Assert.Equal(new[] { true, false }, events.HardwareDeviceEventChildItems.Select(e => e.Enabled));
            // Flipping both flags on each event makes the expected saved state the inverse of what
            // was read: false, then true.
            foreach (var e in events.HardwareDeviceEventChildItems)
                e.Enabled = e.EventUsed = !e.Enabled;
            events.Save();
            // A new config item read from the camera shows the flipped flags, so Save wrote them
            // back where the reader looks.
            var saved = site.Camera.GetCameraHardwareDeviceEventConfigItem().HardwareDeviceEventChildItems;
            Assert.Equal(new[] { false, true }, saved.Select(e => e.Enabled));
            Assert.Equal(new[] { false, true }, saved.Select(e => e.EventUsed));

            site.Camera.Properties["ProductID"] = "Other camera";
            // Changing ProductID on the same camera hides the tab, so visibility is worked out on
            // each call.
            Assert.False(site.Tab<EventTab>().IsVisible(site.Camera));
        }

        [Fact]
        public void EventsAreGroupedByTheirFirstBracketedName()
        {
            // GroupedByCategory's rule; the tree nodes it makes hold WPF views.
            var group = typeof(HardwareDeviceEventExtensions).GetMethod("ExtractEventGroupName", BindingFlags.NonPublic | BindingFlags.Static);
            // The method is private and static, so it is invoked with a null target; a renamed
            // method fails here only at run time.
            string Of(string name) => (string)group.Invoke(null, new object[] { name });
            // Only the first bracketed name counts: Video, not Alarm.
            Assert.Equal("Video", Of("Motion [Video] started [Alarm]"));
            // A name without brackets that contains sd card, in lower case here, goes to the SD
            // Card group.
            Assert.Equal("SD Card", Of("sd card failure"));
            // A name that matches neither rule falls into Other events.
            Assert.Equal("Other events", Of("Input 1"));
        }

        [Fact]
        public void RolesGetTheThreeSecurityActionsAndEachWebPageTabNeedsTheRightOfItsPages()
        {
            // The node's actions (CreateDummyNodeToEnableSecurityActions also takes the plug-in's WPF icon).
            var actions = (List<SecurityAction>)typeof(DummyItemManager).GetField("SecurityActionsValue", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // The action ids are the UserRights names in declaration order, and Grant's
            // right.ToString() must match one of them for a grant to count.
            Assert.Equal(Enum.GetNames(typeof(UserRights)), actions.Select(a => a.Id));
            Assert.Equal(new[] { "Allow full configuration", "Allow video configuration", "Allow hardware configuration" }, actions.Select(a => a.Name));

            var site = new CameraConfigurationSite();
            var cameraTab = site.Tab<WebPageTabs.CameraPlugin>();
            var hardwareTab = site.Tab<WebPageTabs.HardwarePlugin>();
            // The site has revoked all rights, so the camera tab starts hidden.
            Assert.False(cameraTab.IsVisible(site.Camera));

            CameraConfigurationSite.Grant(UserRights.AllowFullConfig);
            // Full configuration on its own shows neither web page tab.
            Assert.False(cameraTab.IsVisible(site.Camera));
            Assert.False(hardwareTab.IsVisible(site.Hardware));

            CameraConfigurationSite.Grant(UserRights.AllowVideoConfig);
            // Grants accumulate: with full and video configuration both granted, the camera tab
            // shows, while the hardware tab still needs AllowHardwareConfig.
            Assert.True(cameraTab.IsVisible(site.Camera));
            Assert.False(hardwareTab.IsVisible(site.Hardware));

            // Only the maker's devices get the tab.
            site.Camera.Properties["ProductID"] = "Other camera";
            Assert.False(cameraTab.IsVisible(site.Camera));
        }
    }
}
