/*
 * Contract for a receiver that takes RTP packets through one Send method.
 */
namespace Ixdalin.Dralevo.Rtsp.Common
{
    public interface IRtpSink
    {
        void Send(Rtp.RtpPacket packet);
    }
}
