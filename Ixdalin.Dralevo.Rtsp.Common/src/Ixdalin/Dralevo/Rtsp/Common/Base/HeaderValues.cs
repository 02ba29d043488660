namespace Ixdalin.Dralevo.Rtsp.Common.Base;

/// <summary>
/// The Session field: "id" or "id;timeout=seconds".
/// </summary>
public record Session(string Id, TimeSpan? Timeout);

/// <summary>
/// The Range field in UTC; a null end is an open range ("clock=start-").
/// </summary>
public record TimeRange(DateTime StartUtc, DateTime? EndUtc);

/// <summary>
/// The Transport field; <see cref="TcpTransport" />, <see cref="UdpUnicastTransport" /> and
/// <see cref="UdpMulticastTransport" /> add the parameters of each kind.
/// </summary>
public abstract record Transport(string Specifier, string Delivery);

/// <summary>
/// The Authorization field a client sends after a Digest challenge (RFC 2617).
/// </summary>
public record DigestAuthorizationRequest(
    string Username,
    string Realm,
    string Nonce,
    string Uri,
    string QualityOfProtection,
    uint NonceCount,
    string ClientNonce,
    string Response,
    string Opaque);

/// <summary>
/// The WWW-Authenticate field of a Digest challenge (RFC 2617).
/// </summary>
public record DigestWwwAuthenticateResponse(string Realm, string QualityOfProtection, string Nonce, string Opaque);

/// <summary>
/// A 64-bit NTP timestamp: seconds since 1900 and a 32-bit binary fraction.
/// </summary>
public readonly record struct NtpTime(uint Seconds, uint Fraction);
