using System;
using System.Buffers.Binary;

namespace Ixdalin.Dralevo.Rtsp.Common.Rtp
{
    /// <summary>
    /// An RTP packet (RFC 3550) seen through its bytes: header fields are read from and written to
    /// <see cref="Data" />.
    /// </summary>
    public readonly ref struct RtpPacket
    {
        private const int FixedHeaderLength = 12;

        private readonly Span<byte> buffer;

        /// <summary>
        /// A view over a whole packet, header first.
        /// </summary>
        public RtpPacket(Span<byte> buffer)
        {
            this.buffer = buffer;
        }

        /// <summary>
        /// A new packet of version 2 with a 12-byte header and a copy of the payload.
        /// </summary>
        public RtpPacket(byte payloadType, byte[] payload)
        {
            buffer = new byte[FixedHeaderLength + payload.Length];
            buffer[0] = 0x80;
            buffer[1] = (byte)(payloadType & 0x7F);
            payload.CopyTo(buffer.Slice(FixedHeaderLength));
        }

        public Span<byte> Data => buffer;

        public byte PayloadType => (byte)(buffer[1] & 0x7F);

        public bool Marker
        {
            get => (buffer[1] & 0x80) != 0;
            set => buffer[1] = (byte)(value ? buffer[1] | 0x80 : buffer[1] & 0x7F);
        }

        public ushort SequenceNumber
        {
            get => BinaryPrimitives.ReadUInt16BigEndian(buffer.Slice(2));
            set => BinaryPrimitives.WriteUInt16BigEndian(buffer.Slice(2), value);
        }

        /// <summary>
        /// The RTP timestamp.
        /// </summary>
        public uint Clock
        {
            get => BinaryPrimitives.ReadUInt32BigEndian(buffer.Slice(4));
            set => BinaryPrimitives.WriteUInt32BigEndian(buffer.Slice(4), value);
        }

        /// <summary>
        /// The bytes after the header, its CSRC list and its extension.
        /// </summary>
        public Span<byte> Payload
        {
            get
            {
                int offset = FixedHeaderLength + (4 * (buffer[0] & 0x0F));
                if ((buffer[0] & 0x10) != 0)
                {
                    offset += 4 + (4 * BinaryPrimitives.ReadUInt16BigEndian(buffer.Slice(offset + 2)));
                }

                return buffer.Slice(offset);
            }
        }
    }
}
