using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using FenmeFen.Client;
using Ixdalin.Dralevo.CommonMilestone.Metadata;
using Ixdalin.Dralevo.RcpPlusCommandBuilder;
using Ixdalin.Dralevo.RuleEngineWrapper.Vcd;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using static FenmeFen.BCA_Definition;

namespace FenmeFen.Background
{
    /// <summary>
    /// Background part of the plug-in: keeps a BIT_CameraObj for each camera of the site that has
    /// a metadata device, tells the toolbars each camera's capabilities ("BIT.ToolBar"), sends
    /// RCP+ commands through the camera's driver, and puts each camera's decoded objects on the
    /// camera's views that the client opens.
    /// </summary>
    public class BIT_Background : BackgroundPlugin
    {
        internal static BIT_Background Instance { get; private set; }

        /// <summary>
        /// The capabilities and toolbar choices of each camera, shared by the toolbar instances.
        /// </summary>
        internal static ConcurrentDictionary<FQID, ToolBarMessageData> _cameraCapaLookUptable = new ConcurrentDictionary<FQID, ToolBarMessageData>();

        /// <summary>
        /// The camera objects by camera id; made by Init.
        /// </summary>
        internal ConcurrentDictionary<Guid, BIT_CameraObj> _cameraObjects;

        private readonly ConcurrentDictionary<Guid, List<ImageViewerAddOn>> _views = new ConcurrentDictionary<Guid, List<ImageViewerAddOn>>();

        public BIT_Background()
        {
            Instance = this;
        }

        public override Guid Id => FenmeFenBackgroundPlugin;

        public override string Name => StaticName + " Background";

        public override void Init()
        {
            _cameraObjects = new ConcurrentDictionary<Guid, BIT_CameraObj>();
            foreach (var camera in FindPluginCameras())
            {
                _cameraObjects[camera.Key.FQID.ObjectId] = new BIT_CameraObj(camera.Key, camera.Value);
            }
            ClientControl.Instance.NewImageViewerControlEvent += NewImageViewerControl;
        }

        /// <summary>
        /// The cameras of the site that have a metadata device (on the same hardware), each with
        /// that device.
        /// </summary>
        internal static List<KeyValuePair<Item, Item>> FindPluginCameras()
        {
            var items = Configuration.Instance.Items;
            var cameras = new List<KeyValuePair<Item, Item>>();
            foreach (Item camera in items.Where(i => i.FQID.Kind == Kind.Camera))
            {
                Item metadata = items.FirstOrDefault(i => i.FQID.Kind == Kind.Metadata && i.FQID.ParentId == camera.FQID.ParentId);
                if (metadata != null)
                {
                    cameras.Add(new KeyValuePair<Item, Item>(camera, metadata));
                }
            }
            return cameras;
        }

        /// <summary>
        /// Decodes one live metadata document of a camera with the camera's decoder; false when
        /// it holds no VCD data or the decoder refuses it.
        /// </summary>
        internal static bool DecodeMetadata(Decoder decoder, string metadataXml)
        {
            byte[] vcd = MetadataExtractor.GetVCData(metadataXml);
            return vcd != null && decoder.DecodePacket(vcd, false);
        }

        public override void Close()
        {
            ClientControl.Instance.NewImageViewerControlEvent -= NewImageViewerControl;
            foreach (var cameraObj in _cameraObjects?.Values ?? Enumerable.Empty<BIT_CameraObj>())
            {
                cameraObj.Dispose();
            }
            _cameraObjects?.Clear();
            _views.Clear();
        }

        private void NewImageViewerControl(ImageViewerAddOn imageViewerAddOn)
        {
            if (imageViewerAddOn.CameraFQID != null && _cameraObjects != null && _cameraObjects.ContainsKey(imageViewerAddOn.CameraFQID.ObjectId))
            {
                _views.GetOrAdd(imageViewerAddOn.CameraFQID.ObjectId, _ => new List<ImageViewerAddOn>()).Add(imageViewerAddOn);
            }
        }

