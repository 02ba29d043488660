// Stand-in for a camera (a device): starts its RTSP server on 127.0.0.1 only.
// Usage: CameraStandIn.exe <port> <user> <password>
using System;
using System.Threading;

namespace CameraStandIn
{
    /// <summary>
    /// Runs RtspCameraServer with the given port, user and password until Ctrl+C; bad arguments
    /// return 2.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 3 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("Usage: CameraStandIn.exe <port> <user> <password>");
                return 2;
            }

            using var rtsp = new RtspCameraServer(port, args[1], args[2]) { Log = Console.WriteLine };
            rtsp.Start();
            Console.WriteLine($"Camera stand-in: RTSP on rtsp://127.0.0.1:{rtsp.Port}/ (Ctrl+C ends)");
            using var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            return 0;
        }
    }
}
