using System;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Ixdalin.Dralevo.Rtsp.Client;

/// <summary>
/// Representing a TCP connection.
/// </summary>
public sealed class TcpClientConnection : IDisposable
{
    private const int ReceiveBufferSize = 4096;
    /// <summary>
    /// One buffer is reused by every receive, so concurrent calls to ReceiveAsync would overwrite
    /// each other's data.
    /// </summary>
    private readonly byte[] receiveBuffer = new byte[ReceiveBufferSize];
    
    private readonly TcpClient client;
    private readonly Stream stream;
    private readonly bool validateServerCertificate;
    private readonly bool allowSelfSignedServerCertificate;

    /// <summary>
    /// Creates a new <see cref="TcpClientConnection" /> instance.
    /// </summary>
    /// <param name="serverUri">The TCP server URI, i. e. <c>rtsp://127.0.0.0:554</c>.</param>
    /// <param name="sendTimeout">The send operation timeout duration in milliseconds.</param>
    /// <param name="receiveTimeout">The receive operation timeout duration in milliseconds.</param>
    /// <param name="validateServerCertificate">
    /// A flag indicating whether the server TLS certificate is validated. Default is <c>true</c>.
    /// </param>
    /// <param name="allowSelfSignedServerCertificate">
    /// A flag indicating whether self-signed server TLS certificates are allowed. Default is <c>false</c>.
    /// </param>
    public TcpClientConnection(
        Uri serverUri,
        int sendTimeout,
        int receiveTimeout,
        bool validateServerCertificate,
        bool allowSelfSignedServerCertificate)
    {
        if (serverUri is null)
        {
            throw new ArgumentNullException(nameof(serverUri));
        }

        this.validateServerCertificate = validateServerCertificate;
        this.allowSelfSignedServerCertificate = allowSelfSignedServerCertificate;
        
        // This constructor connects synchronously, so the connection attempt blocks the calling
        // thread.
        client = new TcpClient(serverUri.Host, serverUri.Port)
        {
            SendTimeout = sendTimeout,
            ReceiveTimeout = receiveTimeout
        };

        // Only the exact lowercase "rtsps" scheme switches to TLS; any other scheme uses the plain
        // network stream.
        if (serverUri.Scheme == "rtsps")
        {
            // Passing false means disposing the SslStream also disposes the underlying network
            // stream.
            var sslStream = new SslStream(client.GetStream(), false,
                ValidateServerCertificateCallback);

            try
            {
                sslStream.AuthenticateAsClient(serverUri.Host);
                stream = sslStream;
            }
            catch (AuthenticationException)
            {
                // On a failed handshake the SslStream is released before rethrowing, because the
                // caller never receives an instance to dispose.
                sslStream.Dispose();
                throw;
            }
        }
        else
        {
            stream = client.GetStream();
        }
    }

    /// <summary>
    /// A value indicating whether the peer socket is connected.
    /// </summary>
    public bool Connected => client.Connected;

    /// <summary>
    /// The send operation timeout duration in milliseconds.
    /// </summary>
    public int SendTimeout
    {
        get => client.SendTimeout;
        set => client.SendTimeout = value;
    }

    /// <summary>
    /// The receive operation timeout duration in milliseconds.
    /// </summary>
    public int ReceiveTimeout
    {
        get => client.ReceiveTimeout;
        set => client.ReceiveTimeout = value;
    }

    /// <inheritdoc />
    public void Dispose()
    {
        stream.Close();
        stream.Dispose();
        client.Close();
        client.Dispose();
    }