        /// <summary>
        /// A camera's metadata frame was decoded: tell its toolbars the tracker state and draw the
        /// frame on the camera's views.
        /// </summary>
        internal void FrameDecoded(BIT_CameraObj cameraObj, FQID cameraFqid)
        {
            Publish(cameraFqid, data => data.trackerState = cameraObj.TrackerState);
            if (cameraObj.IsIxdalin == IXDALINCam.IS_IXDALIN && BIT_OptionsDialogPlugin.EnablePlugin && _views.TryGetValue(cameraFqid.ObjectId, out var views))
            {
                _cameraCapaLookUptable.TryGetValue(cameraFqid, out var choices);
                // WPF shapes are made and changed on the client's UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    foreach (var view in views)
                    {
                        cameraObj.DrawOverlay(view, choices);
                    }
                });
            }
        }

        /// <summary>
        /// Updates the camera's entry of the capability table and sends it to the toolbars.
        /// </summary>
        private static void Publish(FQID cameraFqid, Action<ToolBarMessageData> update)
        {
            var data = _cameraCapaLookUptable.GetOrAdd(cameraFqid, _ => new ToolBarMessageData());
            update(data);
            data.CameraFQID = cameraFqid;
            data.isEnabled = BIT_OptionsDialogPlugin.EnablePlugin;
            EnvironmentManager.Instance.SendMessage(new Message("BIT.ToolBar", data));
        }

        /// <summary>
        /// Whether the site marks the camera as PTZ.
        /// </summary>
        internal static bool Get_PTZStatusFQID(FQID cameraFqid)
        {
            return HasProperty(cameraFqid, "PTZ");
        }

        /// <summary>
        /// Whether the site marks the camera as panoramic.
        /// </summary>
        internal static bool Get_PanoCamera(FQID cameraFqid)
        {
            return HasProperty(cameraFqid, "Panoramic");
        }

        private static bool HasProperty(FQID cameraFqid, string property)
        {
            Item camera = Configuration.Instance.GetItem(cameraFqid);
            return camera != null && camera.Properties.TryGetValue(property, out var value) && value == "Yes";
        }

        /// <summary>
        /// The camera shown in the view item (its "CameraId" property), or null.
        /// </summary>
        internal static FQID FindCurrentCamera(Item viewItem, Item window)
        {
            if (viewItem == null || !viewItem.Properties.TryGetValue("CameraId", out var cameraId))
                return null;
            return Configuration.Instance.Items.FirstOrDefault(i => i.FQID.Kind == Kind.Camera && i.FQID.ObjectId.ToString() == cameraId)?.FQID;
        }

        internal static void addorupdateCapa(FQID cameraFqid, ToolBarMessageData data)
        {
            if (cameraFqid != null && data != null)
            {
                // A camera's entry keeps what its RCP+ reply brought; a toolbar adds what it read
                // from the site.
                _cameraCapaLookUptable.AddOrUpdate(cameraFqid, data, (key, existing) =>
                {
                    existing.hasPtz = data.hasPtz;
                    existing.hasPanoramic |= data.hasPanoramic;
                    return existing;
                });
            }
        }

        /// <summary>
        /// Reads a camera's RCP+ reply. The capabilities reply sets the camera's toolbar
        /// capabilities; replies to other commands change nothing here.
        /// </summary>
        internal void parseResponse(string response, FQID cameraFqid)
        {
            string command = XDocument.Parse(response).Root?.Element("command")?.Element("hex")?.Value;
            if (!string.Equals(command, "0x" + ((ushort)Commands.Capabilities).ToString("x4"), StringComparison.OrdinalIgnoreCase))
                return;

            byte capabilities = Convert.ToByte(PayloadTypesExtension.GetCommandResult(response));
            Publish(cameraFqid, data =>
            {
                data.hasPtz = Get_PTZStatusFQID(cameraFqid);
                data.hasITracker = (capabilities & 0x01) != 0;
                data.hasIRLight = (capabilities & 0x02) != 0;
                data.hasMicLight = (capabilities & 0x04) != 0;
                data.hasWiper = (capabilities & 0x08) != 0;
                data.hasWasher = (capabilities & 0x10) != 0;
                data.hasMic = (capabilities & 0x1E) != 0;
            });
        }

        /// <summary>
        /// Sends an RCP+ command to the camera through its driver ("GET:rcp.xml" with the query);
        /// the payload goes as hex octets. The reply comes back as a driver response.
        /// </summary>
        internal void SendRcppDriverCommand(FQID cameraFqid, byte[] payload, PayloadTypes payloadType, ushort command, Direction direction)
        {
            string uri = new CgiBuilder(command, payloadType, direction).GetRelativeCgiUri().ToString();
            string query = uri.Substring(uri.IndexOf('?') + 1);
            if (payload != null && payload.Length > 0)
            {
                query += "&payload=0x" + BitConverter.ToString(payload).Replace("-", "").ToLowerInvariant();
            }
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.DriverCommand, new DriverCommandData
            {
                Command = "GET:rcp.xml",
                Parameter = query,
                SyncObject = cameraFqid
            }), cameraFqid);
        }

        /// <summary>
        /// Writes a one-octet command (a toolbar choice) to the camera.
        /// </summary>
        internal void SendOctetCommand(FQID cameraFqid, Commands command, byte value)
        {
            SendRcppDriverCommand(cameraFqid, new[] { value }, PayloadTypes.T_OCTET, (ushort)command, Direction.WRITE);
        }
    }
}
