/*
 * Frames an RTP packet for sending over an RTSP connection by copying its bytes after a four-byte
 * interleaved header into a new buffer.
 */
using System;


namespace Ixdalin.Dralevo.Rtsp.Common.Rtp
{
    public readonly ref partial struct InterleavedRtpPacket
    {
        private const ushort InterleavedHeaderLength = 4;

        private readonly Span<byte> buffer;


        public InterleavedRtpPacket(RtpPacket packet, byte channel = 0)
        {
            buffer = new byte[InterleavedHeaderLength + packet.Data.Length];

            WriteInterleavedHeader(packet, channel);

            packet.Data.CopyTo(buffer.Slice(InterleavedHeaderLength));
        }

        /// <summary>
        /// A new RtpPacket view over the same buffer, past the header.
        /// </summary>
        public RtpPacket RtpPacket => new RtpPacket(buffer.Slice(InterleavedHeaderLength));

        public ReadOnlySpan<byte> Data => buffer;
    }
}
