// Example of the RTSP client library (013/014): connects to a camera, asks OPTIONS, DESCRIBE,
// SETUP of the metadata stream, PLAY, prints the packets it receives, sends one SET_PARAMETER
// keep-alive, then TEARDOWN and disconnects.
// Usage: RtspClient.exe <rtsp-url> <user> <password>
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using Ixdalin.Dralevo.Rtsp.Client;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Responses;
using Ixdalin.Dralevo.Rtsp.Common.Rtp;

namespace RtspClientExample
{
    internal static class Program
    {
        private static async Task<int> Main(string[] args)
        {
            // Exit codes: 2 for bad arguments, 1 for a failed step, a lost stream or a failed
            // connection, and 0 after a full run.
            if (args.Length != 3 || !Uri.TryCreate(args[0], UriKind.Absolute, out var uri))
            {
                Console.Error.WriteLine("Usage: RtspClient.exe <rtsp-url> <user> <password>");
                return 2;
            }

            var options = new RtspClientOptions(uri) { ServerUri = uri, Credential = new NetworkCredential(args[1], args[2]) };
            using var client = new RtspClient(options);
            // The queue sits between the event handler, which adds each received packet, and the
            // loop below, which waits for the packets one by one with a timeout.
            var packets = new BlockingCollection<InterleavedDataEventArgs>();
            client.InterleavedDataReceived += (sender, e) => packets.Add(e);
            try
            {
                await client.ConnectAsync();
                // Each step must finish with 200 OK before the next is sent, because Check throws
                // on any other status and the catch below ends the run.
                Check(await client.OptionsAsync(), "OPTIONS");
                var describe = await client.DescribeAsync();
                Check(describe, "DESCRIBE");
                Console.WriteLine($"DESCRIBE: {describe.ParseSdp().MediaDescriptions.Count} streams");
                Check(await client.SetupAsyncForVcd(describe), "SETUP");
                Console.WriteLine($"SETUP metadata stream: session {client.SessionId}");
                Check(await client.PlayAsync(), "PLAY");
                // Exactly ten packets are taken. Each one may take up to 10 s, so a stream that
                // stops for longer ends the run with exit code 1 through the TimeoutException.
                for (int i = 0; i < 10; i++)
                {
                    if (!packets.TryTake(out var packet, TimeSpan.FromSeconds(10)))
                    {
                        throw new TimeoutException("No RTP packet within 10 s");
                    }

                    Print(packet);
                }

                Check(await client.SetParameterAsync(), "SET_PARAMETER");
                Check(await client.TeardownAsync(), "TEARDOWN");
                await client.DisconnectAsync();
                Console.WriteLine("TEARDOWN, disconnected");
                return 0;
            }
            catch (Exception e) when (e is InvalidOperationException or IOException or SocketException or TimeoutException or AuthenticationException)
            {
                Console.Error.WriteLine("Error: " + e.Message);
                return 1;
            }
        }

        private static void Check(Response response, string step)
        {
            // A 401 status adds a credential hint to the message, which names the step, the
            // numeric code and the enum name.
            var code = response.StatusLine.StatusCode;
            if (code != StatusCode.OK)
            {
                string hint = code == StatusCode.Unauthorized ? " (wrong user or password)" : string.Empty;
                throw new InvalidOperationException($"{step} failed: {(int)code} {code}{hint}");
            }
        }

        private static void Print(InterleavedDataEventArgs e)
        {
            var rtp = new RtpPacket(e.RtpData);
            Console.WriteLine($"channel {e.Channel} PT {rtp.PayloadType} seq {rtp.SequenceNumber} clock {rtp.Clock}: \"{Encoding.ASCII.GetString(rtp.Payload.ToArray())}\"");
        }
    }
}
