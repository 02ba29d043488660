/*
 * Contract for a receiver that takes RTCP sender reports through one Send method.
 */
using Ixdalin.Dralevo.Rtsp.Common.Rtcp;

namespace Ixdalin.Dralevo.Rtsp.Common
{
    public interface IRtcpSink
    {
        void Send(RtcpSenderReport report);
    }
}
