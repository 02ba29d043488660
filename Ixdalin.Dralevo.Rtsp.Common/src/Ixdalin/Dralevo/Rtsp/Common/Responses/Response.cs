using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Sdp;

namespace Ixdalin.Dralevo.Rtsp.Common.Responses;

/// <summary>
/// An RTSP reply.
/// </summary>
public record Response(StatusLine StatusLine, Header Header, Body? Body) : Message(StatusLine, Header, Body);

/// <summary>
/// The reply to DESCRIBE, whose body is the SDP of the asset.
/// </summary>
public record DescribeResponse(StatusLine StatusLine, Header Header, Body? Body) : Response(StatusLine, Header, Body)
{
    /// <exception cref="InvalidOperationException">The reply holds no SDP body.</exception>
    public SdpSession ParseSdp() => Body is SessionDescription sdp
        ? SdpParser.Parse(sdp.Content)
        : throw new InvalidOperationException($"The DESCRIBE reply ({(int)StatusLine.StatusCode} {StatusLine.StatusCode}) holds no SDP body.");
}
