using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Ixdalin.Dralevo.CameraConfiguration.Common.Services;
using Ixdalin.Dralevo.Common.Network;
using Microsoft.Extensions.Logging;

namespace Ixdalin.Dralevo.CameraConfiguration.Common.Server;

/// <summary>
/// This class provides a TCP interface to the outside world, while tunneling the TCP packets via Requests.
/// It will create a Listening Socket and can spread multiple connections to this socket.
/// For each connection a request to the recorder is initiated that will create a TCP connection to the camera
/// via the recorder.
/// We can then transport the TCP packets via Request/Response calls to the recorder.
/// </summary>
public sealed class TcpConnectionOverRequestsTunnel : IDisposable
{
    private const int BufferSize = 16 * 1024;
    /// <summary>
    /// Static, so every tunnel instance in the process shares one push/pull loop and one connection
    /// table keyed by the recorder's connection id. It also serves as the lock and Monitor signal
    /// for that loop; a duplicate connection id would make Add throw.
    /// </summary>
    private static readonly Dictionary<int, ProxyData> MConnectionData = new();

    private readonly ILogger<TcpConnectionOverRequestsTunnel> _logger;
    private readonly ICommunicationService _communicationService;
    private readonly Guid _cameraId;
    private readonly int _remotePort;

    private static Thread? pushPullThread;
    private static CancellationTokenSource? pullThreadCts;

    private readonly CancellationTokenSource stopServer;
    private Task? listeningTask;

    public TcpConnectionOverRequestsTunnel(ILogger<TcpConnectionOverRequestsTunnel> logger,
        ICommunicationService communicationService, Guid cameraId, int remotePort)
    {
        _logger = logger;
        _communicationService = communicationService;
        _cameraId = cameraId;
        _remotePort = remotePort;
        stopServer = new CancellationTokenSource();
    }

    /// <summary>
    /// Optional callback for checking if a connection from a given Process Id should be allowed.
    /// If not set, connections from any process with a known owning process id are allowed.
    /// </summary>
    public Func<uint, bool>? AllowConnectionForProcessIdCallback { get; set; }

    /// <summary>
    /// Port number the connection are accepted
    /// </summary>
    public int ListeningPort { get; private set; }

    public void StartServer()
    {
        var serverReady = new TaskCompletionSource<bool>();
        listeningTask = Task.Factory.StartNew(async () =>
        {
            // Port 0 lets the OS choose a free loopback port; it is read back into ListeningPort.
            var endPoint = new IPEndPoint(IPAddress.Loopback, 0);
            using (var listener = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp))
            {
                listener.Bind(endPoint);
                ListeningPort = ((IPEndPoint)listener.LocalEndPoint!).Port;
                listener.Listen(100);

                // Closing the listener makes the pending AcceptAsync throw, which is how
                // cancellation ends the accept loop.
                stopServer.Token.Register(listener.Close);
                // ListeningPort is set before this signal, so once StartServer returns the port
                // can be read.
                serverReady.SetResult(true);

                var connections = new List<Task>();

                try
                {
                    while (!stopServer.IsCancellationRequested)
                    {
                        var handler = await listener.AcceptAsync().ConfigureAwait(false);

                        _logger.LogInformation("New Connection");

                        // handle the connection in a separate task
                        connections.Add(HandleServerConnectionAsync(handler, stopServer.Token));
                        
                        // Called for every accepted connection and does nothing while the loop is
                        // already running. The loop is only stopped when the last connection is
                        // removed.
                        StartPushPullThread(_communicationService, _logger);
                    }
                }
                catch (Exception ex) when (ex is SocketException or ObjectDisposedException)
                {
                    // The Socket was closed while we are listening for connections
                    return;
                }
            }
        }, stopServer.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();

        // Blocks the caller until the socket is bound and listening. If Bind throws, this wait
        // never completes.
        serverReady.Task.Wait();
    }

    public void StopServer()
    {
        // Signal the server task to stop and wait until it is completed.
        stopServer.Cancel();
        // Waits only for the accept loop; connection handlers started from it are not awaited.
        listeningTask?.Wait();
    }

