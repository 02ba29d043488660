/*
 * Holds the fields of an RTCP sender report that carries no reception report blocks, and turns
 * them into a fixed 28-byte big-endian packet. Instances are immutable. Serialize only reads the
 * five values, and equality compares all five of them.
 */
using System;
using Ixdalin.Dralevo.Rtsp.Common.Base;
using System.Buffers.Binary;
using Ixdalin.Dralevo.Rtsp.Common.Exceptions;

namespace Ixdalin.Dralevo.Rtsp.Common.Rtcp;

public readonly struct RtcpSenderReport : IEquatable<RtcpSenderReport>
{
    public const byte Version = 2;
    public const byte Padding = 0;
    public const byte ReportCount = 0;
    public const byte PacketType = 200;
    public const int HeaderLength = 8;
    public const int SenderInfoLength = 20;
    /// <summary>
    /// 28 bytes, made of an 8-byte header and 20 bytes of sender info; with a report count of zero,
    /// nothing follows them.
    /// </summary>
    public const int Length = RtcpSenderReport.HeaderLength + RtcpSenderReport.SenderInfoLength;

    public RtcpSenderReport(
        uint ssrc,
        NtpTime ntpTimestamp,
        uint rtpTimestamp,
        uint packetCount,
        uint octetCount)
    {
        this.Ssrc = ssrc;
        this.NtpTimestamp = ntpTimestamp;
        this.RtpTimestamp = rtpTimestamp;
        this.PacketCount = packetCount;
        this.OctetCount = octetCount;
    }

    public uint Ssrc { get; }

    public NtpTime NtpTimestamp { get; }

    public uint RtpTimestamp { get; }

    public uint PacketCount { get; }

    public uint OctetCount { get; }

    public static bool operator ==(RtcpSenderReport left, RtcpSenderReport right) => left.Equals(right);

    public static bool operator !=(RtcpSenderReport left, RtcpSenderReport right) => !(left == right);

    public byte[] Serialize()
    {
        var result = new byte[RtcpSenderReport.Length];
        // Version 2 shifted into the top two bits gives 128. Padding and report count add zero, so
        // the first byte is 0x80.
        var firstOctet = RtcpSenderReport.Version << 6;
        firstOctet += RtcpSenderReport.Padding << 5;
        firstOctet += RtcpSenderReport.ReportCount;

        result[0] = (byte)firstOctet;
        result[1] = PacketType;

        // Length = Header + Sender Info - 1 = (8 + 20) / 4 - 1 = 6
        BinaryPrimitives.WriteUInt16BigEndian(result.AsSpan(2), 6);
        // The length word in bytes 2-3 is a fixed 6, so it only matches Length while the report
        // count stays zero. After the SSRC come the NTP seconds and fraction, the RTP timestamp
        // and both counters, each four bytes in network order.
        BinaryPrimitives.WriteUInt32BigEndian(result.AsSpan(4), Ssrc);
        BinaryPrimitives.WriteUInt32BigEndian(result.AsSpan(8), NtpTimestamp.Seconds);
        BinaryPrimitives.WriteUInt32BigEndian(result.AsSpan(12), NtpTimestamp.Fraction);
        BinaryPrimitives.WriteUInt32BigEndian(result.AsSpan(16), RtpTimestamp);
        BinaryPrimitives.WriteUInt32BigEndian(result.AsSpan(20), PacketCount);
        BinaryPrimitives.WriteUInt32BigEndian(result.AsSpan(24), OctetCount);

        return result;
    }

    public override bool Equals(object? obj) => obj is RtcpSenderReport other && this.Equals(other);

    /// <summary>
    /// Combines the same five values that Equals compares, so equal reports give equal hash codes.
    /// </summary>
    public override int GetHashCode() =>
        HashCode.Combine(Ssrc, NtpTimestamp, RtpTimestamp, PacketCount, OctetCount);

    public bool Equals(RtcpSenderReport other) =>
        Ssrc == other.Ssrc
        && NtpTimestamp == other.NtpTimestamp
        && RtpTimestamp == other.RtpTimestamp
        && PacketCount == other.PacketCount
        && OctetCount == other.OctetCount;
}
