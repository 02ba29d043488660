/*
 * Plays the FenmeFen plug-in's client and background jobs on a FenmeFenSite. A test builds the
 * site, starts the background plug-in and opens a toolbar on a view of the camera. The site then
 * answers the background's capability read, and the test clicks and checks the bytes stored in
 * site.Device.Tags, keyed by RCP+ command number. The order matters: a toolbar stays hidden until
 * the capability read, and a toolbar closed before it stays hidden. The options test and the
 * capability lookup go through statics of BIT_OptionsDialogPlugin and BIT_Background that the
 * tests share.
 */
using System;
using System.Linq;
using FenmeFen;
using FenmeFen.Background;
using FenmeFen.Client;
using Ixdalin.Dralevo.CommonMilestone.Camera;
using Ixdalin.Dralevo.RcpPlusCommandBuilder;
using Ixdalin.Dralevo.RuleEngineWrapper.Vcd;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;
using Xunit;

namespace Ixdalin.Dralevo.Tests.FenmeFen
{
    /// <summary>
    /// Tests of one xUnit collection run one after another, which these need because they share the
    /// plug-ins' statics.
    /// </summary>
    [Collection("FenmeFen host")]
    public class FenmeFenJobTests
    {
        [Fact]
        public void OptionsPageSavesChangesThatANewPageReadsBack()
        {
            var page = new BIT_OptionsDialogPlugin();
            var control = (BIT_OptionsUserControl)page.GenerateUserControl();
            // Each value differs from the statics set for the second session below, so reading
            // them back shows they came from the kept settings.
            control.EnableCounter = false;
            control.MaxNumberOfObjects = 40;
            control.EnableLiveBB = 2;
            // SaveChanges writes the control's values to the kept settings before the page closes.
            page.SaveChanges();
            page.Close();

            // Another session: the statics hold other values until the kept settings are read.
            BIT_OptionsDialogPlugin.EnableCounter = true;
            BIT_OptionsDialogPlugin.MaxNofObjects = 20;
            BIT_OptionsDialogPlugin.EnableLiveBB = 0;
            // A new page's control is filled from the kept settings, overriding the statics just
            // set.
            var reread = (BIT_OptionsUserControl)new BIT_OptionsDialogPlugin().GenerateUserControl();

            Assert.False(reread.EnableCounter);
            Assert.Equal(40, reread.MaxNumberOfObjects);
            Assert.Equal(2, reread.EnableLiveBB);
        }

        [Fact]
        public void BackgroundFindsTheCameraAndDecodesItsMetadata()
        {
            var site = new FenmeFenSite();
            site.Start();

            // As each camera object: follow the camera's metadata device and decode its frames.
            var camera = BIT_Background.FindPluginCameras().Single();
            var decoder = new Decoder();
            // LiveModeStart is set before Init, so the source delivers frames as soon as it
            // starts.
            var source = new MetadataLiveSource(camera.Value) { LiveModeStart = true };
            bool decoded = false;
            // Each frame's metadata string is decoded into the same decoder, whose objects,
            // counters and dome info the asserts read.
            source.LiveContentEvent += (sender, content) => decoded = BIT_Background.DecodeMetadata(decoder, content.Content.GetMetadataString());
            source.Init();
            // The frame is sent after Init, so the handler is already attached.
            site.SendFrame();

            Assert.Same(site.Camera, camera.Key);
            Assert.True(decoded);
            // The keys are sorted so that the decoder's dictionary order plays no part in the
            // check.
            Assert.Equal(new uint[] { 7, 9 }, decoder.Objects.Keys.OrderBy(k => k));
            // The right edge is compared to 128/255, about 0.501961, to six decimal places.
            Assert.Equal(128 / 255d, decoder[7].BoundingBox.Value.Right, 6);
            Assert.Equal(42u, decoder.CounterValues[1]);
            Assert.Equal(DomeInfos.AutoTrackerStateMode.Auto, ((DomeInfos)decoder.DomeInfo).TrackerMode);
        }

