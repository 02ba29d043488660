/*
 * Writes outgoing data onto a client's shared stream: RTP packets wrapped as interleaved frames on
 * the current Channel, and RTSP messages serialized to text. A lock keeps each write whole when
 * both kinds are sent from different threads.
 */
using System.IO;
using System.Text;
using Ixdalin.Dralevo.Rtsp.Common;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Rtp;
using Ixdalin.Dralevo.Rtsp.Common.Rtsp;

namespace Ixdalin.Dralevo.RtspMetadataServer
{
    internal sealed class TcpSink : IInterleavedRtpSink
    {
        private readonly Stream tcpConnection;

        private readonly object singleWriteLock = new object();

        public TcpSink(Stream tcpConnection)
        {
            this.tcpConnection = tcpConnection;
        }

        /// <summary>
        /// Interleaved channel id put into each RTP frame; set by the caller and 0 until then.
        /// </summary>
        public byte Channel { get; set; }

        public void Send(RtpPacket packet)
        {
            InterleavedRtpPacket interleavedRtp = new InterleavedRtpPacket(packet, Channel);
            lock (singleWriteLock)
            {
                tcpConnection.Write(interleavedRtp.Data.ToArray(), 0, interleavedRtp.Data.Length);
            }
        }

        public void Send(Message message)
        {
            string rtspMessage = RtspSerializer.Serialize(message);
            byte[] data = Encoding.Default.GetBytes(rtspMessage);
            lock (singleWriteLock)
            {
                tcpConnection.Write(data, 0, data.Length);
            }
        }
    }
}
