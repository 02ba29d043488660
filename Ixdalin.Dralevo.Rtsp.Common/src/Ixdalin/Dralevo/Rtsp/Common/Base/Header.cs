using Ixdalin.Dralevo.Rtsp.Common.Attributes;

namespace Ixdalin.Dralevo.Rtsp.Common.Base;

/// <summary>
/// The header fields the serializer reads and writes. Each public property is one field; its wire
/// name is its <see cref="RtspPropertyNameAttribute" /> or else its own name. Null fields are not
/// written.
/// </summary>
public record Header
{
    /// <summary>
    /// uint.MaxValue stands for "not set".
    /// </summary>
    public uint CSeq { get; set; } = uint.MaxValue;

    public Session? Session { get; set; }

    public string? Accept { get; set; }

    public string? Require { get; set; }

    public Transport? Transport { get; set; }

    public TimeRange? Range { get; set; }

    public double? Scale { get; set; }

    public DigestAuthorizationRequest? Authorization { get; set; }

    [RtspPropertyName("WWW-Authenticate")]
    public DigestWwwAuthenticateResponse? WwwAuthenticate { get; set; }

    [RtspPropertyName("Content-Type")]
    public string? ContentType { get; set; }

    [RtspPropertyName("Content-Length")]
    public int? ContentLength { get; set; }
}