        [Fact]
        public void TrackerToolbarShowsForAPtzTrackerAndSetsTheMode()
        {
            var site = new FenmeFenSite();
            var background = site.Start();
            var tracker = site.OpenToolbar<AutoTrackerToolbarInstance>(new ToolbarPluginTracker());
            // Before the capability read the toolbar stays hidden.
            Assert.False(tracker.Visible);

            // The site answers the background's capability read; after that the activated toolbar
            // is visible.
            site.ReadCapabilities(background);
            tracker.Activate();
            // The click-menu item writes click-tracking mode to the TrackerMode register, which is
            // checked below.
            tracker.clickMenu_Click(null, EventArgs.Empty);
            // What a right click on object 7 of the overlay sends.
            background.SendRcppDriverCommand(site.Camera.FQID, BitConverter.GetBytes(7UL), PayloadTypes.T_OCTET, (ushort)Commands.AddClickTrackTarget, Direction.WRITE);

            Assert.True(tracker.Visible);
            Assert.Equal(new[] { (byte)EVCD_TrackerStateMode.e_autotracking_click_mode }, site.Device.Tags[(ushort)Commands.TrackerMode]);
            // The target sent with AddClickTrackTarget is stored as the eight bytes of 7UL.
            Assert.Equal(BitConverter.GetBytes(7UL), site.Device.Tags[(ushort)Commands.AddClickTrackTarget]);
        }

        [Fact]
        public void AccessoriesToolbarSendsTheChosenState()
        {
            var site = new FenmeFenSite();
            var background = site.Start();
            var accessories = site.OpenToolbar<MICAccessoriesToolbarInstance>(new ToolbarPluginMICAcessories());

            site.ReadCapabilities(background);
            accessories.Activate();
            // Each click writes one byte to its own register: IR, white light, and wiper or
            // washer.
            accessories.autoCovertMenu_ClickIR(null, EventArgs.Empty);
            accessories.onMenu_ClickWhiteLight(null, EventArgs.Empty);
            accessories.onMenu_ClickWasher(null, EventArgs.Empty);

            Assert.True(accessories.Visible);
            Assert.Equal(new[] { (byte)MicIlluminationIRStates.AutoCovert }, site.Device.Tags[(ushort)Commands.MicIR]);
            Assert.Equal(new[] { (byte)MicIlluminationWhiteLightStates.ON }, site.Device.Tags[(ushort)Commands.MicWhiteLight]);
            Assert.Equal(new[] { (byte)MicWiperStates.OnOnlyWasher }, site.Device.Tags[(ushort)Commands.MicWiper]);
        }

        [Fact]
        public void AccessoriesToolbarStaysHiddenForACameraWithoutAccessories()
        {
            // With capabilities 0x01 in place of the site's default, the accessories toolbar stays
            // hidden even after the read.
            var site = new FenmeFenSite(capabilities: 0x01);
            var background = site.Start();
            var accessories = site.OpenToolbar<MICAccessoriesToolbarInstance>(new ToolbarPluginMICAcessories());

            site.ReadCapabilities(background);

            Assert.False(accessories.Visible);
        }

        [Fact]
        public void ObjectPropertiesToolbarTogglesLabelsPerCamera()
        {
            var site = new FenmeFenSite();
            var background = site.Start();
            var properties = site.OpenToolbar<ObjectPropToolbarInstance>(new ToolbarPluginObjectProp());

            site.ReadCapabilities(background);
            properties.Activate();
            // Another camera's message arrives while the menu is open on this view's camera.
            var other = new BCA_Definition.ToolBarMessageData { CameraFQID = new FQID(site.Camera.FQID.ServerId, Guid.Empty, Guid.NewGuid(), Kind.Camera), isEnabled = true };
            EnvironmentManager.Instance.SendMessage(new Message("BIT.ToolBar", other));
            // Objects are switched on, then attributes are toggled twice, which leaves attributes
            // off.
            properties.objectALL_Click(null, EventArgs.Empty);
            properties.objectAttributes_Click(null, EventArgs.Empty);
            properties.objectAttributes_Click(null, EventArgs.Empty);

            // The per-camera choices live in the background's lookup table, keyed by the camera's
            // FQID.
            var choices = BIT_Background._cameraCapaLookUptable[site.Camera.FQID];
            Assert.True(properties.Visible);
            Assert.True(choices.hasObjects);
            Assert.False(choices.hasAttributes);
            // The clicks leave the other camera's message data untouched.
            Assert.False(other.hasObjects);
        }