    /// <summary>
    /// Sends an RTSP message to the remote server.
    /// </summary>
    /// <param name="message">The RTSP message to be send.</param>
    /// <param name="cancellationToken">The token to cancel the operation.</param>
    /// <returns>The task object that represents the asynchronous operation.</returns>
    public async Task SendAsync(
        string message,
        CancellationToken cancellationToken = default)
    {
        // An already cancelled token throws before anything is sent, as ReceiveAsync does.
        if (cancellationToken.IsCancellationRequested)
        {
            throw new OperationCanceledException(cancellationToken);
        }

        // Text is encoded as ASCII, so any non-ASCII character is replaced before sending.
        var requestData = Encoding.ASCII.GetBytes(message);
        using var sendCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        var sendTimeout = client.SendTimeout;
        // A timeout of zero or less means no timer is armed and only the caller's token can
        // cancel.
        if (sendTimeout > 0)
        {
            sendCancellationSource.CancelAfter(sendTimeout);
        }

        // Closing the client is the only way to interrupt the write, because the stream calls
        // below receive CancellationToken.None.
        using var registrationHandler = sendCancellationSource.Token.Register(client.Close);
        try
        {
            await stream.WriteAsync(requestData, 0, requestData.Length, CancellationToken.None).ConfigureAwait(false);
            await stream.FlushAsync(CancellationToken.None).ConfigureAwait(false);
        }
        catch (Exception) when (sendCancellationSource.Token.IsCancellationRequested)
        {
            throw new OperationCanceledException();
        }
    }

    /// <summary>
    /// Reads an RTSP message or RTP packet from the remote server.
    /// </summary>
    /// <remarks>
    /// This method blocks until a packet is received. Consider setting a read timeout to avoid an infinite blocking.
    /// </remarks>
    /// <param name="cancellationToken">
    /// The token to cancel the operation. To cancel this operation you have to dispose the TCP connection.
    /// </param>
    /// <returns>The task object that represents the asynchronous operation.</returns>
    /// <exception cref="OperationCanceledException">
    /// The read operation has been cancelled either by timeout or by the cancellation token.
    /// </exception>
    public async Task<byte[]> ReceiveAsync(CancellationToken cancellationToken = default)
    {
        using var receiveCancellationSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

        var receiveTimeout = client.ReceiveTimeout;
        if (receiveTimeout > 0)
        {
            receiveCancellationSource.CancelAfter(receiveTimeout);
        }

        using var registrationHandler = receiveCancellationSource.Token.Register(client.Close);
        try
        {
            // One read returns whatever has arrived, at most 4096 bytes, so a message may be split
            // across calls or several messages may be joined.
            var dataSize = await stream.ReadAsync(receiveBuffer, 0, ReceiveBufferSize, CancellationToken.None)
                .ConfigureAwait(false);
            // The data is copied out of the shared buffer; a result of zero bytes means the peer
            // closed the connection.
            return receiveBuffer.AsSpan().Slice(0, dataSize).ToArray();
        }
        catch (Exception) when (receiveCancellationSource.Token.IsCancellationRequested)
        {
            throw new OperationCanceledException();
        }
    }

    private bool ValidateServerCertificateCallback(
        object sender,
        X509Certificate? certificate,
        X509Chain? chain,
        SslPolicyErrors sslPolicyErrors)
    {
        // When validation is off, every certificate is accepted, whatever its errors.
        if (!validateServerCertificate)
        {
            return true;
        }
        
        if (sslPolicyErrors == SslPolicyErrors.None)
        {
            return true;
        }

        // Self-signed acceptance applies only when chain errors are the sole problem; name
        // mismatches or a missing certificate are still rejected.
        if (!allowSelfSignedServerCertificate ||
            sslPolicyErrors != SslPolicyErrors.RemoteCertificateChainErrors ||
            chain?.ChainStatus is null)
        {
            return false;
        }

        foreach (var chainStatus in chain.ChainStatus)
        {
            // Each chain element may report only an untrusted root or no error; any other status,
            // such as expiry or revocation, rejects the certificate.
            if (chainStatus.Status == X509ChainStatusFlags.UntrustedRoot ||
                chainStatus.Status == X509ChainStatusFlags.NoError)
            {
                continue;
            }

            return false;
        }

        return true;
    }
}
