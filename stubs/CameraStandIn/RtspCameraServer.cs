// Stand-in for a camera's RTSP server (a device), on 127.0.0.1 only. It speaks RTSP/1.0 by its own
// code, asks for Digest authorization (RFC 2617, qop=auth) on every method but OPTIONS, describes a
// video stream (payload type 96) and a metadata stream (payload type 98), and after PLAY sends RTP
// packets interleaved on the TCP connection whose payload is built from a counter (Payload). A
// session that sees no request for SessionTimeout expires.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace CameraStandIn
{
    public sealed class RtspCameraServer : IDisposable
    {
        private const string Realm = "CameraStandIn";

        private readonly TcpListener listener;
        private readonly string user;
        private readonly string password;
        private readonly string nonce = Guid.NewGuid().ToString("N");
        private readonly string opaque = Guid.NewGuid().ToString("N");
        private readonly ConcurrentDictionary<string, StreamSession> sessions = new ConcurrentDictionary<string, StreamSession>();
        private readonly ConcurrentBag<TcpClient> clients = new ConcurrentBag<TcpClient>();
        private readonly ConcurrentQueue<string> requests = new ConcurrentQueue<string>();

        public RtspCameraServer(int port, string user, string password)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            this.user = user;
            this.password = password;
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public TimeSpan SessionTimeout { get; set; } = TimeSpan.FromSeconds(60);

        private static readonly TimeSpan PacketInterval = TimeSpan.FromMilliseconds(40);

        public Action<string>? Log { get; set; }

        /// <summary>
        /// The start line and header of every request received, in order.
        /// </summary>
        public IReadOnlyList<string> Requests => requests.ToArray();

        /// <summary>
        /// The payload of packet <paramref name="counter" /> of a stream.
        /// </summary>
        public static byte[] Payload(byte payloadType, int counter) =>
            Encoding.ASCII.GetBytes($"PT{payloadType} packet {counter}");

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true, Name = "RTSP stand-in accept" }.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            foreach (var client in clients)
            {
                client.Close();
            }

            foreach (var session in sessions.Values)
            {
                session.Playing = false;
            }
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true, Name = "RTSP stand-in connection" }.Start();
                }
            }
            catch (Exception e) when (e is SocketException or ObjectDisposedException)
            {
                // The listener was stopped.
            }
        }

        private void Serve(TcpClient client)
        {
            var connection = new Connection(client.GetStream());
            var text = new StringBuilder();
            var buffer = new byte[4096];
            try
            {
                int read;
                while ((read = connection.Stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    text.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    string? request;
                    while ((request = TakeRequest(text)) != null)
                    {
                        connection.Write(Encoding.ASCII.GetBytes(Answer(request, connection)));
                    }
                }
            }
            catch (Exception e) when (e is IOException or ObjectDisposedException or InvalidOperationException)
            {
                // The client went away or the server was disposed.
            }
            finally
            {
                foreach (var session in sessions.Values.Where(s => s.Connection == connection))
                {
                    session.Playing = false;
                }

                client.Close();
            }
        }

        /// <summary>
        /// Removes and returns the first complete request (header and Content-Length body), or null.
        /// </summary>
        private static string? TakeRequest(StringBuilder text)
        {
            string all = text.ToString();
            int end = all.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (end < 0)
            {
                return null;
            }

            var length = Regex.Match(all.Substring(0, end), @"\r\nContent-Length:\s*(\d+)", RegexOptions.IgnoreCase);
            int total = end + 4 + (length.Success ? int.Parse(length.Groups[1].Value, CultureInfo.InvariantCulture) : 0);
            if (all.Length < total)
            {
                return null;
            }

            text.Remove(0, total);
            return all.Substring(0, end);
        }

        private string Answer(string request, Connection connection)
        {
            requests.Enqueue(request);
            string[] lines = request.Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }

            string method = first[0];
            string uri = first.Length > 1 ? first[1] : string.Empty;
            headers.TryGetValue("CSeq", out string? cseq);
            var reply = new Reply(cseq ?? "0");
            string result = Handle(method, uri, headers, connection, reply);
            Log?.Invoke($"{method} {uri} -> {result.Substring(0, result.IndexOf('\r'))}");
            // The PLAY reply goes out in one write with the first packets, as a camera may send it.
            return reply.Play != null && Play(reply.Play, Encoding.ASCII.GetBytes(result)) ? string.Empty : result;
        }

        private string Handle(string method, string uri, Dictionary<string, string> headers, Connection connection, Reply reply)
        {
            if (method != "OPTIONS" && !Authorized(method, headers))
            {
                // The nonce and opaque are fixed for the life of the server and are never reported
                // stale, and Authorized does not track nc, so a replayed Authorization header is
                // accepted.
                reply.Header("WWW-Authenticate", $"Digest realm=\"{Realm}\", qop=\"auth\", nonce=\"{nonce}\", opaque=\"{opaque}\"");
                return reply.Status(401, "Unauthorized");
            }

            StreamSession? session = null;
            if (headers.TryGetValue("Session", out string? sessionHeader))
            {
                string id = sessionHeader.Split(';')[0];
                if (!sessions.TryGetValue(id, out session) || DateTime.UtcNow - session.LastSeen > SessionTimeout)
                {
                    if (session != null)
                    {
                        session.Playing = false;
                        sessions.TryRemove(id, out _);
                    }

                    return reply.Status(454, "Session Not Found");
                }

                session.LastSeen = DateTime.UtcNow;
                reply.Header("Session", $"{id};timeout={(int)SessionTimeout.TotalSeconds}");
            }
            else if (method is "PLAY" or "PAUSE" or "TEARDOWN")
            {
                return reply.Status(454, "Session Not Found");
            }

            switch (method)
            {
                case "OPTIONS":
                    reply.Header("Public", "OPTIONS, DESCRIBE, SETUP, PLAY, SET_PARAMETER, TEARDOWN");
                    return reply.Status(200, "OK");
                case "DESCRIBE":
                    uri = uri.TrimEnd('/');
                    // The video stream is declared as H264/90000, but Play sends the ASCII text
                    // from Payload instead of H.264 data.
                    string sdp = "v=0\r\no=- 1 1 IN IP4 127.0.0.1\r\ns=CameraStandIn\r\nt=0 0\r\n" +
                        $"m=video 0 RTP/AVP 96\r\na=rtpmap:96 H264/90000\r\na=control:{uri}/video\r\n" +
                        $"m=application 0 RTP/AVP 98\r\na=rtpmap:98 metadata/90000\r\na=control:{uri}/metadata\r\n";
                    reply.Header("Content-Base", uri + "/");
                    reply.Header("Content-Type", "application/sdp");
                    return reply.Status(200, "OK", sdp);
                case "SETUP":
                    return Setup(uri, headers, session, connection, reply);
                case "PLAY":
                    if (headers.TryGetValue("Range", out string? range))
                    {
                        reply.Header("Range", range);
                    }

                    if (headers.TryGetValue("Scale", out string? scale))
                    {
                        reply.Header("Scale", scale);
                    }

                    reply.Play = session;
                    return reply.Status(200, "OK");
                case "SET_PARAMETER":
                    // The SET_PARAMETER body is ignored; the request only refreshes LastSeen
                    // through the Session check above.
                    return reply.Status(200, "OK");
                case "TEARDOWN":
                    session!.Playing = false;
                    sessions.TryRemove(session.Id, out _);
                    return reply.Status(200, "OK");
                default:
                    return reply.Status(501, "Not Implemented");
            }
        }

        private string Setup(string uri, Dictionary<string, string> headers, StreamSession? session, Connection connection, Reply reply)
        {
            byte payloadType;
            if (uri.EndsWith("/video", StringComparison.Ordinal))
            {
                payloadType = 96;
            }
            else if (uri.EndsWith("/metadata", StringComparison.Ordinal))
            {
                payloadType = 98;
            }
            else
            {
                return reply.Status(404, "Not Found");
            }

            headers.TryGetValue("Transport", out string? transport);
            // Only RTP over the RTSP TCP connection is accepted; a UDP transport, which RTSP also
            // allows, gets 461.
            var interleaved = Regex.Match(transport ?? string.Empty, @"^RTP/AVP/TCP;.*interleaved=(\d+)-(\d+)");
            if (!interleaved.Success)
            {
                return reply.Status(461, "Unsupported transport");
            }

            if (session == null)
            {
                session = new StreamSession(Guid.NewGuid().ToString("N").Substring(0, 16), connection);
                sessions[session.Id] = session;
                reply.Header("Session", $"{session.Id};timeout={(int)SessionTimeout.TotalSeconds}");
            }

            // The stream keeps only the first channel of the pair, and every packet goes out on
            // it; nothing is sent on the second channel, where RTCP would travel.
            session.Streams.Add((byte.Parse(interleaved.Groups[1].Value, CultureInfo.InvariantCulture), payloadType));
            reply.Header("Transport", transport!);
            return reply.Status(200, "OK");
        }

        /// <summary>
        /// Sends one packet per stream every PacketInterval until TEARDOWN, disconnection or expiry;
        /// the first write starts with <paramref name="reply" />. False when already playing.
        /// </summary>
        private bool Play(StreamSession session, byte[] reply)
        {
            if (session.Playing)
            {
                return false;
            }

            session.Playing = true;
            new Thread(() =>
            {
                var ssrc = new byte[] { 0x5A, 0x5A, 0x00, 0x01 };
                // The sequence number and timestamp both start from counter 1, whereas RTP (RFC
                // 3550) calls for random initial values. The timestamp steps by 3600 per packet,
                // which at 90000 Hz is 40 ms: counter 25 gives 90000, one second.
                for (int counter = 1; session.Playing && DateTime.UtcNow - session.LastSeen <= SessionTimeout; counter++)
                {
                    var round = new MemoryStream();
                    round.Write(reply, 0, counter == 1 ? reply.Length : 0);
                    foreach (var (channel, payloadType) in session.Streams.ToArray())
                    {
                        byte[] payload = Payload(payloadType, counter);
                        var packet = new byte[4 + 12 + payload.Length];
                        packet[0] = (byte)'$';
                        packet[1] = channel;
                        packet[2] = (byte)((12 + payload.Length) >> 8);
                        packet[3] = (byte)(12 + payload.Length);
                        packet[4] = 0x80;
                        // The marker bit is set on every packet.
                        packet[5] = (byte)(0x80 | payloadType);
                        packet[6] = (byte)(counter >> 8);
                        packet[7] = (byte)counter;
                        uint clock = (uint)counter * 3600;
                        packet[8] = (byte)(clock >> 24);
                        packet[9] = (byte)(clock >> 16);
                        packet[10] = (byte)(clock >> 8);
                        packet[11] = (byte)clock;
                        ssrc.CopyTo(packet, 12);
                        payload.CopyTo(packet, 16);
                        round.Write(packet, 0, packet.Length);
                    }

                    try
                    {
                        session.Connection.Write(round.ToArray());
                    }
                    catch (Exception e) when (e is IOException or ObjectDisposedException or InvalidOperationException)
                    {
                        session.Playing = false;
                    }

                    Thread.Sleep(PacketInterval);
                }
            }) { IsBackground = true, Name = "RTSP stand-in media" }.Start();
            return true;
        }

        private bool Authorized(string method, Dictionary<string, string> headers)
        {
            if (!headers.TryGetValue("Authorization", out string? authorization) ||
                !authorization.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var fields = Regex.Matches(authorization.Substring(7), @"(\w+)=(?:""([^""]*)""|([^,\s]*))")
                .Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            string Field(string name) => fields.TryGetValue(name, out string? value) ? value : string.Empty;
            if (Field("username") != user || Field("realm") != Realm || Field("nonce") != nonce)
            {
                return false;
            }

            string ha1 = Md5($"{user}:{Realm}:{password}");
            string ha2 = Md5($"{method}:{Field("uri")}");
            string expected = Md5($"{ha1}:{nonce}:{Field("nc")}:{Field("cnonce")}:{Field("qop")}:{ha2}");
            return Field("response") == expected;
        }

        private static string Md5(string text)
        {
            using var md5 = MD5.Create();
            return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2", CultureInfo.InvariantCulture)));
        }

        private sealed class Connection(NetworkStream stream)
        {
            public NetworkStream Stream { get; } = stream;

            public void Write(byte[] data)
            {
                lock (this)
                {
                    Stream.Write(data, 0, data.Length);
                }
            }
        }

        private sealed class StreamSession(string id, Connection connection)
        {
            public string Id { get; } = id;

            public Connection Connection { get; } = connection;

            public List<(byte Channel, byte PayloadType)> Streams { get; } = new List<(byte, byte)>();

            public DateTime LastSeen { get; set; } = DateTime.UtcNow;

            public volatile bool Playing;
        }

        private sealed class Reply(string cseq)
        {
            private readonly StringBuilder header = new StringBuilder();

            public StreamSession? Play { get; set; }

            public void Header(string name, string value) => header.Append(name).Append(": ").Append(value).Append("\r\n");

            public string Status(int code, string reason, string body = "") =>
                $"RTSP/1.0 {code} {reason}\r\nCSeq: {cseq}\r\n{header}" +
                (body.Length > 0 ? $"Content-Length: {body.Length}\r\n" : string.Empty) + "\r\n" + body;
        }
    }
}