    private static void StartPushPullThread(ICommunicationService communicationService,
        ILogger<TcpConnectionOverRequestsTunnel> logger)
    {
        lock (MConnectionData)
        {
            if (pushPullThread != null)
            {
                return;
            }

            pullThreadCts = new CancellationTokenSource();
            var cancelToken = pullThreadCts.Token;
            pushPullThread = new Thread(() => PushPullThread(communicationService, logger, cancelToken));
            pushPullThread.Start();

            logger.LogInformation("Started Push/Pull thread");
        }
    }

    private static void StopPushPullThread()
    {
        lock (MConnectionData)
        {
            // Returns without stopping while any connection is still registered. Callers also take
            // this lock, and Monitor locks are reentrant, so calling it from inside that lock is
            // allowed.
            if (MConnectionData.Count > 0)
            {
                return;
            }

            pullThreadCts?.Cancel();
            // Wakes the loop out of either of its waits so it sees the cancelled token and exits.
            Monitor.PulseAll(MConnectionData);
            pullThreadCts = null;
            // Clearing the field lets the next accepted connection start a new thread.
            pushPullThread = null;
        }
    }

    private static void PushPullThread(ICommunicationService communicationService,
        ILogger<TcpConnectionOverRequestsTunnel> logger, CancellationToken ct)
    {
        while (!ct.IsCancellationRequested)
        {
            var dataToPushPerArchiver = CollectDataForPushing(out int totalBytesPushed, out int totalPacketsPushed);

            Stopwatch sw = new();
            sw.Start();
            int totalBytesPulled = 0, totalPacketsPulled = 0;
            // One call per recorder, with its own connections' packets.
            foreach (var archiverData in dataToPushPerArchiver)
            {
                try
                {
                    // Blocks this dedicated thread on the async call.
                    var pulledData = communicationService.PushAndPullTcpPacketsAsync(archiverData.Key, archiverData.Value).Result;

                    EnqueuePulledData(pulledData, out var bytesPulled, out var packetsPulled);
                    totalBytesPulled += bytesPulled;
                    totalPacketsPulled += packetsPulled;
                }
                catch (Exception ex)
                {
                    // A failed call loses the packets it pushed; the loop goes on, and its next
                    // round pushes and pulls again.
                    logger.LogError(ex, "PushAndPullTcpPacketsAsync failed");
                }
            }
            sw.Stop();

            if (totalPacketsPulled > 0 || totalPacketsPushed > 0)
            {
                logger.LogDebug(
                    "PushAndPullTcpPacketsAsync RTT: {ElapsedMilliseconds,5}ms \tfor pushed {TotalBytesPushed,10} bytes ({TotalPacketsPushed,2})\t, pulled {TotalBytesPulled,10} bytes ({TotalPacketsPulled,2})",
                    sw.ElapsedMilliseconds, totalBytesPushed, totalPacketsPushed, totalBytesPulled,
                    totalPacketsPulled);
            }

            lock (MConnectionData)
            {
                // Keeps one loop round at about 100 ms: a 30 ms round trip waits 70 ms, and a
                // round trip of 100 ms or more waits 0. A pulse from a new packet or connection
                // ends the wait early.
                var millisecondsTimeout = Math.Max(100 - (int)sw.ElapsedMilliseconds, 0);
                Monitor.Wait(MConnectionData, millisecondsTimeout);
            }
        }
    }

    // collect all TCP packets that have to be pushed to the camera via PushAndPullTcpPacketsAsync(), by
    // recorder (archiver id); a recorder with connections but nothing to push gets an empty entry, so it is
    // still pulled
    private static Dictionary<Guid, Dictionary<int, Queue<byte[]>>> CollectDataForPushing(
        out int totalBytesPushed, out int totalPacketsPushed)
    {
        totalBytesPushed = 0;
        totalPacketsPushed = 0;
        var result = new Dictionary<Guid, Dictionary<int, Queue<byte[]>>>();
        lock (MConnectionData)
        {
            if (MConnectionData.Count == 0)
            {
                // sleep until we have new connections
                Monitor.Wait(MConnectionData);
            }

            foreach (var con in MConnectionData)
            {
                if (!result.TryGetValue(con.Value.ArchiverId, out var archiverData))
                {
                    archiverData = new Dictionary<int, Queue<byte[]>>();
                    result.Add(con.Value.ArchiverId, archiverData);
                }

                lock (con.Value.SendToCameraQueue)
                {
                    if (con.Value.SendToCameraQueue.Count > 0)
                    {
                        // The queue is copied and then cleared while its lock is held, so the
                        // receiving thread can keep enqueuing without any packet being sent twice
                        // or lost.
                        archiverData.Add(con.Key, new Queue<byte[]>(con.Value.SendToCameraQueue));
                        totalPacketsPushed += con.Value.SendToCameraQueue.Count;
                        totalBytesPushed += con.Value.SendToCameraQueue.Sum(x => x.Length);

                        con.Value.SendToCameraQueue.Clear();
                    }
                }
            }
        }

        return result;
    }

