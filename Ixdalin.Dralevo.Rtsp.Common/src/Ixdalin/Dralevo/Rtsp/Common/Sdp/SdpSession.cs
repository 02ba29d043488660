namespace Ixdalin.Dralevo.Rtsp.Common.Sdp;

/// <summary>
/// Session description according to SDP (RFC 4566).
/// </summary>
public class SdpSession
{
    /// <summary>
    /// Gets or sets the protocol version (v=).
    /// </summary>
    public int Version { get; set; }

    /// <summary>
    /// Gets or sets the origin of the session (o=).
    /// </summary>
    public SdpOrigin? Origin { get; set; }

    /// <summary>
    /// Gets or sets the session name (s=).
    /// </summary>
    public string? SessionName { get; set; }

    /// <summary>
    /// Gets or sets the session information (i=).
    /// </summary>
    public string? SessionInformation { get; set; }

    /// <summary>
    /// Gets or sets the URI of the description (u=).
    /// </summary>
    public string? Uri { get; set; }

    /// <summary>
    /// Gets or sets the email address (e=).
    /// </summary>
    public string? Email { get; set; }

    /// <summary>
    /// Gets or sets the phone number (p=).
    /// </summary>
    public string? Phone { get; set; }

    /// <summary>
    /// Gets or sets the connection information (c=).
    /// </summary>
    public SdpConnection? Connection { get; set; }

    /// <summary>
    /// Gets the bandwidth information (b=).
    /// </summary>
    public IList<SdpBandwidth> Bandwidths { get; } = [];

    /// <summary>
    /// Gets or sets the time active information (t=).
    /// </summary>
    public SdpTiming? Timing { get; set; }

    /// <summary>
    /// Gets the session attributes (a=).
    /// </summary>
    public IList<SdpField> Attributes { get; } = [];

    /// <summary>
    /// Gets the media descriptions (m=).
    /// </summary>
    public IList<SdpMedia> MediaDescriptions { get; } = [];
}
