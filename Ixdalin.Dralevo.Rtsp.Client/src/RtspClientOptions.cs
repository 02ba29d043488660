using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;

namespace Ixdalin.Dralevo.Rtsp.Client;

/// <summary>
/// The options to configure the <see cref="RtspClient" />.
/// </summary>
public record struct RtspClientOptions
{
    /// <summary>
    /// Creates a new <see cref="RtspClientOptions" /> instance.
    /// </summary>
    /// <param name="serverUri">The RTSP server URI, i. e. <c>rtsp://127.0.0.0:554</c>.</param>
    [SetsRequiredMembers]
    public RtspClientOptions(Uri serverUri)
    {
        // The constructor sets every field, so values given here are the defaults used when a
        // caller only supplies the URI.
        Credential = null;
        AllowSelfSignedServerCertificate = false;
        // Timeouts are in milliseconds: 5000 is 5 seconds to connect, 60000 is one minute per send
        // or receive.
        ConnectionTimeout = 5000;
        SendTimeout = 60000;
        ReceiveTimeout = 60000;
        // Validation is on by default; self-signed certificates are only accepted when both this
        // flag and AllowSelfSignedServerCertificate are true.
        ValidateServerCertificate = true;
        ServerUri = serverUri;
    }

    /// <summary>
    /// The RTSP server URI, i. e. <c>rtsp://127.0.0.0:554</c>.
    /// </summary>
    public required Uri ServerUri { get; set; }

    /// <summary>
    /// The network credentials used for authentication.
    /// </summary>
    public NetworkCredential? Credential { get; set; }

    /// <summary>
    /// The connection timeout duration in milliseconds.
    /// </summary>
    public int ConnectionTimeout { get; set; }

    /// <summary>
    /// The send operation timeout duration in milliseconds.
    /// </summary>
    public int SendTimeout { get; set; }

    /// <summary>
    /// The receive operation timeout duration in milliseconds.
    /// </summary>
    public int ReceiveTimeout { get; set; }

    /// <summary>
    /// A flag indicating whether the server TLS certificate is validated. Default is <c>true</c>.
    /// </summary>
    /// <remarks>
    /// Do not turn off the certificate validation check.
    /// </remarks>
    public bool ValidateServerCertificate { get; set; }

    /// <summary>
    /// A flag indicating whether self-signed server TLS certificates are allowed. Default is <c>false</c>.
    /// </summary>
    /// <remarks>
    /// Set this property to <c>true</c> when connecting to an RTSPS server that uses a self-signed TLS certificate.
    /// </remarks>
    public bool AllowSelfSignedServerCertificate { get; set; }
}
