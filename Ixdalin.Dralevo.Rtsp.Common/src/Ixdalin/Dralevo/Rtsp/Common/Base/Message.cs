namespace Ixdalin.Dralevo.Rtsp.Common.Base;

/// <summary>
/// An RTSP message: the first line, the header fields and an optional body.
/// </summary>
public abstract record Message(FirstLine FirstLine, Header Header, Body? Body);

/// <summary>
/// The first line of a message: a <see cref="RequestLine" /> or a <see cref="StatusLine" />.
/// </summary>
public abstract record FirstLine;

/// <summary>
/// "METHOD uri RTSP/1.0".
/// </summary>
public record RequestLine(RtspMethod Method, Uri Uri, RtspVersion Version) : FirstLine;

/// <summary>
/// "RTSP/1.0 code reason".
/// </summary>
public record StatusLine(RtspVersion Version, StatusCode StatusCode) : FirstLine;

/// <summary>
/// The body text of a message; its subtype follows the Content-Type.
/// </summary>
public abstract record Body(string Content);

/// <summary>
/// An "application/sdp" body.
/// </summary>
public record SessionDescription(string Content) : Body(Content);

/// <summary>
/// A "text/parameters" body.
/// </summary>
public record ParameterSetter(string Content) : Body(Content);
