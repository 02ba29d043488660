/*
 * Maps each request method to the record type that models it, with one subtype for each named
 * method.
 */
using Ixdalin.Dralevo.Rtsp.Common.Base;
using Ixdalin.Dralevo.Rtsp.Common.Requests;

namespace Ixdalin.Dralevo.Rtsp.Common.Extensions;

/// <summary>
/// A number outside the declared members also gives the base Request type, since the discard arm
/// catches it.
/// </summary>
public static class RtspMethodExtensions
{
    /// <summary>
    /// The request type of a method; <see cref="Request" /> for Unknown.
    /// </summary>
    public static Type ToRequestType(this RtspMethod method) => method switch
    {
        RtspMethod.OPTIONS => typeof(OptionsRequest),
        RtspMethod.DESCRIBE => typeof(DescribeRequest),
        RtspMethod.ANNOUNCE => typeof(AnnounceRequest),
        RtspMethod.SETUP => typeof(SetupRequest),
        RtspMethod.PLAY => typeof(PlayRequest),
        RtspMethod.PAUSE => typeof(PauseRequest),
        RtspMethod.RECORD => typeof(RecordRequest),
        RtspMethod.TEARDOWN => typeof(TeardownRequest),
        RtspMethod.GET_PARAMETER => typeof(GetParameterRequest),
        RtspMethod.SET_PARAMETER => typeof(SetParameterRequest),
        RtspMethod.REDIRECT => typeof(RedirectRequest),
        _ => typeof(Request)
    };
}