        /// <summary>
        /// In these rows, IsIxdalinCamera follows the driver name and Get_PTZStatusFQID follows the
        /// PTZ flag. Only the row with capabilities ends with a lookup entry whose hasITracker is
        /// set.
        /// </summary>
        [Theory]
        [InlineData("Ixdalin camera", false, null, true, false, false)]
        [InlineData("Generic ONVIF", true, FenmeFenSite.AllCapabilities, false, true, true)]
        [InlineData("Generic ONVIF", true, null, false, true, false)]
        public void CamerasAreToldApartByDriverAndRcpReply(string driver, bool ptz, byte? capabilities, bool ixdalinDriver, bool isPtz, bool answersRcp)
        {
            var site = new FenmeFenSite(driver, ptz, capabilities);
            var background = site.Start();

            site.ReadCapabilities(background);
            // A view of the camera opens after the background's start; its toolbars keep the reply.
            site.OpenToolbar<AutoTrackerToolbarInstance>(new ToolbarPluginTracker());

            Assert.Equal(ixdalinDriver, CameraHelper.IsIxdalinCamera(site.Camera.FQID));
            Assert.Equal(isPtz, BIT_Background.Get_PTZStatusFQID(site.Camera.FQID));
            Assert.Equal(answersRcp, BIT_Background._cameraCapaLookUptable.TryGetValue(site.Camera.FQID, out var found) && found.hasITracker);
        }

        [Fact]
        public void ExportManagerTakesPartInAnExport()
        {
            // The export manager is made with default ExportParameters.
            var export = new BCA_Definition().GenerateExportManager(new ExportParameters());

            export.ExportStarting();
            export.ExportComplete();

            // After start and complete, the manager takes plug-in files into the export, reports
            // 100 and has an empty error message.
            Assert.True(export.IncludePluginFilesInExport);
            Assert.Equal(100, export.Progress);
            Assert.Equal("", export.LastErrorMessage);
        }

        [Fact]
        public void RulesToolbarTogglesTheRulesDisplay()
        {
            var site = new FenmeFenSite();
            var background = site.Start();
            var rules = site.OpenToolbar<RulesToolbarInstance>(new ToolbarPluginDrawRules());

            // The camera's message with rules off, then with rules on after the click.
            site.ReadCapabilities(background);
            // After the camera's message the rules toolbar is both shown and enabled.
            Assert.True(rules.Visible && rules.Enabled);
            rules.Activate();
            // The first click turns the camera's rules display on, from the off state the message
            // reported.
            Assert.Equal(DrawRulesState.ON, BIT_Background._cameraCapaLookUptable[site.Camera.FQID].rulesDisplay);
            // A second read refreshes the toolbar from the now-on state, so its tooltip offers to
            // disable.
            site.ReadCapabilities(background);
            Assert.True(rules.Visible && rules.Enabled);
            Assert.Equal("Click to Disable Rules Display", rules.Tooltip);
            rules.Activate();
            // The second click turns the display back off.
            Assert.Equal(DrawRulesState.OFF, BIT_Background._cameraCapaLookUptable[site.Camera.FQID].rulesDisplay);
        }

        /// <summary>
        /// Runs for each toolbar type that follows its camera's capability reply.
        /// </summary>
        [Theory]
        [InlineData(typeof(ToolbarPluginTracker))]
        [InlineData(typeof(ToolbarPluginMICAcessories))]
        [InlineData(typeof(ToolbarPluginAutoFocus))]
        public void AClosedToolbarNoLongerFollowsItsCamera(Type toolbar)
        {
            var site = new FenmeFenSite();
            var background = site.Start();
            // The toolbar plug-in is created from the row's type and opened through the shared
            // base types.
            var instance = site.OpenToolbar<ViewItemToolbarPluginInstance>((ViewItemToolbarPlugin)Activator.CreateInstance(toolbar));

            // The view is rebuilt: the host closes the tile's toolbar, then the camera reports in.
            instance.Close();
            site.ReadCapabilities(background);

            // A toolbar closed before the reply arrives stays hidden: the reply is not applied to
            // it.
            Assert.False(instance.Visible);
        }

        [Fact]
        public void FocusToolbarSendsDomeFocusCommands()
        {
            var site = new FenmeFenSite();
            var background = site.Start();
            var focus = site.OpenToolbar<AutoFocusToolbarInstance>(new ToolbarPluginAutoFocus());

            site.ReadCapabilities(background);
            focus.Activate();
            // Focusing near writes FOCUSNEAR to the DomeFocus register.
            focus.DomeFocusNear(null, EventArgs.Empty);

            Assert.True(focus.Visible);
            Assert.Equal(new[] { (byte)DomeAutoFocusState.FOCUSNEAR }, site.Device.Tags[(ushort)Commands.DomeFocus]);
        }
    }
}
