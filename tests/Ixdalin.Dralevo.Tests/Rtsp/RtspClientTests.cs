/*
 * Drives RtspClient over loopback against an RtspCameraServer that records every request it
 * receives as raw text. Each test gets a fresh server and a client that is already connected.
 * Assertions cover both the client's replies and the recorded requests. Tests that need a session
 * set up the metadata stream first, because PLAY, keep-alive and teardown act on that session.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using CameraStandIn;
using Ixdalin.Dralevo.Rtsp.Client;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Rtp;
using Xunit;

namespace Ixdalin.Dralevo.Tests.Rtsp
{
    /// <summary>
    /// The client's jobs against the camera stand-in on a free loopback port.
    /// </summary>
    public sealed class RtspClientTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port, which is read back through camera.Port; the
        /// server checks credentials against user and pass.
        /// </summary>
        private readonly RtspCameraServer camera = new RtspCameraServer(0, "user", "pass");
        private readonly RtspClient client;

        public RtspClientTests()
        {
            camera.Start();
            client = Connect("pass");
        }

        public void Dispose()
        {
            client.Dispose();
            camera.Dispose();
        }

        private RtspClient Connect(string password)
        {
            var uri = new Uri($"rtsp://127.0.0.1:{camera.Port}/camera");
            var rtsp = new RtspClient(new RtspClientOptions(uri) { Credential = new NetworkCredential("user", password), ReceiveTimeout = 10000 });
            // ConnectAsync opens the connection without sending an RTSP request; the OPTIONS test
            // finds exactly one recorded request afterwards.
            rtsp.ConnectAsync().GetAwaiter().GetResult();
            return rtsp;
        }

        private async Task SetupMetadataAsync()
        {
            var describe = await client.DescribeAsync();
            // Video SETUP takes interleaved channels 2-3, so this stream's packets arrive on
            // channel 0.
            Assert.Equal(StatusCode.OK, (await client.SetupAsyncForVcd(describe)).StatusLine.StatusCode);
        }

        private static void AssertPacket(byte channel, int counter, InterleavedDataEventArgs e)
        {
            var rtp = new RtpPacket(e.RtpData);
            Assert.Equal(channel, e.Channel);
            Assert.Equal((ushort)counter, rtp.SequenceNumber);
            // The server builds each payload from type 98 and the counter, so this comparison
            // checks both content and order.
            Assert.Equal(RtspCameraServer.Payload(98, counter), rtp.Payload.ToArray());
        }

        [Fact]
        public async Task ConnectsAndAsksOptions()
        {
            var options = await client.OptionsAsync();

            Assert.True(client.IsConnected);
            Assert.Equal(StatusCode.OK, options.StatusLine.StatusCode);
            Assert.StartsWith($"OPTIONS rtsp://127.0.0.1:{camera.Port}/camera RTSP/1.0", Assert.Single(camera.Requests));
        }

        [Fact]
        public async Task UnauthorizedIsAnsweredWithDigestAndRetried()
        {
            var describe = await client.DescribeAsync();

            Assert.Equal(StatusCode.OK, describe.StatusLine.StatusCode);
            var sent = camera.Requests.Where(r => r.StartsWith("DESCRIBE", StringComparison.Ordinal)).ToArray();
            // The first DESCRIBE goes without credentials and is refused; the client repeats it
            // with a Digest header, and the caller sees only the final OK.
            Assert.Equal(2, sent.Length);
            Assert.DoesNotContain("Authorization:", sent[0]);
            Assert.Contains("Authorization: Digest username=\"user\"", sent[1]);
        }

        [Fact]
        public async Task WrongPasswordEndsInUnauthorized()
        {
            using var wrong = Connect("wrong");

            var describe = await wrong.DescribeAsync();

            // With a wrong password the retry is refused as well, and the 401 is returned as the
            // response rather than thrown.
            Assert.Equal(StatusCode.Unauthorized, describe.StatusLine.StatusCode);
        }

        [Fact]
        public async Task DescribeGivesTheStreamsOfTheSdp()
        {
            var sdp = (await client.DescribeAsync()).ParseSdp();

            Assert.Equal(new[] { "video", "application" }, sdp.MediaDescriptions.Select(m => m.Type));
            Assert.Equal("98", sdp.MediaDescriptions[1].Formats.Single());
            Assert.Equal($"rtsp://127.0.0.1:{camera.Port}/camera/metadata", sdp.MediaDescriptions[1].Attributes.Single(a => a.Name == "control").Value);
        }

        [Fact]
        public async Task SetupOfMetadataAndVideoKeepsTheSessionId()
        {
            var describe = await client.DescribeAsync();

            await client.SetupAsyncForVcd(describe);
            string session = client.SessionId;
            var video = await client.SetupAsyncForVideo(describe);

            Assert.NotNull(session);
            Assert.Equal(StatusCode.OK, video.StatusLine.StatusCode);
            Assert.Equal(session, client.SessionId);
            string videoSetup = camera.Requests.Last(r => r.StartsWith("SETUP", StringComparison.Ordinal));
            // The second SETUP carries the session from the first and asks for the next
            // interleaved pair.
            Assert.Contains($"Session: {session}", videoSetup);
            Assert.Contains("Transport: RTP/AVP/TCP;unicast;interleaved=2-3", videoSetup);
        }

        [Fact]
        public async Task LivePlayDeliversPacketsInOrderToTheEventAndToReceiveNextData()
        {
            await SetupMetadataAsync();
            var packets = new BlockingCollection<InterleavedDataEventArgs>();
            client.InterleavedDataReceived += (sender, e) => packets.Add(e);

            Assert.Equal(StatusCode.OK, (await client.PlayAsync()).StatusLine.StatusCode);
            for (int counter = 1; counter <= 3; counter++)
            {
                Assert.True(packets.TryTake(out var packet, 5000));
                AssertPacket(0, counter, packet);
            }

            using var timeout = new CancellationTokenSource(5000);
            var next = await client.ReceiveNextDataAsync(timeout.Token);
            // The event handler is still attached, so the packet taken here is whichever comes
            // next, and its own sequence number serves as the counter.
            AssertPacket(0, new RtpPacket(next.RtpData).SequenceNumber, next);
            // A live PLAY without a time range still sends a Range header with a clock value.
            Assert.Contains("Range: clock=", camera.Requests.Last());
        }

        [Fact]
        public async Task PlayOfATimeRangeSendsRangeAndScale()
        {
            await SetupMetadataAsync();
            var range = new TimeRange(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), new DateTime(2026, 1, 2, 3, 5, 0, DateTimeKind.Utc));

            var play = await client.PlayAsync(range, 2.0);

            Assert.Equal(StatusCode.OK, play.StatusLine.StatusCode);
            // Both ends are written in UTC in compact clock form with milliseconds, and a scale of
            // 2.0 is sent as 2 right after the Range line.
            Assert.Contains("Range: clock=20260102T030405.000Z-20260102T030500.000Z\r\nScale: 2", camera.Requests.Last());
        }

        [Fact]
        public async Task ConnectionClosedByTheServerIsReleasedAtDisconnect()
        {
            await SetupMetadataAsync();

            camera.Dispose();
            // IsConnected turns false without any call from the client, and DisconnectAsync must
            // still clear SessionId.
            Assert.True(SpinWait.SpinUntil(() => !client.IsConnected, 5000));
            await client.DisconnectAsync();

            Assert.Null(client.SessionId);
        }

        [Fact]
        public async Task KeepAliveHoldsTheSessionThenTeardownAndDisconnect()
        {
            camera.SessionTimeout = TimeSpan.FromSeconds(2);
            await SetupMetadataAsync();
            // Ten keep-alives over 2.5 s hold the 2 s session and take the Digest nonce count past 9.
            for (int i = 0; i < 10; i++)
            {
                await Task.Delay(250);
                var keepAlive = await client.SetParameterAsync();
                Assert.Equal(StatusCode.OK, keepAlive.StatusLine.StatusCode);
                Assert.Equal(client.SessionId, keepAlive.Header.Session?.Id);
            }

            await client.TeardownAsync();
            await client.DisconnectAsync();

            Assert.Null(client.SessionId);
            Assert.False(client.IsConnected);
            // TEARDOWN may be recorded only after DisconnectAsync returns, so the last request is
            // polled for up to 5 s.
            Assert.True(SpinWait.SpinUntil(() => camera.Requests.Last().StartsWith("TEARDOWN", StringComparison.Ordinal), 5000));
        }
    }
}