    // puts the received TCP packets in the ConnectionData queues so the connection threads can process them
    // CmLib Connection -> ConnectionData SendToCmLibQueue
    private static void EnqueuePulledData(PulledData pulledData, out int totalBytesPulled,
        out int totalPacketsPulled)
    {
        totalBytesPulled = 0;
        totalPacketsPulled = 0;
        lock (MConnectionData)
        {
            foreach (var con in pulledData.TcpPacketQueuesPerConnection)
            {
                // Pulled packets for a connection that has already been removed are dropped.
                if (!MConnectionData.TryGetValue(con.Key, out var connectionData))
                {
                    continue;
                }

                // when the pulledData.TcpPacketQueuesPerConnection dict has a key for this
                // connectionId there is at least one TCP packet in the queue
                lock (connectionData.SendToCmLibQueue)
                {
                    totalPacketsPulled += con.Value.Count;
                    foreach (var bytes in con.Value)
                    {
                        totalBytesPulled += bytes.Length;
                        connectionData.SendToCmLibQueue.Enqueue(bytes);
                    }

                    // Wakes the connection's sending thread, which waits on this same queue
                    // object.
                    Monitor.PulseAll(connectionData.SendToCmLibQueue);
                }
            }
        }
    }

    public void Dispose()
    {
        // Only disposes the cancellation source. It does not stop the server or the shared loop.
        stopServer?.Dispose();
    }

