using System;
using System.Reflection;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Messaging;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Messages;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Models;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.Services;
using Ixdalin.Dralevo.CameraLoadOverlay.Common.ViewModels;
using Ixdalin.Dralevo.CameraLoadOverlay.MilestonePlugin.Client;
using Ixdalin.Dralevo.CommonMilestone.Camera;
using Ixdalin.Dralevo.Tests.FenmeFen;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Ixdalin.Dralevo.Tests.CameraLoadOverlay
{
    [CollectionDefinition("Overlay host", DisableParallelization = true)]
    public class OverlayHostCollection
    {
    }

    /// <summary>
    /// Plays the Smart Client after PluginDefinition.Init. Init first merges the WPF theme
    /// dictionaries, which Mono cannot run, then builds the service provider: that part is run
    /// here. The two plug-ins it registers and the overlay view model hold WPF types, so Mono
    /// cannot create them; the tests resolve what they resolve, as they do.
    /// </summary>
    [Collection("Overlay host")]
    public class CameraLoadOverlayJobTests
    {
        [Fact]
        public void OverlayOfAnIxdalinCameraReadsItsLoadThroughTheDriver()
        {
            var site = new FenmeFenSite();
            // Two CPUs (15/5/30 % and 20/10/40 %), then one SD card at 50 %.
            site.Device.Tags[0x0cb5] = new byte[] { 2, 15, 5, 30, 20, 10, 40, 50 };
            var definition = new PluginDefinition();
            Assert.Equal("Camera Load Overlay", definition.Name);
            Assert.NotNull(definition.Icon);
            IServiceProvider services = Start();

            // As the background plug-in when the view opens, and AddOverlay for the view model.
            Assert.True(CameraHelper.IsIxdalinCamera(site.Camera.FQID));
            var provider = services.GetRequiredService<IDataProvider<CameraLoadData>>();
            provider.CameraId = site.Camera.FQID.ObjectId;
            CameraLoadData load = Poll(provider);

            Assert.Equal(new[] { new CpuLoadData(0.15, 0.05, 0.3), new CpuLoadData(0.2, 0.1, 0.4) }, load.CpuLoads);
            Assert.Equal(new[] { 0.5 }, load.SdLoads);

            // The next tick reads the camera's load anew.
            site.Device.Tags[0x0cb5] = new byte[] { 1, 10, 10, 10, 90 };
            Assert.Equal(new[] { 0.9 }, Poll(provider).SdLoads);
        }

        [Fact]
        public void AnOfflineCameraOrOneWithoutTheLoadRegisterEndsThePollWithoutLoad()
        {
            var site = new FenmeFenSite();
            var provider = Start().GetRequiredService<IDataProvider<CameraLoadData>>();
            provider.CameraId = site.Camera.FQID.ObjectId;
            // A camera without the load register answers with an RCP+ error.
            Assert.False(site.Device.Tags.ContainsKey(0x0cb5));
            Assert.Null(Poll(provider));

            site.Device.Offline = true;
            Assert.Null(Poll(provider));
        }

        [Fact]
        public void SettingsAreSentToOpenOverlaysAndReadAtTheNextStart()
        {
            IServiceProvider services = Start();
            // GenerateUserControl also activates it, which looks over the generated message
            // registrations of 005, and so loads the WPF-typed overlay view model: not on Mono.
            var panel = services.GetRequiredService<CameraLoadOverlaySettingsViewModel>();
            CameraLoadOverlaySettings? sent = null;
            var overlay = new object();
            WeakReferenceMessenger.Default.Register<SettingChangedMessage<CameraLoadOverlaySettings>>(overlay, (_, message) => sent = message.Value);

            panel.SelectedRenderCameraLoadOption = RenderCameraLoadOption.InView;
            panel.SelectedRenderingOption = RenderingOption.DetailedCpu;
            panel.SelectedOverlayPosition = OverlayPosition.BottomRight;
            panel.SelectedUpdateInterval = UpdateInterval.FiveSeconds;
            WeakReferenceMessenger.Default.UnregisterAll(overlay);

            Assert.Equal(OverlayPosition.BottomRight, sent!.OverlayPosition);
            Assert.Equal(UpdateInterval.FiveSeconds, sent.UpdateInterval);
            var reread = Start().GetRequiredService<CameraLoadOverlaySettingsViewModel>();
            Assert.Equal(RenderCameraLoadOption.InView, reread.SelectedRenderCameraLoadOption);
            Assert.Equal(RenderingOption.DetailedCpu, reread.SelectedRenderingOption);
            Assert.Equal(OverlayPosition.BottomRight, reread.SelectedOverlayPosition);
            Assert.Equal(UpdateInterval.FiveSeconds, reread.SelectedUpdateInterval);
        }

        /// <summary>What Init does after merging the WPF dictionaries: builds the service provider.</summary>
        private static IServiceProvider Start()
        {
            object provider = typeof(PluginDefinition).GetMethod("ConfigureServiceProvider", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null);
            typeof(PluginDefinition).GetProperty(nameof(PluginDefinition.ServiceProvider))!.SetValue(null, provider);
            return PluginDefinition.ServiceProvider;
        }

        private static CameraLoadData Poll(IDataProvider<CameraLoadData> provider)
        {
            Task<CameraLoadData> poll = provider.GetDataAsync();
            Assert.True(poll.Wait(TimeSpan.FromSeconds(5)), "no reply reached the overlay");
            return poll.Result;
        }
    }
}
