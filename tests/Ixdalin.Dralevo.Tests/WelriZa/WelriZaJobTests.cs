#pragma warning disable CS0612 // the view item control is marked obsolete
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CameraStandIn;
using global::WelriZa;
using global::WelriZa.Client;
using Ixdalin_GPUDewarperAIO_dotNet;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using Xunit;
using Host = Ixdalin.Dralevo.Tests.WelriZa.WelriZaHost;

namespace Ixdalin.Dralevo.Tests.WelriZa
{
    /// <summary>
    /// Uses the host collection, which runs these tests one at a time, because each host clears the
    /// global Configuration and sets the current site.
    /// </summary>
    [Collection("WelriZa host")]
    public class WelriZaJobTests
    {
        /// <summary>
        /// This is the layout value that WorkingView reads from the first four bytes of a preset's
        /// config.
        /// </summary>
        private const int Corridor = (int)E_AIOD_DewarpingMode.AIOD_DM_CORRIDOR;

        [Fact]
        public void LiveViewShowsTheCamerasFramesThroughTheDewarper()
        {
            using (var host = new Host())
            {
                var view = host.Show(host.NewManager(), Mode.ClientLive);
                host.Video.Start();

                // Waits until a printout has the camera's full frame size, which PrintFrame takes
                // as the sign that a dewarped frame arrived; its assert fails the test if none
                // does.
                var printed = Host.PrintFrame(view, host.Video.Width, host.Video.Height);
                host.Close(view);

                // The camera's frames are red-tinted (V above U).
                var pixel = printed.GetPixel(100, 100);
                Assert.True(pixel.R > pixel.B + 50, pixel.ToString());
                Assert.Equal("Contoso Dewarping Plug-in: Fisheye", ClientControl.Instance.LastPrinted.Title);
            }
        }

        [Fact]
        public void PlaybackViewFollowsThePlaybackTimeAndCommands()
        {
            using (var host = new Host())
            {
                // These are filled by the two receivers below from the messages the view sends;
                // default means that none has come yet.
                DateTime shown = default, moved = default;
                var info = EnvironmentManager.Instance.RegisterReceiver((m, d, s) => { shown = ((PlaybackTimeInformationData)m.Data).CurrentTime; return null; },
                    new MessageIdFilter("SmartClient.PlaybackDeviceInformation"));
                var command = EnvironmentManager.Instance.RegisterReceiver((m, d, s) => { moved = ((PlaybackCommandData)m.Data).DateTime; return null; },
                    new MessageIdFilter("SmartClient.PlaybackCommand"));
                var view = host.Show(host.NewManager(), Mode.ClientPlayback);
                var frame = host.Video.RecordingStart.AddSeconds(1);

                // PlayStop makes the view answer with its current playback time, which sets shown.
                Host.Send("SmartClient.PlaybackIndication", new PlaybackCommandData { Command = "PlayStop" });
                Assert.True(Host.PumpUntil(() => shown != default));
                // The time asked lies 10 ms past the frame, yet the test expects the view to
                // report the frame's own time.
                Host.Send("SmartClient.PlaybackCurrentTimeIndication", frame.AddMilliseconds(10));
                Assert.True(Host.PumpUntil(() => shown == frame), "shown " + shown.TimeOfDay);
                Host.Send("SmartClient.PlaybackIndication", new PlaybackCommandData { Command = "Next" });
                // Next must ask the host to move exactly one FrameInterval past the shown frame.
                Assert.True(Host.PumpUntil(() => moved == frame + VideoCameraStandIn.FrameInterval), "moved to " + moved.TimeOfDay);
                Host.PrintFrame(view, host.Video.Width, host.Video.Height);

                host.Close(view);
                // The receivers are registered on the global EnvironmentManager, so they are taken
                // off before the next test runs.
                EnvironmentManager.Instance.UnRegisterReceiver(info);
                EnvironmentManager.Instance.UnRegisterReceiver(command);
            }
        }

        [Fact]
        public void MouseSteersTheVirtualPtzAndTheButtonsSwitchTheLayout()
        {
            using (var host = new Host())
            {
                var manager = host.NewManager();
                var view = host.ShowLive(manager);

                // A left drag of 50 pixels to the right across the dewarper stage, raised through
                // the controls' protected On methods as real input would be.
                Host.Mouse(view, "_dewarperStage", "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Host.Mouse(view, "_dewarperStage", "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 60, 10, 0));
                Host.Mouse(view, "_dewarperStage", "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 60, 10, 0));
                // The corridor button switches the layout after the drag, and Close then keeps the
                // working view in preset 0.
                Host.Mouse(view, "_viewCorridor", "OnClick", EventArgs.Empty);
                host.Close(view);

                // The expected pan of 50 equals the drag's horizontal distance, 60 minus 10.
                Assert.Equal((Corridor, 50), Host.WorkingView(manager));
            }
        }

