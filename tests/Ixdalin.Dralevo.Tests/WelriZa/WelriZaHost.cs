#pragma warning disable CS0612 // the view item control is marked obsolete
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CameraStandIn;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using WelriZa.Client;
using Xunit;
using Message = VideoOS.Platform.Messaging.Message;

namespace Ixdalin.Dralevo.Tests.WelriZa
{
    [CollectionDefinition("WelriZa host", DisableParallelization = true)]
    public class WelriZaHostCollection
    {
    }

    /// <summary>
    /// Plays the host after BDewarping_Definition.Init (which shows a WPF message box on old
    /// clients, so Mono cannot run it): a site with one panoramic camera whose video the camera
    /// stand-in serves, the view item plug-in that Init registers, and a window per view item.
    /// </summary>
    internal sealed class WelriZaHost : IDisposable
    {
        private readonly System.Collections.Generic.List<BDewarping_ViewItemUserControl> _open = new System.Collections.Generic.List<BDewarping_ViewItemUserControl>();
        private Form _window;

        public WelriZaHost(string driver = "Ixdalin panoramic camera")
        {
            var server = new ServerId(Guid.NewGuid()) { UserContext = new object() };
            Configuration.Instance.Clear();
            EnvironmentManager.Instance.CurrentSite = new FQID(server, Guid.Empty, server.Id, Kind.Server);
            var hardware = new Item(new FQID(server, server.Id, Guid.NewGuid(), Kind.Hardware), "Hardware");
            hardware.Properties["ProductID"] = driver;
            Camera = new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Camera), "Fisheye");
            Configuration.Instance.AddItem(hardware);
            Configuration.Instance.AddItem(Camera);
            Video = new VideoCameraStandIn(Camera.FQID, DateTime.UtcNow.AddMinutes(-10));
            Plugin.Init();
        }

        public Item Camera { get; }
        public VideoCameraStandIn Video { get; }
        public BDewarping_ViewItemPlugin Plugin { get; } = new BDewarping_ViewItemPlugin();

        /// <summary>
        /// A view item's manager as the host makes it: properties loaded (the kept ones of the
        /// view item given, else a new view item's), then the camera chosen.
        /// </summary>
        public BDewarping_ViewItemManager NewManager(bool chooseCamera = true, FQID viewItem = null, Item camera = null)
        {
            var manager = (BDewarping_ViewItemManager)Plugin.GenerateViewItemManager();
            manager.FQID = viewItem ?? new FQID(null, Guid.Empty, Guid.NewGuid(), Guid.Empty);
            manager.PropertiesLoaded();
            if (chooseCamera)
                manager.SelectedCamera = camera ?? Camera;
            return manager;
        }

        /// <summary>Shows the view item in a window in the mode asked, selected.</summary>
        public BDewarping_ViewItemUserControl Show(BDewarping_ViewItemManager manager, Mode mode)
        {
            var view = (BDewarping_ViewItemUserControl)manager.GenerateViewItemUserControl();
            view.WindowInformation.Mode = mode;
            view.Dock = DockStyle.Fill;
            _window?.Dispose();
            _window = new Form { ClientSize = new Size(400, 300), StartPosition = FormStartPosition.Manual, Location = Point.Empty };
            _window.Controls.Add(view);
            _window.Show();
            view.Init();
            _open.Add(view);
            view.Selected = true;
            return view;
        }

        /// <summary>Shows the view item live, with the camera streaming, once its first frame is dewarped.</summary>
        public BDewarping_ViewItemUserControl ShowLive(BDewarping_ViewItemManager manager)
        {
            var view = Show(manager, Mode.ClientLive);
            Video.Start();
            PrintFrame(view, Video.Width, Video.Height);
            return view;
        }

        public static bool PumpUntil(Func<bool> done, int milliseconds = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (DateTime.UtcNow < end)
            {
                Application.DoEvents();
                if (done())
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>Prints the view until the printout is a dewarped frame of the size asked.</summary>
        public static Bitmap PrintFrame(BDewarping_ViewItemUserControl view, int width, int height)
        {
            Bitmap printed = null;
            PumpUntil(() =>
            {
                view.Print();
                printed = ClientControl.Instance.LastPrinted.Image as Bitmap;
                return printed != null && printed.Width == width && printed.Height == height;
            });
            Assert.Equal(new Size(width, height), printed?.Size);
            return printed;
        }

        /// <summary>Clicks a toolbar button of the view with the mouse over the view.</summary>
        public static void ClickToolbar(ViewItemToolbarPlugin plugin, Control view)
        {
            plugin.Init();
            var button = plugin.GenerateViewItemToolbarPluginInstance();
            button.Init(new Item(new FQID(), "View item"), new Item(new FQID(), "Window"));
            Cursor.Position = view.PointToScreen(new Point(view.Width / 2, view.Height / 2));
            button.Activate();
        }

        public static void Send(string messageId, object data)
        {
            EnvironmentManager.Instance.SendMessage(new Message(messageId, data));
        }

        /// <summary>
        /// Closes the view as the host does. Close first keeps the working view in preset 0 and
        /// then stores it through SetPreset, which names WPF's Application: Mono stops there, so
        /// the rest of Close (ending the sessions, the fetch thread and the receivers) is done here
        /// through the same private steps.
        /// </summary>
        public void Close(BDewarping_ViewItemUserControl view)
        {
            if (!_open.Remove(view))
                return;
            try
            {
                view.Close();
                return;
            }
            catch (System.IO.FileNotFoundException e) when (e.FileName.StartsWith("PresentationFramework"))
            {
            }
            foreach (var flag in new[] { "_stop", "_stopLive", "_stopPlayback" })
                Private(view, flag, true);
            foreach (var step in new[] { "CloseLiveSession", "ClosePlaybackSession", "RemoveApplicationEventListeners" })
                typeof(BDewarping_ViewItemUserControl).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, null);
        }

        public static void Private(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public static T Private<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        /// <summary>What the user's mouse does to a control of the view (found by name).</summary>
        public static void Mouse(Control view, string control, string on, EventArgs e)
        {
            Raise(view.Controls.Find(control, true)[0], on, e);
        }

        /// <summary>Raises an event of a control as its user input does, through its On... method.</summary>
        public static void Raise(Control target, string on, EventArgs e)
        {
            var type = target.GetType();
            while (type.GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) == null)
                type = type.BaseType;
            type.GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Invoke(target, new object[] { e });
        }

        /// <summary>The dewarper's layout and pan in the working view (preset 0), as the stand-in keeps them.</summary>
        public static (int Layout, int Pan) WorkingView(BDewarping_ViewItemManager manager)
        {
            var config = Convert.FromBase64String(manager.GetPreset(0).Config);
            return (BitConverter.ToInt32(config, 0), BitConverter.ToInt32(config, 4));
        }

        /// <summary>Closes the views still open (a failed test's), whose fetch threads would keep the run alive.</summary>
        public void Dispose()
        {
            _open.ToList().ForEach(Close);
            Video.Stop();
            _window?.Dispose();
        }
    }
}
