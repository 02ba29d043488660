namespace Ixdalin.Dralevo.Rtsp.Common.Exceptions;

/// <summary>
/// An RTSP, SDP or Digest text that cannot be read or written.
/// </summary>
public class RtspException : Exception
{
    public RtspException(string message)
        : base(message)
    {
    }

    public RtspException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
