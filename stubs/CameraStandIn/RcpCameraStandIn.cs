// Stand-in for a camera behind the host's driver: answers the "Control.DriverCommand" RCP+
// requests sent to its camera item ("GET:rcp.xml" with the query "command=0x....&type=...&
// direction=READ|WRITE[&payload=0x...]") from a table of tag values that writes change, with a
// "Control.DriverResponse" that carries the request's SyncObject (a failed one while offline);
// keeps the state of its PTZ AUX outputs; and sends live metadata to its metadata item as ONVIF
// XML whose tt:data holds a 12-byte RTP header and the stand-ins' own payload (see stubs/VcdDecoder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ixdalin.Dralevo.RcpPlusCommandBuilder;
using VideoOS.Platform;
using VideoOS.Platform.Live;
using VideoOS.Platform.Messaging;

namespace CameraStandIn
{
    public class RcpCameraStandIn
    {
        private readonly FQID _camera;
        private readonly FQID _metadata;
        private readonly object _commandReceiver;
        private readonly object _auxReceiver;

        public RcpCameraStandIn(FQID camera, FQID metadata)
        {
            _camera = camera;
            _metadata = metadata;
            _commandReceiver = EnvironmentManager.Instance.RegisterReceiver(OnDriverCommand, new MessageIdFilter(MessageId.Control.DriverCommand, camera));
            _auxReceiver = EnvironmentManager.Instance.RegisterReceiver(OnAuxCommand, new MessageIdFilter(MessageId.Control.PTZAUXCommand, camera));
        }

        /// <summary>The tag values, by tag; a tag not in the table answers "invalid command".</summary>
        public Dictionary<ushort, byte[]> Tags { get; } = new Dictionary<ushort, byte[]>();

        /// <summary>While true, the driver answers every command with a failed response, as for a camera it cannot reach.</summary>
        public bool Offline { get; set; }

        /// <summary>The state of each AUX output that a command switched.</summary>
        public Dictionary<int, bool> AuxOutputs { get; } = new Dictionary<int, bool>();

        public void Stop()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_commandReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_auxReceiver);
        }

        /// <summary>
        /// Sends one metadata frame: objects (id and box on a 0..255 grid), counters and the
        /// tracker mode (0 when the camera has no tracker).
        /// </summary>
        public void SendMetadata(IEnumerable<(uint Id, byte Left, byte Top, byte Right, byte Bottom)> objects, IDictionary<byte, uint> counters, byte trackerMode)
        {
            var payload = new MemoryStream();
            payload.Write(new byte[12], 0, 12);
            var objectList = objects.ToList();
            payload.WriteByte((byte)objectList.Count);
            foreach (var o in objectList)
            {
                payload.Write(BitConverter.GetBytes(o.Id), 0, 4);
                payload.Write(new[] { o.Left, o.Top, o.Right, o.Bottom }, 0, 4);
            }
            payload.WriteByte((byte)counters.Count);
            foreach (var c in counters)
            {
                payload.WriteByte(c.Key);
                payload.Write(BitConverter.GetBytes(c.Value), 0, 4);
            }
            payload.WriteByte(trackerMode);
            string xml = "<tt:MetadataStream xmlns:tt=\"http://www.onvif.org/ver10/schema\"><tt:Extension><tt:data>"
                         + Convert.ToBase64String(payload.ToArray()) + "</tt:data></tt:Extension></tt:MetadataStream>";
            EnvironmentManager.Instance.PostMessage(new Message(MetadataLiveSource.LiveMetadataMessageId, xml), _metadata, _camera);
        }

        private object OnAuxCommand(Message message, FQID destination, FQID sender)
        {
            if (message.Data is PTZAUXCommandData aux)
                AuxOutputs[aux.AuxNumber] = aux.On;
            return null;
        }

        private object OnDriverCommand(Message message, FQID destination, FQID sender)
        {
            var command = message.Data as DriverCommandData;
            if (command == null)
                return null;
            var response = new DriverResponseData { SyncObject = command.SyncObject };
            if (command.Command == "GET:rcp.xml" && !Offline)
            {
                response.Success = true;
                response.Response = Answer(command.Parameter);
            }
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.DriverResponse, response), sender, _camera);
            return null;
        }

        private string Answer(string query)
        {
            var args = query.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1]));
            ushort tag = Convert.ToUInt16(args["command"], 16);
            var type = (PayloadTypes)Enum.Parse(typeof(PayloadTypes), args["type"]);
            string head = "<rcp><command><hex>0x" + tag.ToString("x4", CultureInfo.InvariantCulture) + "</hex></command><type>" + type
                          + "</type><direction>" + args["direction"] + "</direction><result>";
            if (args["direction"] == "WRITE")
            {
                Tags[tag] = args.TryGetValue("payload", out var payload) ? PayloadTypesExtension.POctetToByteArray(payload) : new byte[0];
            }
            if (!Tags.TryGetValue(tag, out byte[] value))
            {
                return head + "<err>0x" + ((byte)RcpErrors.RCP_ERROR_INVALID_CMD).ToString("x2", CultureInfo.InvariantCulture) + "</err></result></rcp>";
            }
            string hex = string.Concat(value.Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
            if (type == PayloadTypes.P_OCTET)
            {
                return head + "<str>" + hex + "</str></result></rcp>";
            }
            ulong number = value.Aggregate(0UL, (n, b) => (n << 8) | b);
            return head + "<dec>" + number.ToString(CultureInfo.InvariantCulture) + "</dec><hex>0x" + hex + "</hex></result></rcp>";
        }
    }
}
