/*
 * Combines the RTP and RTCP sink contracts with a settable single-byte channel number.
 */
namespace Ixdalin.Dralevo.Rtsp.Common
{
    public interface IInterleavedSink : IRtpSink, IRtcpSink
    {
        byte Channel { get; set; }
    }
}
