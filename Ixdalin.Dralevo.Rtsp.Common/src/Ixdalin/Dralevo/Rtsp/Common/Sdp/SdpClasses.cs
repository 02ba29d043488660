/*
 * Plain mutable holders that SdpParser fills, one type for each kind of SDP line. Text fields
 * default to an empty string rather than null and keep the tokens as they were written; only the
 * bandwidth value and the media port are numbers. An SdpMedia gathers the i=, c=, b= and a= lines
 * that follow its m= line.
 */
using System.Diagnostics.CodeAnalysis;

namespace Ixdalin.Dralevo.Rtsp.Common.Sdp;

/// <summary>
/// SDP origin information (o= field).
/// </summary>
[SuppressMessage(
    "Design",
    "CA1002:Do not expose generic lists",
    Justification = "The descriptions of the type allow multiple elements and mutability is supported")]
public class SdpOrigin
{
    public string Username { get; set; } = string.Empty;

    public string SessionId { get; set; } = string.Empty;

    public string SessionVersion { get; set; } = string.Empty;

    public string NetworkType { get; set; } = string.Empty;

    public string AddressType { get; set; } = string.Empty;

    public string UnicastAddress { get; set; } = string.Empty;
}

/// <summary>
/// SDP connection information (c= field).
/// </summary>
[SuppressMessage(
    "Design",
    "CA1002:Do not expose generic lists",
    Justification = "The descriptions of the type allow multiple elements and mutability is supported")]
public class SdpConnection
{
    public string NetworkType { get; set; } = string.Empty;

    public string AddressType { get; set; } = string.Empty;

    public string ConnectionAddress { get; set; } = string.Empty;
}

/// <summary>
/// SDP bandwidth information (b= field).
/// </summary>
[SuppressMessage(
    "Design",
    "CA1002:Do not expose generic lists",
    Justification = "The descriptions of the type allow multiple elements and mutability is supported")]
public class SdpBandwidth
{
    public string Type { get; set; } = string.Empty;

    /// <summary>
    /// The number after the colon of a b= line, for example 128 for AS:128.
    /// </summary>
    public int Value { get; set; }
}

/// <summary>
/// SDP timing information (t= field).
/// </summary>
[SuppressMessage(
    "Design",
    "CA1002:Do not expose generic lists",
    Justification = "The descriptions of the type allow multiple elements and mutability is supported")]
public class SdpTiming
{
    public string StartTime { get; set; } = string.Empty;

    public string StopTime { get; set; } = string.Empty;
}

/// <summary>
/// SDP field with optional value (a= field).
/// </summary>
[SuppressMessage(
    "Design",
    "CA1002:Do not expose generic lists",
    Justification = "The descriptions of the type allow multiple elements and mutability is supported")]
public class SdpField
{
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Null when the a= line has no colon after its name, as in a flag attribute such as recvonly.
    /// Otherwise it holds the text after the first colon, which may be empty or contain further
    /// colons.
    /// </summary>
    public string? Value { get; set; }
}

/// <summary>
/// SDP media description (m= field).
/// </summary>
[SuppressMessage(
    "Design",
    "CA1002:Do not expose generic lists",
    Justification = "The descriptions of the type allow multiple elements and mutability is supported")]
public class SdpMedia
{
    public string Type { get; set; } = string.Empty;

    /// <summary>
    /// Holds only the digits before any slash: for 5000/2 the port is 5000 and the part after the
    /// slash is dropped.
    /// </summary>
    public int Port { get; set; }

    public string Protocol { get; set; } = string.Empty;

    /// <summary>
    /// Every token from the fourth onward of the m= line, in order.
    /// </summary>
    public IList<string> Formats { get; } = [];

    public string? Title { get; set; }

    /// <summary>
    /// Set from a c= line that comes after this media's m= line; the session-level Connection is
    /// left as it was.
    /// </summary>
    public SdpConnection? Connection { get; set; }

    public IList<SdpBandwidth> Bandwidths { get; } = [];

    public IList<SdpField> Attributes { get; } = [];
}
