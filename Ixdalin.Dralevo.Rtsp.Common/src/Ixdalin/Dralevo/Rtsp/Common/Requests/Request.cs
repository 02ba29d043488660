/*
 * Builds RTSP request records: most subtypes pass their method and URI through Line, their
 * sequence number, session and body through Head, then add their own fields with a with-expression
 * on the built header. ANNOUNCE, GET_PARAMETER, PAUSE and RECORD go through the protected
 * constructor instead, which sends no Session field and turns a non-empty content into a
 * text/parameters body.
 */
using Ixdalin.Dralevo.Rtsp.Common.Base;

namespace Ixdalin.Dralevo.Rtsp.Common.Requests;

/// <summary>
/// An RTSP request. The subtypes build the request line and header of one method.
/// </summary>
public record Request(RequestLine RequestLine, Header Header, Body? Body) : Message(RequestLine, Header, Body)
{
    /// <summary>
    /// A request whose content, if any, is a "text/parameters" body.
    /// </summary>
    protected Request(RtspMethod method, Uri uri, uint cSeq, string content)
        : this(Line(method, uri), Head(cSeq, null, Text(content)), Text(content))
    {
    }

    /// <summary>
    /// Every request line carries RtspVersion.Default, whose wire text is RTSP/1.0.
    /// </summary>
    protected static RequestLine Line(RtspMethod method, Uri uri) => new RequestLine(method, uri, RtspVersion.Default);

    /// <summary>
    /// An empty content is no body.
    /// </summary>
    protected static Body? Text(string? content) => string.IsNullOrEmpty(content) ? null : new ParameterSetter(content!);

    /// <summary>
    /// Content-Type and Content-Length follow the body handed in: a ParameterSetter with content
    /// "position" gives text/parameters and length 8, and a null body leaves both null. A null
    /// session id leaves out the Session field; a given one has no timeout.
    /// </summary>
    protected static Header Head(uint cSeq, string? sessionId = null, Body? body = null) => new Header
    {
        CSeq = cSeq,
        Session = sessionId is null ? null : new Session(sessionId, null),
        ContentType = body switch
        {
            SessionDescription => "application/sdp",
            ParameterSetter => "text/parameters",
            _ => null
        },
        ContentLength = body?.Content.Length
    };
}

public record OptionsRequest : Request
{
    public OptionsRequest(Uri uri, uint cSeq)
        : base(Line(RtspMethod.OPTIONS, uri), Head(cSeq), null)
    {
    }
}

public record DescribeRequest : Request
{
    public DescribeRequest(Uri uri, uint cSeq, string? accept, string? require)
        : base(Line(RtspMethod.DESCRIBE, uri), Head(cSeq) with { Accept = accept, Require = require }, null)
    {
    }
}

public record SetupRequest : Request
{
    /// <summary>
    /// A null SessionId, as on a first SETUP, writes no Session field; the with-expression copies
    /// the built header and adds Accept, Require and Transport.
    /// </summary>
    public SetupRequest(Uri uri, uint cSeq, string? Accept, string? Require, Transport Transport, string? SessionId)
        : base(Line(RtspMethod.SETUP, uri), Head(cSeq, SessionId) with { Accept = Accept, Require = Require, Transport = Transport }, null)
    {
    }
}

public record PlayRequest : Request
{
    public PlayRequest(Uri uri, uint cSeq, string sessionId, TimeRange? timeRange, double? Scale = null)
        : base(Line(RtspMethod.PLAY, uri), Head(cSeq, sessionId) with { Range = timeRange, Scale = Scale }, null)
    {
    }
}

public record SetParameterRequest : Request
{
    /// <summary>
    /// The same setter goes to Head and to Body, so the content fields describe the body sent; a
    /// null setter sends neither.
    /// </summary>
    public SetParameterRequest(Uri uri, uint cSeq, string sessionId, ParameterSetter? parameterSetter)
        : base(Line(RtspMethod.SET_PARAMETER, uri), Head(cSeq, sessionId, parameterSetter), parameterSetter)
    {
    }
}

public record TeardownRequest : Request
{
    public TeardownRequest(Uri uri, uint cSeq, string sessionId)
        : base(Line(RtspMethod.TEARDOWN, uri), Head(cSeq, sessionId), null)
    {
    }
}

public record AnnounceRequest : Request
{
    public AnnounceRequest(Uri uri, uint cSeq, string content) : base(RtspMethod.ANNOUNCE, uri, cSeq, content) { }
}

public record GetParameterRequest : Request
{
    public GetParameterRequest(Uri uri, uint cSeq, string content) : base(RtspMethod.GET_PARAMETER, uri, cSeq, content) { }
}

public record PauseRequest : Request
{
    public PauseRequest(Uri uri, uint cSeq, string content) : base(RtspMethod.PAUSE, uri, cSeq, content) { }
}

public record RecordRequest : Request
{
    public RecordRequest(Uri uri, uint cSeq, string content) : base(RtspMethod.RECORD, uri, cSeq, content) { }
}

public record RedirectRequest : Request
{
    public RedirectRequest(Uri uri, uint cSeq)
        : base(Line(RtspMethod.REDIRECT, uri), Head(cSeq), null)
    {
    }
}