        [Fact]
        public void CamerasModelAndMountingChosenInThePanelAreKeptInTheViewItem()
        {
            using (var host = new Host())
            {
                // What the WPF panel does with the user's choices.
                var manager = host.NewManager();
                manager.Model = "Ixdalin IP panoramic 7000; 180";
                manager.Mounting = "Wall";
                // The camera list entry holds the camera's serialized item as UTF-16 bytes in
                // Base64, at index 1.
                manager.SetCameraList(new CameraListItemProperties
                {
                    Name = host.Camera.Name,
                    ItemString = Convert.ToBase64String(Encoding.Unicode.GetBytes(host.Camera.Serialize()))
                }, 1);
                // Another view item with another camera.
                var camera = new Item(new FQID(host.Camera.FQID.ServerId, host.Camera.FQID.ParentId, Guid.NewGuid(), Kind.Camera), "Fisheye 2");
                Configuration.Instance.AddItem(camera);
                var other = host.NewManager(camera: camera);
                other.Mounting = "Floor";

                // With no camera chosen, whatever reloaded and otherReloaded hold comes only from
                // the properties saved under each view item's FQID.
                var reloaded = host.NewManager(chooseCamera: false, viewItem: manager.FQID);
                var otherReloaded = host.NewManager(chooseCamera: false, viewItem: other.FQID);

                // Each view item keeps its own camera and mounting, so saving the second did not
                // overwrite the first.
                Assert.True(otherReloaded.SelectedCamera.FQID.EqualGuids(camera.FQID));
                Assert.Equal("Floor", otherReloaded.Mounting);
                Assert.True(reloaded.SelectedCamera.FQID.EqualGuids(host.Camera.FQID));
                Assert.Equal("Ixdalin IP panoramic 7000; 180", reloaded.Model);
                Assert.Equal("Wall", reloaded.Mounting);
                var listed = reloaded.GetCameraListItemProperties(1);
                Assert.Equal("Fisheye", listed.Name);
                Assert.True(Item.Deserialize(Encoding.Unicode.GetString(Convert.FromBase64String(listed.ItemString))).FQID.EqualGuids(host.Camera.FQID));
            }
        }

