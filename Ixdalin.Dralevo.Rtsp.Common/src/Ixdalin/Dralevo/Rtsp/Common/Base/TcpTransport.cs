namespace Ixdalin.Dralevo.Rtsp.Common.Base;

/// <summary>
/// Represents a transport header with interleaving over TCP.
/// </summary>
/// <param name="Specifier">Specifier.</param>
/// <param name="Delivery">Delivery.</param>
/// <param name="InterleavedStart">Interleaved start.</param>
/// <param name="InterleavedEnd">Optional interleaved end.</param>
public record TcpTransport(
    string Specifier,
    string Delivery,
    byte InterleavedStart,
    byte? InterleavedEnd)
    : Transport(Specifier, Delivery);
