namespace Ixdalin.Dralevo.Rtsp.Common.Base;

/// <summary>
/// Represents a transport header with unicast delivery over UDP.
/// </summary>
/// <param name="Specifier">Specifier.</param>
/// <param name="Delivery">Delivery.</param>
/// <param name="ClientPortStart">Client port start.</param>
/// <param name="ClientPortEnd">Optional client port end.</param>
public record UdpUnicastTransport(
    string Specifier,
    string Delivery,
    int ClientPortStart,
    int? ClientPortEnd)
    : Transport(Specifier, Delivery);
