/*
 * Describes a UDP multicast transport by its group address, start port with optional end port, and
 * TTL.
 */
namespace Ixdalin.Dralevo.Rtsp.Common.Base
{
    /// <summary>
    /// Specifier and Delivery pass straight to the base Transport record.
    /// </summary>
    public record UdpMulticastTransport(string Specifier, string Delivery, string MulticastAddress, int PortStart, int? PortEnd, int Ttl) : Transport(Specifier, Delivery);
}