        [Fact]
        public void PresetSavedInTheLastSlotIsRecalledFromTheToolbarMenu()
        {
            using (var host = new Host())
            {
                // The panel saves a preset through SetPreset, which hops to WPF's dispatcher; the
                // properties are written here as SetPreset writes them (slot 16, the last).
                var manager = host.NewManager();
                // Property keys join propPreset, the embedded camera's FQID property and the slot
                // number, and each slot then has its own Config and Name entries.
                string key = BDewarping_ViewItemManager.propPreset + manager.GetProperty(ClientControl.EmbeddedCameraFQIDProperty) + "16";
                // A 5120-byte config, all zero except its first four bytes, which hold the
                // corridor layout.
                var config = new byte[5120];
                BitConverter.GetBytes(Corridor).CopyTo(config, 0);
                manager.SetProperty(key + "Config", Convert.ToBase64String(config));
                manager.SetProperty(key + "Name", "Door");
                // The properties must be saved before a new manager for the same view item can
                // load them.
                manager.SaveProperties();
                manager = host.NewManager(chooseCamera: false, viewItem: manager.FQID);
                var view = host.ShowLive(manager);

                Host.ClickToolbar(new ToolbarPluginPresets(), view);
                var menu = Host.Private<ContextMenuStrip>(view, "_presetsMenuStrip");
                Assert.Equal(new[] { "Door" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                // Clicking the entry loads slot 16 into the working view, which Close keeps in
                // preset 0 for the check below.
                Host.Raise(menu, "OnItemClicked", new ToolStripItemClickedEventArgs(menu.Items[0]));
                host.Close(view);

                Assert.Equal(Corridor, Host.WorkingView(manager).Layout);
            }
        }

        [Fact]
        public void SnapshotFromTheToolbarGoesToTheOptionsFolderAsJpg()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string snapshots = Directory.CreateDirectory(Path.Combine(folder, "snapshots")).FullName;
            using (var host = new Host())
            {
                var page = new BDewarping_OptionsDialogPlugin();
                var options = (BDewarping_OptionsUserControl)page.GenerateUserControl();
                options.SnapshotPath = snapshots;
                options.UsePNG = false;
                page.SaveChanges();
                var view = host.ShowLive(host.NewManager());

                Host.ClickToolbar(new ToolbarPluginSnapshot(), view);
                host.Close(view);
            }

            // The code joins folder and name with '\', which is a plain character on Linux.
            string file = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Single();
            // Skipping the folder and one separator character leaves the file name, which starts
            // with the camera's name whichever separator joined them.
            Assert.StartsWith("Fisheye ", file.Substring(snapshots.Length + 1));
            Assert.EndsWith(".jpg", file);
            using (var image = Image.FromFile(file))
            {
                Assert.Equal(ImageFormat.Jpeg, image.RawFormat);
                // The snapshot has the 320 x 240 frame size, not the size of the 400 x 300 window.
                Assert.Equal(new Size(320, 240), image.Size);
            }
            // The folder is deleted only after the image is disposed, since Image.FromFile keeps
            // the file open until then.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ResizeAndSnapshotWhileTheDewarperIsBusyElsewhereGoOnQuietly()
        {
            using (var host = new Host())
            {
                var view = host.ShowLive(host.NewManager());
                // The view's own mutex around the dewarper is taken through reflection so that
                // another thread can hold it.
                var mutex = Host.Private<Mutex>(view, "_transformMutex");
                var log = new StringWriter();
                var listener = new TextWriterTraceListener(log);
                var held = new ManualResetEvent(false);
                var done = new ManualResetEvent(false);
                // Another thread holds the dewarper over the one second that the view waits.
                var busy = new Thread(() => { mutex.WaitOne(); held.Set(); done.WaitOne(); mutex.ReleaseMutex(); }) { IsBackground = true };
                busy.Start();
                held.WaitOne();
                // The listener is added after setup, so the log holds only what the resize and the
                // snapshot trace.
                Trace.Listeners.Add(listener);
                try
                {
                    view.Parent.ClientSize = new Size(500, 400);
                    Host.ClickToolbar(new ToolbarPluginSnapshot(), view);
                }
                finally
                {
                    Trace.Listeners.Remove(listener);
                    done.Set();
                    busy.Join();
                }
                host.Close(view);

                Assert.DoesNotContain("ERROR EnvironmentManager: WelriZa.Client.BDewarping_Toolbar.snapshot", log.ToString());
            }
        }

        [Fact]
        public void PrintingKeepsNoFrameBehind()
        {
            using (var host = new Host())
            {
                var view = host.ShowLive(host.NewManager());
                host.Video.Stop();
                // Collects twice around the finalizer run, so bitmaps freed by finalizers are gone
                // before the working set is read.
                Func<long> memory = () =>
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                    using (var process = Process.GetCurrentProcess())
                        return process.WorkingSet64;
                };

                long before = memory();
                for (int i = 0; i < 200; i++)
                    view.Print();
                // Keeping 200 prints of 320 × 240 × 4 bytes would hold 61,440,000 bytes; the
                // 20,000,000-byte limit allows about a third of that.
                long grown = memory() - before;
                host.Close(view);

                // 200 frames of 320 x 240 ARGB are 61 MB.
                Assert.True(grown < 20000000, grown + " bytes more");
            }
        }

        [Fact]
        public void OptionsAreKeptReadBackAndExportedForTheOfflineClient()
        {
            var page = new BDewarping_OptionsDialogPlugin();
            var control = (BDewarping_OptionsUserControl)page.GenerateUserControl();
            control.SnapshotPath = "/snapshots";
            control.UsePNG = false;
            control.DisableWarnings = true;
            page.SaveChanges();
            page.Close();
            var reread = (BDewarping_OptionsUserControl)new BDewarping_OptionsDialogPlugin().GenerateUserControl();
            Assert.Equal(("/snapshots", false, true), (reread.SnapshotPath, reread.UsePNG, reread.DisableWarnings));

            // Init hands its options page to the export manager.
            var definition = new BDewarping_Definition();
            // The definition is given the options page as its Init would add it, so the export
            // manager has that page to export.
            definition.OptionsDialogPlugins.Add(new BDewarping_OptionsDialogPlugin());
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(folder, "export"));
            definition.GenerateExportManager(new ExportParameters { DestinationDirectory = Path.Combine(folder, "export") }).ExportStarting();
            string exported = Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Single();

            // The offline client reads the exported file from its Data folder.
            string offline = AppDomain.CurrentDomain.BaseDirectory + "..\\Data\\IxdalinDeawarpingOptions.xml";
            Directory.CreateDirectory(Path.GetDirectoryName(offline));
            File.Copy(exported, offline, true);
            // The static options are set away from the exported values, so the asserts pass only
            // if the offline load reads the copied file.
            BDewarping_OptionsDialogPlugin.SnapshotPath = null;
            BDewarping_OptionsDialogPlugin.UsePNG = true;
            EnvironmentManager.Instance.SmartClientInOfflineMode = true;
            try
            {
                // The test expects that constructing the page in offline mode loads the options
                // from the exported file.
                new BDewarping_OptionsDialogPlugin();
            }
            finally
            {
                EnvironmentManager.Instance.SmartClientInOfflineMode = false;
                File.Delete(offline);
                Directory.Delete(folder, true);
            }
            Assert.Equal("/snapshots", BDewarping_OptionsDialogPlugin.SnapshotPath);
            Assert.False(BDewarping_OptionsDialogPlugin.UsePNG);
        }

