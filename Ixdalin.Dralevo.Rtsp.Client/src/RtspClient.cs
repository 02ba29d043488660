using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.Rtsp.Common;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Requests;
using Ixdalin.Dralevo.Rtsp.Common.Responses;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.Rtsp.Client
{
    /// <summary>
    /// RTSP client for communicating with RTSP servers
    /// </summary>
    public sealed class RtspClient : IDisposable
    {
        readonly ILogger<RtspClient> logger;
        readonly RtspClientOptions options;
        readonly DigestClientAuthentication auth;
        TcpClientConnection connection;
        string sessionId;
        bool disposed;
        Thread receiverThread;
        CancellationTokenSource receiverCts;

        /// <summary>
        /// Occurs when an interleaved data packet is received from the RTSP server.
        /// </summary>
        public event EventHandler<InterleavedDataEventArgs> InterleavedDataReceived;

        readonly ConcurrentDictionary<uint, TaskCompletionSource<string>> pendingResponses = new ConcurrentDictionary<uint, TaskCompletionSource<string>>();
        uint cSeq = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtspClient"/> class.
        /// </summary>
        /// <param name="options">Client configuration options</param>
        /// <param name="logger">Optional logger for diagnostics</param>
        public RtspClient(RtspClientOptions options, ILogger<RtspClient> logger = null)
        {
            this.logger = logger;
            this.options = options;

            // Digest signing is available only when credentials are configured. Without them, a
            // 401 reply ends in an AuthenticationException.
            if (this.options.Credential is not null)
            {
                auth = new DigestClientAuthentication(this.options.Credential);
            }
        }


        /// <summary>
        /// Gets a value indicating whether the client is connected to an RTSP server.
        /// </summary>
        public bool IsConnected => connection?.Connected ?? false;

        /// <summary>
        /// Gets the current session identifier, or null if no session is active.
        /// </summary>
        public string SessionId => sessionId;

        /// <summary>
        /// Gets the underlying TCP connection to the RTSP server.
        /// </summary>
        internal TcpClientConnection Connection => connection;

        /// <summary>
        /// Connects to the RTSP server if not already connected.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <exception cref="InvalidOperationException">Throws if already connected or configuration is invalid</exception>
        public async Task ConnectAsync(CancellationToken cancellationToken = default)
        {
            // A client whose connection has dropped does not count as connected, so it may connect
            // again and replace the old connection.
            if (IsConnected)
            {
                throw new InvalidOperationException("Client is already connected");
            }

            logger?.LogInformation("Connecting to RTSP server at {ServerUri}", options.ServerUri);

            // The TCP connection is built on a worker thread so the caller's thread is not blocked
            // while it connects. The caller's token cancels only before the work starts.
            await Task.Run(() =>
            {
                connection = new TcpClientConnection(
                    options.ServerUri,
                    options.SendTimeout,
                    options.ReceiveTimeout,
                    options.ValidateServerCertificate,
                    options.AllowSelfSignedServerCertificate);

                receiverCts = new CancellationTokenSource();
                // Replies and media both arrive only through this thread. It is a background
                // thread so it never keeps the process alive.
                receiverThread = new Thread(() => ReceiverThreadLoop(receiverCts.Token))
                {
                    IsBackground = true,
                    Name = "RTSP Receiver Thread"
                };
                receiverThread.Start();

                logger?.LogInformation("Connected to RTSP server at {ServerUri}", options.ServerUri);
            }, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Disconnects from the RTSP server and releases any active session resources.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>A task that represents the disconnect operation.</returns>
        public async Task DisconnectAsync(CancellationToken cancellationToken = default)
        {
            // When there is no connection, the method returns here. A connection that has dropped
            // is still released below.
            if (connection is null)
            {
                // No need to do anything if we're not connected
                return;
            }

            // TEARDOWN is attempted while the connection is still open. Only IO and authentication
            // errors are swallowed, so other exceptions such as timeouts still come out of
            // DisconnectAsync.
            if (sessionId is not null)
            {
                // If we have an active session, send a TEARDOWN request to cleanly terminate it
                try
                {
                    await TeardownAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex) when (ex is System.IO.IOException or System.Security.Authentication.AuthenticationException)
                {
                    // best effort: ignore errors during teardown, we're disconnecting anyway
                    logger?.LogWarning(ex, "Error during teardown");
                }
            }

            // The receiver is signalled and given up to one second to stop before the socket is
            // disposed. A thread blocked in a read may still be running after the wait.
            receiverCts?.Cancel();
            if (receiverThread?.IsAlive == true)
            {
                receiverThread.Join(1000);
            }

            connection?.Dispose();
            connection = null;
            sessionId = null;
            receiverCts?.Dispose();
            receiverCts = null;

            // Any requests still waiting are cancelled so their callers do not wait until the
            // timeout.
            foreach (var kvp in pendingResponses)
            {
                kvp.Value.TrySetCanceled(cancellationToken);
            }
            pendingResponses.Clear();

            logger?.LogInformation("Disconnected from RTSP server");
        }

        /// <summary>
        /// Asynchronously waits for the next interleaved data packet received from the RTSP server.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token that can be used to cancel the operation.</param>
        /// <returns>A task that represents the asynchronous receive operation. The result contains the next interleaved data
        /// event arguments received from the server.</returns>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled via the provided cancellation token.</exception>
        public async Task<InterleavedDataEventArgs> ReceiveNextDataAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            var tcs = new TaskCompletionSource<InterleavedDataEventArgs>();
            // If the token is cancelled, the task ends in a cancelled state and the catch block
            // below removes the handler.
            using var ctreg = cancellationToken.Register(() => tcs.TrySetCanceled(cancellationToken));
            EventHandler<InterleavedDataEventArgs> handler = null;
            // The handler removes itself after the first packet, so each call receives exactly one
            // packet. It is declared first and assigned afterwards so that the lambda can refer to
            // itself.
            handler = (sender, e) =>
            {
                if (handler is not null)
                {
                    InterleavedDataReceived -= handler;
                }
                tcs.TrySetResult(e);
            };

            // The handler subscribes only after the call is made, so packets raised before that
            // are not delivered to this call.
            InterleavedDataReceived += handler;
            try
            {
                var result = await tcs.Task.ConfigureAwait(false);
                logger?.LogTrace("Interleaved data received on channel {Channel}, length {Length}", result.Channel, result.Data.Length);
                return result;
            }
            catch
            {
                // On cancellation the handler is removed here, because only a delivered packet
                // removes it from inside the handler.
                InterleavedDataReceived -= handler;
                throw;
            }
        }

        /// <summary>
        /// Releases all resources used by the current instance of the <see cref="RtspClient"/> class.
        /// </summary>
        /// <remarks>Call this method when you are finished using the  <see cref="RtspClient"/> object. The method disconnects 
        /// from the server and releases the authentication resources. After calling  <see
        /// cref="Dispose"/>, the instance should not be used again.</remarks>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            // Dispose blocks until the asynchronous disconnect has finished, including any
            // TEARDOWN it sends.
            DisconnectAsync().GetAwaiter().GetResult();
            auth?.Dispose();
            // The flag is set only after cleanup has finished. If cleanup throws, a later Dispose
            // runs it again.
            disposed = true;
        }

        async Task SendAsync(Request request, CancellationToken cancellationToken)
        {
            // The Authorization header is added only after a 401 challenge has initialized auth.
            // Before that, requests go out unsigned.
            if (auth != null && auth.Initialized)
            {
                // Requests are records, so `with` makes a signed copy and the caller's request
                // object is left unchanged.
                var header = request.Header with { Authorization = auth.Authorize(request) };
                request = request with { Header = header };
            }

            var requestString = Common.Rtsp.RtspSerializer.Serialize(request);
            logger?.LogTrace("Sending request:\n{Request}", requestString);
            await connection.SendAsync(requestString, cancellationToken).ConfigureAwait(false);
            // After TEARDOWN is sent, the waiter is completed at once with a locally built 200 OK
            // that carries the request's own header. Any later reply from the server then finds no
            // waiter and is only logged.
            if (request is TeardownRequest)
            {
                // Send a artificial OK response for TEARDOWN to cleanly close up things, as some servers may not send a response.
                logger?.LogInformation("Sent TEARDOWN request, no further requests will be sent on this connection.");
                if (pendingResponses.TryRemove(request.Header.CSeq, out var tcs))
                {
                    var response = Common.Rtsp.RtspSerializer.Serialize(
                        new Response(
                            new StatusLine(
                                RtspVersion.Default,
                                StatusCode.OK),
                            request.Header,
                            null));

                    tcs.TrySetResult(response);
                }
            }
        }

        void ReceiverThreadLoop(CancellationToken cancellationToken)
        {
            logger?.LogDebug("Receiver thread started");
            try
            {
                // needMoreData decides whether the next pass reads from the socket or only parses
                // the leftover bytes in bufferPostProcessing. It starts true because nothing is
                // buffered yet.
                bool needMoreData = true;
                // This holds bytes that were read but not yet consumed: a partial packet, a
                // partial reply, or the tail after a complete one. They are always placed in front
                // of newly read bytes.
                byte[] bufferPostProcessing = [];
                while (!cancellationToken.IsCancellationRequested && connection is not null && connection.Connected)
                {
                    try
                    {
                        byte[] newData = [];
                        if (needMoreData)
                        {
                            // This blocks the dedicated receiver thread on purpose. That keeps
                            // parsing strictly sequential, so buffer state is never shared across
                            // concurrent reads.
                            newData = connection.ReceiveAsync(cancellationToken).GetAwaiter().GetResult();
                            logger?.LogTrace("ReceiverThreadLoop received {NewDataSize} bytes", newData.Length);
                            // Zero bytes means the server closed the connection: ours is closed as
                            // well, and the failure below ends the pending requests and this thread.
                            if (newData.Length == 0)
                            {
                                connection.Dispose();
                                throw new System.IO.IOException("The server closed the connection.");
                            }
                        }

                        // Leftover bytes go first so that a message split across two reads is put
                        // back together in the order it arrived.
                        byte[] data = new byte[bufferPostProcessing.Length + newData.Length];
                        int pos = 0;
                        ReadOnlySpan<byte> left = bufferPostProcessing;
                        left.CopyTo(data.AsSpan(pos, left.Length));
                        pos += left.Length;
                        ReadOnlySpan<byte> right = newData;
                        right.CopyTo(data.AsSpan(pos, right.Length));
                        pos += right.Length;

                        // The array is never null here. An empty buffer happens only when nothing
                        // was left over and the read returned no bytes, so the loop simply reads
                        // again.
                        if (data is null || data.Length == 0)
                        {
                            // No data received, continue waiting for more
                            needMoreData = true;
                            continue;
                        }
                        // Process received data
                        bufferPostProcessing = [];

                        needMoreData = false;
                        // The first byte of the buffer decides the framing. 0x24 ('$') starts an
                        // interleaved media packet, and anything else is parsed as a text reply.
                        if (data[0] == 0x24)
                        {
                            // Interleaved data ('$')
                            (needMoreData, bufferPostProcessing) = HandleInterleavedData(data);
                        }
                        else
                        {
                            // This is a response to a request
                            (needMoreData, bufferPostProcessing) = HandleResponse(data);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                    catch (Exception e)
                    {
                        // A failure after the connection has gone is treated as final. Every
                        // pending request is failed with this exception so that no caller waits
                        // until its timeout, and then the thread exits.
                        if (connection is null || !connection.Connected)
                        {
                            logger?.LogDebug(e, "Error in receiver thread");
                            // Keys are removed one at a time because other threads may add or
                            // remove entries while this loop runs. TryRemove guarantees each entry
                            // is completed only once.
                            while (pendingResponses.Any())
                            {
                                var key = pendingResponses.FirstOrDefault().Key;
                                if (pendingResponses.TryRemove(key, out var tcs))
                                {
                                    if (!tcs.Task.IsCompleted)
                                    {
                                        tcs.TrySetException(e);
                                    }
                                }
                            }
                            return;
                        }
                        else
                        {
                            // If the connection is still up, the error is logged and the loop goes
                            // on. Whatever was in bufferPostProcessing before the failure has
                            // already been cleared.
                            logger?.LogCritical(e, "Error in receiver thread");
                        }
                    }
                }
            }
            finally
            {
                logger?.LogDebug("Receiver thread stopped");
            }
        }

        (bool needMoreData, byte[] bufferPostProcessing) HandleInterleavedData(byte[] data)
        {
            // Four bytes are the minimum needed to read the '$', the channel and the two length
            // bytes. A shorter buffer is kept whole and waits for more data.
            if (data.Length < 4)
            {
                logger?.LogTrace("Received incomplete interleaved data packet. Header is too short");
                return (true, data); // Wait for more data to complete the interleaved packet
            }

            // This check matters only when the method is called from somewhere other than the
            // receiver loop, since the loop already routes only buffers that start with '$' here.
            if (data[0] != 0x24)
            {
                logger?.LogWarning("Expected interleaved data to start with '$', but got: {ByteValue}", data[0]);
                throw new InvalidOperationException("Invalid interleaved data packet");
            }

            byte channel = data[1];
            // The payload length is a 16-bit big-endian value made from bytes 2 and 3, so one
            // packet carries at most 65535 payload bytes. For example, 0x01 and 0x2C give 256 + 44
            // = 300.
            int length = (data[2] << 8) | data[3];
            // A packet is complete only when all 4 header bytes and all `length` payload bytes are
            // present. Otherwise the whole buffer is returned so the next read can append to it.
            if (data.Length - 4 < length)
            {
                logger?.LogTrace("Incomplete interleaved data packet. Need more data");
                return (true, data); // Wait for more data to complete the interleaved packet
            }

            logger?.LogTrace("Received interleaved data on channel {Channel}, length {Length}", channel, length);
            // The event data keeps the 4-byte header in front of the payload. With length 300, the
            // first 304 bytes are passed on.
            var packet = data.Take(4 + length).ToArray();
            InterleavedDataReceived?.Invoke(this, new InterleavedDataEventArgs(channel, packet));
            // Any bytes after this packet are handed back with needMoreData false. The receiver
            // loop then parses them before it reads from the socket again, because another packet
            // or a reply may already be buffered.
            var remaining = data.Skip(4 + length).ToArray();
            return (false, remaining); // Continue receiving more data
        }

        (bool needMoreData, byte[] bufferPostProcessing) HandleResponse(byte[] data)
        {
            // we read as much data as we can on top of the previous leftovers, convert to string and look for the actual response
            // ISO-8859-1 maps each byte to one char and back, so RTP bytes that follow the reply in
            // the same read survive the round trip.
            var str = Encoding.GetEncoding(28591).GetString(data).TrimEnd('\0');
            if (String.IsNullOrWhiteSpace(str))
            {
                // Whitespace alone cannot be parsed, so the bytes are kept and more data is read.
                return (true, data); // No valid data received, continue receiving more
            }
            logger?.LogTrace("Received response:\n{Response}", str);

            // first check whether the deserialize response contains our response 
            var result = Common.Rtsp.RtspSerializer.TryDeserialize<Response>(str, out var left, out var needMoreData);
            // if we cannot deserialize the response yet, we need to wait for more data
            if (result is null || needMoreData)
            {
                logger?.LogTrace("Incomplete RTSP response received. Need more data");
                return (true, data); // Wait for more data to complete the response 
            }
            // we received a complete response, so we can remove it from the pending responses
            if (pendingResponses.TryRemove(result.Header.CSeq, out var tcs))
            {
                // Only the text of this one reply is handed to the waiting request. For example,
                // 120 characters in total with 20 left over gives the first 100 characters.
                tcs.TrySetResult(str.Substring(0, str.Length - left.Length));
            }
            else
            {
                logger?.LogWarning("Received response with unexpected CSeq: {CSeq}", result.Header.CSeq);
            }

            // Any text left after the reply is turned back into bytes so the receiver loop can
            // parse it next, for example a following '$' packet.
            byte[] leftBytes = Encoding.GetEncoding(28591).GetBytes(left);
            // needMoreData is always false at this point, so the leftover bytes are parsed before
            // the socket is read again.
            return (needMoreData, leftBytes); // Continue receiving more data
        }

        async Task<TResponse> SendRequestAndReceiveResponseAsync<TResponse>(Request request, CancellationToken cancellationToken) where TResponse : Response
        {
            // prepare a task completion source to wait for the response; the caller goes on off the
            // receiver thread, so a caller that blocks does not stop the receipt of replies and media
            var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The waiter is registered before the request is sent. This means a reply that arrives
            // quickly on the receiver thread always finds it. Reusing a CSeq replaces the earlier
            // waiter.
            pendingResponses[request.Header.CSeq] = tcs;
            // this flag will help us to clean up the pending response in case of an exception
            bool tryWithAuth = false;
            try
            {
                await SendAsync(request, cancellationToken).ConfigureAwait(false);
                
                // A ReceiveTimeout of zero or less means the default of 30000 ms is used. The same
                // limit applies again to the authenticated retry.
                int timeout = options.ReceiveTimeout > 0 ? options.ReceiveTimeout : 30000;
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    cts.CancelAfter(timeout);
                    // When the timeout or the caller's token fires, the waiter is cancelled. The
                    // OperationCanceledException that follows is turned into a TimeoutException
                    // below.
                    using (var reg = cts.Token.Register(state => ((TaskCompletionSource<string>)state).TrySetCanceled(), tcs))
                    {
                        var responseString = await tcs.Task.ConfigureAwait(false);
                        var response = Common.Rtsp.RtspSerializer.Deserialize<TResponse>(responseString);
                        
                        // Check if this is a 401 Unauthorized response
                        if (response.StatusLine.StatusCode == StatusCode.Unauthorized)
                        {
                            if (auth is not null)
                            {
                                // Use DigestClientAuthentication to re-sign the request
                                auth.Initialize(response.Header.WwwAuthenticate);
                                // Re-send the request with authentication
                                tcs = pendingResponses[request.Header.CSeq] = new TaskCompletionSource<string>();
                                await SendAsync(request, cancellationToken).ConfigureAwait(false);
                                
                                using (var cts2 = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                                {
                                    cts2.CancelAfter(timeout);
                                    using (var reg2 = cts2.Token.Register(() => tcs.TrySetCanceled()))
                                    {
                                        // From here on, a dropped connection is read as the server
                                        // rejecting the credentials.
                                        tryWithAuth = true;
                                        responseString = await tcs.Task.ConfigureAwait(false);
                                        response = Common.Rtsp.RtspSerializer.Deserialize<TResponse>(responseString);
                                    }
                                }
                            }
                            else
                            {
                                pendingResponses.TryRemove(request.Header.CSeq, out _);
                                logger?.LogError("Received 401 Unauthorized but no credentials are set for authentication");
                                throw new System.Security.Authentication.AuthenticationException("401 Unauthorized received and no credentials are set for authentication");
                            }
                        }
                        
                        return response;
                    }
                }
            }
            catch(OperationCanceledException)
            {
                pendingResponses.TryRemove(request.Header.CSeq, out _);
                throw new TimeoutException($"Request with CSeq {request.Header.CSeq} timed out");
            }
            catch (System.IO.IOException)
            {
                // If we get an IO exception, it means the connection was lost
                if (tryWithAuth)
                {
                    // and we had tried authentication, which indicates failed authentication
                    throw new System.Security.Authentication.AuthenticationException("Authentication failed");
                }
                else
                {
                    pendingResponses.TryRemove(request.Header.CSeq, out _);
                    throw;
                }
            }
            catch 
            {
                pendingResponses.TryRemove(request.Header.CSeq, out _);
                throw;
            }
        }

        async Task<Response> SendRequestAndReceiveResponseAsync(Request request, CancellationToken cancellationToken)
        {
            return await SendRequestAndReceiveResponseAsync<Response>(request, cancellationToken).ConfigureAwait(false);
        }

        void EnsureConnected()
        {
            // A null connection means ConnectAsync was never called, or a disconnect has run, and
            // this is reported as misuse. A connection that exists but has dropped is reported as
            // an IOException.
            if (!IsConnected)
            {
                if (connection == null)
                {
                    throw new InvalidOperationException("Client is not connected. Call ConnectAsync first.");
                }
                else
                {
                    throw new System.IO.IOException("Client is not connected.");
                }
            }
        }

        void EnsureSession()
        {
            if (sessionId == null)
            {
                throw new InvalidOperationException("No active session. Call SetupAsync first.");
            }
        }

        #region RTSP Commands

        /// <summary>
        /// Sends an OPTIONS request to query available RTSP methods.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response with server capabilities</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> OptionsAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            // CSeq increases by one with each request and is the only key used to match the reply
            // to its request.
            var request = new OptionsRequest(options.ServerUri, cSeq++);
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("OPTIONS response received");
            return response;
        }

        /// <summary>
        /// Sends a DESCRIBE request to retrieve the SDP description of an asset.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response containing the SDP body when successful</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<DescribeResponse> DescribeAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            var request = new DescribeRequest(
                options.ServerUri,
                cSeq++,
                "application/sdp",
                "com.ixdalin.auth.qop");
            var response = await SendRequestAndReceiveResponseAsync<DescribeResponse>(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("DESCRIBE response received");
            return response;
        }

        /// <summary>
        /// Establishes a VCD asset delivery session by parsing SDP and sending an VCD stream SETUP request.
        /// </summary>
        /// <param name="describeResponse">The DESCRIBE response that contains the SDP body.</param>
        /// <param name="cancellationToken">Cancellation token to abort the operation.</param>
        /// <returns>The RTSP response for the SETUP request.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="describeResponse"/> is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown when the SDP body is missing or lacks the VCD media description/control URL.</exception>
        public Task<Response> SetupAsyncForVcd(DescribeResponse describeResponse, CancellationToken cancellationToken = default)
        {
            if (describeResponse is null)
            {
                throw new ArgumentNullException(nameof(describeResponse));
            }
            var sdp = describeResponse.ParseSdp();
            // The SDP entry for this stream is found by format "98" rather than by media type.
            var mediaDescription = sdp.MediaDescriptions.Where(m => m.Formats.Any(f => f == "98")).FirstOrDefault();
            if (mediaDescription is null)
            {
                throw new InvalidOperationException("SDP does not contain a media description with format '98'.");
            }
            var mediaControl = mediaDescription.Attributes.Where(f => f.Name == "control").FirstOrDefault();
            if (mediaControl?.Value is not string controlUri)
            {
                throw new InvalidOperationException("Media description with format '98' does not contain a 'control' attribute.");
            }

            var request = new SetupRequest(
                new Uri(controlUri),
                cSeq++,
                Accept: null,
                Require: "com.ixdalin.rcpsession",
                Transport: new TcpTransport(
                    "RTP/AVP/TCP",
                    "unicast",
                    0,
                    1),
                SessionId: sessionId);

            return SetupAsync(request, cancellationToken);
        }

        /// <summary>
        /// Establishes a Video asset delivery session by parsing SDP and sending an Video stream SETUP request.
        /// </summary>
        /// <param name="describeResponse">The DESCRIBE response that contains the SDP body.</param>
        /// <param name="cancellationToken">Cancellation token to abort the operation.</param>
        /// <returns>The RTSP response for the SETUP request.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="describeResponse"/> is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown when the SDP body is missing or lacks the Video media description/control URL.</exception>
        public Task<Response> SetupAsyncForVideo(DescribeResponse describeResponse, CancellationToken cancellationToken = default)
        {
            if (describeResponse is null)
            {
                throw new ArgumentNullException(nameof(describeResponse));
            }
            var sdp = describeResponse.ParseSdp();
            var mediaDescription = sdp.MediaDescriptions.Where(m => m.Type == "video").FirstOrDefault();
            if (mediaDescription is null)
            {
                throw new InvalidOperationException("SDP does not contain a media description with type 'video'.");
            }
            var mediaControl = mediaDescription.Attributes.Where(f => f.Name == "control").FirstOrDefault();
            if (mediaControl?.Value is not string controlUri)
            {
                throw new InvalidOperationException("Media description with type 'video' does not contain a 'control' attribute.");
            }

            var request = new SetupRequest(
                new Uri(controlUri),
                cSeq++,
                Accept: null,
                Require: "com.ixdalin.rcpsession",
                Transport: new TcpTransport(
                    "RTP/AVP/TCP",
                    "unicast",
                    2,
                    3),
                SessionId: sessionId);

            return SetupAsync(request, cancellationToken);
        }

        /// <summary>
        /// Sends a SETUP request to establish a session with the RTSP server.
        /// </summary>
        /// <param name="require">The value sent in the Require header. Defaults to "onvif-replay"</param>
        /// <param name="transportSpecifier">The transport specifier. Defaults to "RTP/AVP/TCP"</param>
        /// <param name="sessionId">Optional session ID override. If not provided, uses the active session ID</param>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="ArgumentException">Thrown if the transport specifier is not supported</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public Task<Response> SetupAsync(string require = "onvif-replay", string transportSpecifier = "RTP/AVP/TCP", string sessionId = null, CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            Transport transport;
            switch(transportSpecifier)
            {
                case "RTP/AVP/TCP":
                    // Channels 0 and 1 are the interleaved pair requested on the TCP connection.
                    transport = new TcpTransport(transportSpecifier, "unicast", 0, 1);
                    break;
                case "RTP/AVP/UDP":
                case "RTP/AVP":
                    throw new NotImplementedException("UDP transport is not implemented in this client.");
                default:
                    throw new ArgumentException("Unsupported transport specifier: " + transportSpecifier, nameof(transportSpecifier));
            }
            var request = new SetupRequest(
                options.ServerUri,
                cSeq++,
                Accept: null,
                Require: require,
                Transport: transport,
                SessionId: sessionId ?? this.sessionId);

            return SetupAsync(request, cancellationToken);
        }

        /// <summary>
        /// Sends a SETUP request to establish a session with the RTSP server.
        /// </summary>
        /// <param name="request">The SETUP request containing the transport specification and optional session resumption.</param>
        /// <param name="cancellationToken">Cancellation token to abort the operation.</param>
        /// <returns>The RTSP response indicating success or failure.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="request"/> is null.</exception>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected.</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled.</exception>
        public async Task<Response> SetupAsync(SetupRequest request, CancellationToken cancellationToken = default)
        {
            if (request is null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            EnsureConnected();

            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);

            // Extract session ID from response only if this was the first setup request (no session ID in request)
            if (request.Header.Session == null && response.StatusLine.StatusCode == StatusCode.OK)
            {
                sessionId = response.Header.Session?.Id;
            }

            logger?.LogInformation("SETUP completed, Session ID: {SessionId}", sessionId);
            return response;
        }

        /// <summary>
        /// Sends a PLAY request to start live media streaming from the current time.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="InvalidOperationException">Thrown if no session is active</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> PlayAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();
            EnsureSession();

            // The range starts at the current UTC time and has no end.
            TimeRange timeRange = new TimeRange(DateTime.UtcNow, null);

            var request = new PlayRequest(options.ServerUri, cSeq++, sessionId, timeRange, Scale: 1d);
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogInformation("PLAY started for live streaming");
            return response;
        }

        /// <summary>
        /// Sends a PLAY request with time range and scale to start or resume media streaming.
        /// </summary>
        /// <param name="timeRange">The time range for playback (RFC 2326 Section 3.6)</param>
        /// <param name="scale">The playback speed scale (1.0 = normal speed, 2.0 = 2x speed, 0.5 = half speed, -1.0 = backward)</param>
        /// <param name="sessionId">Optional session ID override (use this to resume from ANNOUNCE BYE)</param>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="InvalidOperationException">Thrown if no session is active and sessionId is not provided</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> PlayAsync(TimeRange timeRange, double scale = 1.0, string sessionId = null, CancellationToken cancellationToken = default)
        {
            EnsureConnected();
            if (sessionId is null)
            {
                EnsureSession();
            }

            var request = new PlayRequest(options.ServerUri, cSeq++, sessionId ?? this.sessionId, timeRange, Scale: scale);
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogInformation("PLAY started with time range: {TimeRange}, scale: {Scale}", timeRange, scale);
            return response;
        }

        /// <summary>
        /// Sends a SET_PARAMETER request, usually as a keep-alive message.
        /// </summary>
        /// <param name="parameterSetterContent">Optional parameter setter content for SET_PARAMETER feature (RFC 2326 Section 3.5)</param>
        /// <param name="sessionId">Optional session ID override (for reconnection after overload)</param>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="InvalidOperationException">Thrown if no session is active and sessionId is not provided</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> SetParameterAsync(string parameterSetterContent = null, string sessionId = null, CancellationToken cancellationToken = default)
        {
            EnsureConnected();
            if (sessionId is null)
            {
                EnsureSession();
            }

            ParameterSetter parameterSetter = null;
            if (!string.IsNullOrEmpty(parameterSetterContent))
            {
                parameterSetter = new ParameterSetter(parameterSetterContent);
            }

            var request = new SetParameterRequest(options.ServerUri, cSeq++, sessionId ?? this.sessionId, parameterSetter);
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("SET_PARAMETER (keep-alive) sent");
            return response;
        }

        /// <summary>
        /// Sends a TEARDOWN request to terminate the RTSP session.
        /// </summary>
        /// <param name="sessionId">Optional session ID if client is not connected or want to terminate a session without knowing the sessionId yet. If not provided, uses the active session ID</param>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="InvalidOperationException">Thrown if no session is active and sessionId is not provided</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> TeardownAsync(string sessionId = null, CancellationToken cancellationToken = default)
        {
            EnsureConnected();
            if (sessionId is null)
            {
                EnsureSession();
            }

            var request = new TeardownRequest(options.ServerUri, cSeq++, sessionId ?? this.sessionId);
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            // The active session id is cleared only when the active session was the one torn down.
            // Tearing down an explicit id leaves the current session in place.
            if (sessionId == null)
            {
                this.sessionId = null;
            }
            logger?.LogInformation("TEARDOWN completed");
            return response;
        }

        /// <summary>
        /// Sends an ANNOUNCE request to notify of a state change, such as a BYE message.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response containing the ANNOUNCE data</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> AnnounceAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            var request = new AnnounceRequest(options.ServerUri, cSeq++, string.Empty); // No content for ANNOUNCE
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("ANNOUNCE response received");
            return response;
        }

        /// <summary>
        /// Sends a GET_PARAMETER request to query server parameters.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response containing the requested parameters</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> GetParameterAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            var request = new GetParameterRequest(options.ServerUri, cSeq++, string.Empty); // No content for GET_PARAMETER
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("GET_PARAMETER response received");
            return response;
        }

        /// <summary>
        /// Sends a PAUSE request to temporarily halt media streaming.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> PauseAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            var request = new PauseRequest(options.ServerUri, cSeq++, string.Empty); // No content for PAUSE
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("PAUSE response received");
            return response;
        }

        /// <summary>
        /// Sends a RECORD request to request recording of an asset.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> RecordAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            var request = new RecordRequest(options.ServerUri, cSeq++, string.Empty); // No content for RECORD
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("RECORD response received");
            return response;
        }

        /// <summary>
        /// Sends a REDIRECT request to notify of a redirect.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token to abort the operation</param>
        /// <returns>The RTSP response indicating success or failure</returns>
        /// <exception cref="System.IO.IOException">Thrown if client is not connected</exception>
        /// <exception cref="OperationCanceledException">Thrown if the operation is cancelled</exception>
        public async Task<Response> RedirectAsync(CancellationToken cancellationToken = default)
        {
            EnsureConnected();

            var request = new RedirectRequest(options.ServerUri, cSeq++);
            var response = await SendRequestAndReceiveResponseAsync(request, cancellationToken).ConfigureAwait(false);
            logger?.LogDebug("REDIRECT response received");
            return response;
        }

        #endregion
    }
}
