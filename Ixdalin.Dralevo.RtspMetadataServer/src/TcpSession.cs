/*
 * Runs one RTSP client connection over TCP, optionally under TLS. The constructor sets up the
 * stream and starts a background loop. That loop reads text, splits it at each request line and
 * hands complete requests to an RTSP session that the dispatcher creates on first use. Reads that
 * start with an interleaved binary frame are skipped. Replies go out through a TcpSink on the same
 * stream, and IsRunning ties the loop to Close, which clears it, tears down the stream and client,
 * and waits for the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ixdalin.Dralevo.Rtsp.Common;
using Ixdalin.Dralevo.Rtsp.Common.Exceptions;
using Ixdalin.Dralevo.Rtsp.Common.Requests;
using Ixdalin.Dralevo.Rtsp.Common.Rtsp;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.RtspMetadataServer
{
    internal sealed class TcpSession : IDisposable
    {
        private static readonly Regex RtspRequestLine = new Regex("[A-Z_]+ \\S+ RTSP/\\d\\.\\d");

        internal readonly TcpClient Client;
        /// <summary>
        /// Created from the first complete request and reused for later ones; null before that and
        /// after Close.
        /// </summary>
        internal IRtspSession RtspSession;
        private readonly ILogger<RtspServer> logger;
        private readonly Stream stream;
        private readonly Dispatcher dispatcher;
        private readonly IEnumerable<NetworkCredential> credentials;
        private readonly Task readTask;
        /// <summary>
        /// Empty unless the last slice of the previous read needed more data; cleared as soon as it
        /// is used.
        /// </summary>
        private string pending = string.Empty;

        public TcpSession(TcpClient client, Dispatcher dispatcher, IEnumerable<NetworkCredential> credentials, X509Certificate2 certificate = null, ILogger<RtspServer> logger = null)
        {
            Client = client;
            this.dispatcher = dispatcher;
            this.credentials = credentials;
            this.logger = logger;
            // The TLS handshake runs synchronously here; if it fails, IsRunning stays false, so
            // the read loop started below exits at once and closes the client.
            if (certificate != null)
            {
                SslStream sslStream = new SslStream(Client.GetStream(), false);
                stream = sslStream;
                try
                {
                    sslStream.AuthenticateAsServer(certificate, false, false);
                    IsRunning = true;
                    logger?.TcpSessionAcceptedConnection((IPEndPoint)Client.Client.RemoteEndPoint);
                }
                catch (Exception exception) when (exception is AuthenticationException || exception is IOException)
                {
                    logger?.TcpSessionRejectedConnection(exception, (IPEndPoint)Client.Client.RemoteEndPoint);
                }
            }
            else
            {
                stream = client.GetStream();
                IsRunning = true;
                logger?.TcpSessionAcceptedConnection((IPEndPoint)Client.Client.RemoteEndPoint);
            }
            readTask = Task.Run(ProcessIncomingData);
        }

        public bool IsRunning { get; private set; }

        public void Dispose() => Close();

        public void Close()
        {
            RtspSession?.Dispose();
            RtspSession = null;
            // IsRunning is cleared before the stream is disposed, so an ObjectDisposedException in
            // the read loop is treated as a shutdown.
            IsRunning = false;
            stream.Dispose();
            Client.Close();
            // Blocks until the read loop has ended; its finally closes the client a second time.
            readTask.Wait();
            logger?.TcpSessionClosedConnection();
        }

        /// <summary>
        /// An interleaved frame starts with '$' (byte 36); such a read is skipped whole, along with
        /// any text that follows it in the same buffer.
        /// </summary>
        private static bool IsInterleavedChannel(byte[] buffer, int size) => size > 1 && buffer[0] == 36;

        private void ProcessIncomingData()
        {
            try
            {
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
                byte[] buffer = new byte[Client.ReceiveBufferSize];
                while (IsRunning && Client.Connected)
                {
                    // A read may hold part of a request, several requests, or a mix of frames and
                    // text; a request not yet whole is kept and read again in front of the next text.
                    int count = stream.Read(buffer, 0, Client.ReceiveBufferSize);
                    // Zero bytes means the peer closed its side.
                    if (count == 0)
                    {
                        logger?.TcpSessionFinishedReading((IPEndPoint)Client.Client.RemoteEndPoint);
                        break;
                    }
                    if (!IsInterleavedChannel(buffer, count))
                    {
                        // Encoding.Default matches the encoding TcpSink uses for replies.
                        string data = pending + Encoding.Default.GetString(buffer, 0, count);
                        pending = string.Empty;
                        HandleData(data);
                    }
                }
#pragma warning restore HAA0601 // Value type to reference type conversion causing boxing allocation
            }
            catch (AuthenticationException ex)
            {
                logger?.TcpSessionRejectedConnection(ex, (IPEndPoint)Client.Client.RemoteEndPoint);
            }
            catch (IOException ex)
            {
                // A receive timeout arrives as an IOException wrapping a SocketException with
                // TimedOut.
                if (ex.InnerException is SocketException innerException && innerException.SocketErrorCode == SocketError.TimedOut)
                {
                    logger?.TcpSessionClientTimedOut(ex);
                }
                else
                {
                    logger?.TcpSessionClientDisconnectedUnexpectedly(ex);
                }
            }
            catch (ObjectDisposedException ex) when (!IsRunning)
            {
                // Only reached after Close has cleared IsRunning; otherwise the exception
                // propagates out of the task.
                logger?.TcpSessionClientClosedByShutdown(ex);
            }
            finally
            {
                IsRunning = false;
                Client.Close();
            }
        }

        private void HandleData(string content)
        {
            // Text before the first request line is ignored.
            Match match = RtspRequestLine.Match(content);
            while (match.Success)
            {
                Match nextMatch = match.NextMatch();
                // A slice runs from one request line to the next or to the end; with matches at 0
                // and 58 in 100 characters, the slices are 58 and 42 long.
                int count = nextMatch.Success ? nextMatch.Index - match.Index : content.Length - match.Index;
                string text = content.Substring(match.Index, count);
                match = nextMatch;
                try
                {
                    Request request = RtspSerializer.TryDeserialize<Request>(text, out _, out bool needMoreData);
                    if (needMoreData)
                    {
                        // The last request still lacks the rest of its header or body, which the
                        // next read brings.
                        if (!match.Success)
                        {
                            // Only the last slice is kept; an incomplete slice followed by another
                            // request line is dropped.
                            pending = text;
                        }
                        continue;
                    }
                    if (RtspSession == null)
                    {
                        IPEndPoint serverAddress = (IPEndPoint)Client.Client.LocalEndPoint;
                        IPEndPoint clientAddress = (IPEndPoint)Client.Client.RemoteEndPoint;
                        TcpSink sink = new TcpSink(stream);
                        // The session is chosen by the URI of the first complete request, and the
                        // sink writes replies to the same stream, TLS included.
                        IRtspSession rtspSession = dispatcher.CreateSession(request.RequestLine.Uri, sink, serverAddress, clientAddress, credentials: credentials);
                        if (rtspSession == null)
                        {
                            logger?.TcpSessionNoAppFound(request.RequestLine.Uri);
                            // No session is stored, so the next request tries the dispatcher
                            // again.
                            continue;
                        }
                        RtspSession = rtspSession;
                    }
                    RtspSession.HandleRequest(request);
                }
                catch (RtspException exception)
                {
                    // A malformed slice is logged and the loop goes on with the next one.
                    logger?.TcpSessionParseRtspFailed(exception, text);
                }
            }
        }
    }
}
