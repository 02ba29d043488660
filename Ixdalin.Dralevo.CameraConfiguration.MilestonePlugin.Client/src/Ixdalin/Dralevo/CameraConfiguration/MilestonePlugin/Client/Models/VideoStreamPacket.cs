/*
 * Parses one raw video packet from a live source. The constructor reads a fixed 32-byte big-endian
 * header into the properties and copies every byte after it into VideoData. PayloadType maps the
 * codec field onto the shared RTP payload enum.
 */
using System;
using Ixdalin.Dralevo.CameraConfiguration.Common.Models;

namespace Ixdalin.Dralevo.CameraConfiguration.MilestonePlugin.Client.Models;

internal sealed class VideoStreamPacket
{
    // RTP BAS packet header is fixed at 32 bytes:
    // DataType (2) + TotalLength (4) + CodecType (2) + SequenceNumber (2) + Flags (2)
    // + SyncTimestamp (8) + PictureTimestamp (8) + Reserved (4)
    private const int HeaderLength = 32;

    public VideoStreamPacket(byte[] packet)
    {
        // Shorter input throws ArgumentException; a packet of exactly 32 bytes is accepted and
        // gives an empty VideoData.
        if (packet.Length < HeaderLength)
        {
            throw new ArgumentException("Packet is too short to contain a valid header.", nameof(packet));
        }

        DataType = ReadUInt16BE(packet, 0);
        TotalLength = ReadUInt32BE(packet, 2);
        CodecType = ReadUInt16BE(packet, 6);
        SequenceNumber = ReadUInt16BE(packet, 8);
        Flags = ReadUInt16BE(packet, 10);
        SyncTimestamp = ReadUInt64BE(packet, 12);
        PictureTimestamp = ReadUInt64BE(packet, 20);
        Reserved = ReadUInt32BE(packet, 28);

        // The payload length comes from the array size, not from TotalLength: a 40-byte packet
        // gives 8 payload bytes whatever TotalLength holds.
        int payloadLength = packet.Length - HeaderLength;
        VideoData = new byte[payloadLength];
        Array.Copy(packet, HeaderLength, VideoData, 0, payloadLength);
    }

    public ushort DataType { get; set; }
    public uint TotalLength { get; set; }
    public ushort CodecType { get; set; }
    public ushort SequenceNumber { get; set; }
    public ushort Flags { get; set; }
    public ulong SyncTimestamp { get; set; }
    public ulong PictureTimestamp { get; set; }
    public uint Reserved { get; set; }
    public byte[] VideoData { get; set; }

    public RtpPayloadType PayloadType
    {
        get
        {
            // Codec values other than 1, 10 and 14 give the enum's default value.
            return CodecType switch
            {
                1 => RtpPayloadType.H262Video,
                10 => RtpPayloadType.H264Nalu,
                14 => RtpPayloadType.H265Nalu,
                _ => default,
            };
        }
    }

    /// <summary>
    /// The most significant byte comes first: the bytes 0x01 0x02 read as 0x0102, which is 258.
    /// </summary>
    private static ushort ReadUInt16BE(byte[] b, int offset) =>
        (ushort)((b[offset] << 8) | b[offset + 1]);

    private static uint ReadUInt32BE(byte[] b, int offset) =>
        ((uint)b[offset] << 24) | ((uint)b[offset + 1] << 16) |
        ((uint)b[offset + 2] << 8) | b[offset + 3];

    /// <summary>
    /// Each byte is widened to ulong before shifting, so shifts of 32 and more keep their bits
    /// instead of being reduced as an int shift count would be.
    /// </summary>
    private static ulong ReadUInt64BE(byte[] b, int offset) =>
        ((ulong)b[offset] << 56) | ((ulong)b[offset + 1] << 48) |
        ((ulong)b[offset + 2] << 40) | ((ulong)b[offset + 3] << 32) |
        ((ulong)b[offset + 4] << 24) | ((ulong)b[offset + 5] << 16) |
        ((ulong)b[offset + 6] << 8) | b[offset + 7];
}