    // Handle the client connection
    private async Task HandleServerConnectionAsync(Socket handler, CancellationToken ct)
    {
        var owningPid = PortToOwningProcess.GetOwningPidFor(((IPEndPoint)handler.RemoteEndPoint!).Port);
        // A connection whose local port has no owning process is refused. Otherwise it is refused
        // only if the callback returns false; with no callback set, any owned connection is
        // allowed.
        if (owningPid == null || AllowConnectionForProcessIdCallback?.Invoke(owningPid.Value) == false)
        {
            _logger.LogError("Connection refused. No owning process or not allowed");
            handler.Close();
            return;
        }

        var sw = new Stopwatch();
        sw.Start();
        // Time spent creating the remote connection is measured and logged as the connection RTT.
        var connectionInfo = await _communicationService.CreateTcpConnectionAsync(_cameraId, _remotePort)
            .ConfigureAwait(false);
        if (connectionInfo == null)
        {
            handler.Close();
            return;
        }

        var connectionData = new ProxyData { ArchiverId = connectionInfo.ArchiverId };

        lock (MConnectionData)
        {
            MConnectionData.Add(connectionInfo.ConnectionId, connectionData);
            // Starts the loop again if the last other connection stopped it while this one was
            // being created.
            StartPushPullThread(_communicationService, _logger);
            // Wakes the push/pull loop if it is sleeping because the table was empty.
            Monitor.PulseAll(MConnectionData);
            sw.Stop();
            _logger.LogInformation("[{ConnectionId}] New Connection (RTT {ConnectionTime}ms)",
                connectionInfo.ConnectionId, sw.ElapsedMilliseconds);
        }

        // register a callback so the communication threads of this connection are stopped upon a cancel
        ct.Register(() =>
        {
            // Pulsing under the queue lock releases the sending thread from Monitor.Wait so it can
            // observe the cancellation.
            lock (connectionData.SendToCmLibQueue)
            {
                Monitor.PulseAll(connectionData.SendToCmLibQueue);
            }

            handler.Disconnect(false);
        });

        // One thread writes data received from the Camera converter to the connection
        var readFromProxyTask = Task.Factory.StartNew(() =>
        {
            try
            {
                // The queue lock is held for the whole loop and released inside Monitor.Wait and
                // around Send, so a local client that stops reading blocks only this thread, not the
                // pull side that enqueues.
                lock (connectionData.SendToCmLibQueue)
                {
                    while (handler.Connected && !ct.IsCancellationRequested)
                    {
                        var totalBytesSent = 0;
                        while (connectionData.SendToCmLibQueue.Count > 0)
                        {
                            var bytesRecived = connectionData.SendToCmLibQueue.Dequeue();
                            totalBytesSent += bytesRecived.Length;
                            Monitor.Exit(connectionData.SendToCmLibQueue);
                            try
                            {
                                handler.Send(bytesRecived, SocketFlags.None);
                            }
                            finally
                            {
                                Monitor.Enter(connectionData.SendToCmLibQueue);
                            }
                        }

                        _logger.LogDebug("[{ConId}] send {Len} bytes to CmLib", connectionInfo.ConnectionId,
                            totalBytesSent);

                        // Waits with no timeout, so this thread depends on a pulse from pulled
                        // data, from local shutdown, or from cancellation; one that came during Send
                        // is seen here.
                        if (connectionData.SendToCmLibQueue.Count == 0 && handler.Connected && !ct.IsCancellationRequested)
                        {
                            Monitor.Wait(connectionData.SendToCmLibQueue);
                        }
                    }
                }
            }
            catch (SocketException ex)
            {
                // The Socket was closed while sending
                _logger.LogInformation(ex, "[{ConnectionId}] Socket was closed", connectionInfo.ConnectionId);
            }
        }, ct, TaskCreationOptions.LongRunning, TaskScheduler.Default);

        // the other thread reads data from connection and writes it to the Camera converter
        var writeToProxyTask = Task.Factory.StartNew(() =>
        {
            try
            {
                var buffer = new byte[BufferSize];
                while (handler.Connected && !ct.IsCancellationRequested)
                {
                    // read bytes from the handler
                    var received = handler.Receive(buffer, SocketFlags.None);

                    _logger.LogDebug("[{ConId}] received {Received} bytes from CmLib", connectionInfo.ConnectionId,
                        received);

                    // signal the socket shutdown from local site
                    if (received == 0)
                    {
                        // A zero-byte receive means the local peer shut down its side.
                        // Disconnecting here, then pulsing, lets the sending thread leave its loop
                        // because Connected is now false.
                        handler.Disconnect(false);

                        lock (connectionData.SendToCmLibQueue)
                        {
                            Monitor.PulseAll(connectionData.SendToCmLibQueue);
                        }

                        break;
                    }

                    // put (copy) the bytes in the forward queue
                    var packet = new byte[received];
                    Array.Copy(buffer, 0, packet, 0, received);

                    lock (connectionData.SendToCameraQueue)
                    {
                        connectionData.SendToCameraQueue.Enqueue(packet);
                    }

                    // notify the processing thread that there is a packet to process
                    lock (MConnectionData)
                    {
                        // Wakes the push/pull loop early so outgoing data does not wait for the
                        // rest of the 100 ms round.
                        Monitor.PulseAll(MConnectionData);
                    }
                }
            }
            catch (SocketException ex)
            {
                // The Socket was closed while receiving
                _logger.LogInformation(ex, "[{ConnectionId}] Socket was closed", connectionInfo.ConnectionId);
            }
        }, ct, TaskCreationOptions.LongRunning, TaskScheduler.Default);

        try
        {
            await Task.WhenAll(readFromProxyTask, writeToProxyTask).ConfigureAwait(false);
        }
        finally
        {
            lock (MConnectionData)
            {
                // Removing the connection before the remote close means pulled data that arrives
                // late for this id is ignored.
                MConnectionData.Remove(connectionInfo.ConnectionId);
                if (MConnectionData.Count == 0)
                {
                    // Runs while this lock is held; StopPushPullThread takes the same lock again,
                    // which Monitor allows.
                    StopPushPullThread();
                    _logger.LogInformation("Last Connection removed. Stopping Push/Pull thread");
                }
            }

            await _communicationService.CloseTcpConnectionAsync(connectionInfo).ConfigureAwait(false);


            _logger.LogInformation("[{ConnectionId}] Connection removed", connectionInfo.ConnectionId);
        }
    }

    // all data that belongs to a tcp connection that is running.
    private sealed class ProxyData
    {
        public ProxyData()
        {
            SendToCameraQueue = new Queue<byte[]>();
            SendToCmLibQueue = new Queue<byte[]>();
        }

        public Guid ArchiverId { get; set; }

        public Queue<byte[]> SendToCameraQueue { get; }

        public Queue<byte[]> SendToCmLibQueue { get; }
    }
}
