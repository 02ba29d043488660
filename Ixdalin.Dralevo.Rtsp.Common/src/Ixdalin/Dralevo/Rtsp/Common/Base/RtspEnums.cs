using Ixdalin.Dralevo.Rtsp.Common.Attributes;

namespace Ixdalin.Dralevo.Rtsp.Common.Base;

/// <summary>
/// The request methods. The member names are the wire names, as the Digest hash writes them.
/// </summary>
public enum RtspMethod
{
    Unknown,
    OPTIONS,
    DESCRIBE,
    ANNOUNCE,
    SETUP,
    PLAY,
    PAUSE,
    RECORD,
    TEARDOWN,
    GET_PARAMETER,
    SET_PARAMETER,
    REDIRECT
}

public enum RtspVersion
{
    [RtspPropertyName("RTSP/1.0")]
    Default
}

/// <summary>
/// Status codes (RFC 2326 section 7.1.1); the attribute is the reason phrase.
/// </summary>
public enum StatusCode
{
    Unknown = 0,
    [RtspPropertyName("OK")] OK = 200,
    [RtspPropertyName("Bad Request")] BadRequest = 400,
    [RtspPropertyName("Unauthorized")] Unauthorized = 401,
    [RtspPropertyName("Forbidden")] Forbidden = 403,
    [RtspPropertyName("Not Found")] NotFound = 404,
    [RtspPropertyName("Method Not Allowed")] MethodNotAllowed = 405,
    [RtspPropertyName("Session Not Found")] SessionNotFound = 454,
    [RtspPropertyName("Unsupported transport")] UnsupportedTransport = 461,
    [RtspPropertyName("Internal Server Error")] InternalServerError = 500,
    [RtspPropertyName("Not Implemented")] NotImplemented = 501,
    [RtspPropertyName("Service Unavailable")] ServiceUnavailable = 503
}