        [Fact]
        public void WorkingViewIsRestoredInTheNextSessionAndInstancesAreCounted()
        {
            using (var host = new Host())
            {
                var manager = host.NewManager();
                var first = host.ShowLive(manager);
                Host.Mouse(first, "_viewCorridor", "OnClick", EventArgs.Empty);
                host.Close(first);

                var second = host.Show(manager, Mode.ClientLive);
                Host.PrintFrame(second, host.Video.Width, host.Video.Height);
                host.Close(second);
                // The corridor layout chosen in the first session comes back in the second.
                Assert.Equal(Corridor, Host.WorkingView(manager).Layout);

                // The panel warns above 4 instances; the count only falls when one is finalized.
                var more = Enumerable.Range(0, 3).Select(_ => manager.GenerateViewItemUserControl()).ToList();
                Assert.True(BDewarping_ViewItemUserControl.InstanceCount() > 4);
                more.ForEach(c => c.Dispose());
                // Keeps first reachable up to this point, so its finalizer cannot lower the count
                // before the check.
                GC.KeepAlive(first);
            }
        }

        [Fact]
        public void PlaybackFramesComeAtTheViewsSizeAfterAResize()
        {
            using (var host = new Host())
            {
                var view = host.Show(host.NewManager(), Mode.ClientPlayback);
                Host.Send("SmartClient.PlaybackIndication", new PlaybackCommandData { Command = "PlayStop" });
                Host.Send("SmartClient.PlaybackCurrentTimeIndication", host.Video.RecordingStart.AddSeconds(1));
                Host.PrintFrame(view, host.Video.Width, host.Video.Height);

                view.Parent.ClientSize = new Size(500, 400);
                Host.PumpUntil(() => false, 300);
                Host.Send("SmartClient.PlaybackCurrentTimeIndication", host.Video.RecordingStart.AddSeconds(2));
                var picture = view.Controls.Find("pictureBox", true)[0];
                // Frames are expected at the picture box size rounded down to multiples of four: a
                // width of 498 gives 496.
                Host.PrintFrame(view, picture.Width / 4 * 4, picture.Height / 4 * 4);
                host.Close(view);
            }
        }

        [Fact]
        public void CameraOfAnotherMakeGetsNoDewarper()
        {
            // A hardware driver name other than the panoramic one the host uses by default.
            using (var host = new Host("Other panoramic"))
            {
                var view = host.Show(host.NewManager(), Mode.ClientLive);
                host.Video.Start();
                var before = ClientControl.Instance.LastPrinted.Image;

                Host.PumpUntil(() => false, 500);
                view.Print();
                host.Close(view);

                // The same object means that printing produced no new printout.
                Assert.Same(before, ClientControl.Instance.LastPrinted.Image);
            }
        }

        [Theory]
        [InlineData("23.2.11.1", true)]
        [InlineData("24.1.0.0", false)]
        [InlineData("mono", true)]
        [InlineData(null, true)]
        public void ClientsBefore2024R1AreRefused(string version, bool refused)
        {
            Assert.Equal(refused, BDewarping_Definition.IsBelow2024R1(version));
        }
    }
}
