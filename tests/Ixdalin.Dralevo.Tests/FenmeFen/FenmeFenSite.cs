using System;
using System.Collections.Generic;
using CameraStandIn;
using FenmeFen.Background;
using FenmeFen.Client;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using Xunit;

namespace Ixdalin.Dralevo.Tests.FenmeFen
{
    [CollectionDefinition("FenmeFen host", DisableParallelization = true)]
    public class FenmeFenHostCollection
    {
    }

    /// <summary>
    /// Plays the host after BCA_Definition.Init: a site with one hardware (camera and metadata
    /// device) answered by the camera stand-in, the options page and the background plug-in that
    /// Init registers, and the camera's view item.
    /// </summary>
    internal sealed class FenmeFenSite
    {
        public const byte AllCapabilities = 0x1F;

        public FenmeFenSite(string driver = "Ixdalin PTZ camera", bool ptz = true, byte? capabilities = AllCapabilities)
        {
            // The host is a WPF program, which knows the toolbar icons' pack:// URIs.
            if (!UriParser.IsKnownScheme("pack"))
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            var server = new ServerId(Guid.NewGuid()) { UserContext = new object() };
            Configuration.Instance.Clear();
            EnvironmentManager.Instance.CurrentSite = new FQID(server, Guid.Empty, server.Id, Kind.Server);
            var hardware = new Item(new FQID(server, server.Id, Guid.NewGuid(), Kind.Hardware), "Hardware");
            hardware.Properties["Model"] = "Model";
            hardware.Properties["Address"] = "http://127.0.0.1";
            hardware.Properties["ProductID"] = driver;
            Camera = new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Camera), "Camera");
            if (ptz)
                Camera.Properties["PTZ"] = "Yes";
            var metadata = new Item(new FQID(server, hardware.FQID.ObjectId, Guid.NewGuid(), Kind.Metadata), "Metadata");
            foreach (var item in new[] { hardware, Camera, metadata })
                Configuration.Instance.AddItem(item);

            Device = new RcpCameraStandIn(Camera.FQID, metadata.FQID);
            if (capabilities.HasValue)
                Device.Tags[(ushort)Commands.Capabilities] = new[] { capabilities.Value };

            ViewItem = new Item(new FQID(server, Guid.Empty, Guid.NewGuid(), Guid.Empty), "View item");
            ViewItem.Properties["CameraId"] = Camera.FQID.ObjectId.ToString();
        }

        public Item Camera { get; }
        public Item ViewItem { get; }
        public RcpCameraStandIn Device { get; }

        /// <summary>
        /// The host creates the options page (loading the kept settings) and the background.
        /// BIT_CameraObj holds WPF shapes, so Mono cannot load it: the background's Init, which
        /// makes one per camera, is not run; <see cref="ReadCapabilities"/> plays its part.
        /// </summary>
        public BIT_Background Start()
        {
            new BIT_OptionsDialogPlugin();
            return new BIT_Background();
        }

        /// <summary>
        /// What a camera object does at its start: the RCP+ query of its CheckIxdalinPTZ, whose
        /// reply its _ResponseHandler hands to the background.
        /// </summary>
        public void ReadCapabilities(BIT_Background background)
        {
            var camera = Camera.FQID;
            var receiver = EnvironmentManager.Instance.RegisterReceiver((message, destination, sender) =>
            {
                var reply = (DriverResponseData)message.Data;
                if (reply.Success && ((FQID)reply.SyncObject).EqualGuids(camera))
                    background.parseResponse(reply.Response, camera);
                return null;
            }, new MessageIdFilter(MessageId.Control.DriverResponse));
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.DriverCommand, new DriverCommandData
            {
                Command = "GET:rcp.xml",
                Parameter = "command=0x0b2b&type=T_OCTET&direction=READ&num=1",
                SyncObject = camera
            }), camera);
            EnvironmentManager.Instance.UnRegisterReceiver(receiver);
        }

        public T OpenToolbar<T>(VideoOS.Platform.Client.ViewItemToolbarPlugin plugin) where T : VideoOS.Platform.Client.ViewItemToolbarPluginInstance
        {
            plugin.Init();
            var instance = (T)plugin.GenerateViewItemToolbarPluginInstance();
            instance.Init(ViewItem, new Item(new FQID(), "Window"));
            return instance;
        }

        /// <summary>One frame with objects 7 and 9, counter 1 at 42 and the tracker in auto mode.</summary>
        public void SendFrame()
        {
            Device.SendMetadata(new[] { (7u, (byte)0, (byte)0, (byte)128, (byte)254), (9u, (byte)10, (byte)10, (byte)20, (byte)20) },
                new Dictionary<byte, uint> { { 1, 42 } }, (byte)EVCD_TrackerStateMode.e_autotracking_auto_mode);
        }
    }
}
