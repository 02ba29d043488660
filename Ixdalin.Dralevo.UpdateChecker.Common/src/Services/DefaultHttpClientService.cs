namespace Ixdalin.Dralevo.UpdateChecker.Common.Services
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Default HTTP Client service, inheritted from interface.
    /// </summary>
    public sealed class DefaultHttpClientService : IHttpClientService, IDisposable
    {
        /// <summary>
        /// One HttpClient lives as long as this service and is reused for every request instead of
        /// being created per call.
        /// </summary>
        private readonly HttpClient httpClient = new();

        /// <summary>
        /// Send a <see cref="HttpMethod.Get" /> request to the specified Uri as an asynchronous operation.
        /// </summary>
        /// <param name="requestUri">Uri the request is sent to.</param>
        /// <param name="completionOption">
        /// Specify an option, that indicates when the operation should be considered completed.
        /// </param>
        /// <param name="cancellationToken">Token to stop the asynchronous operation.</param>
        /// <returns>A task for the asynchronous operation that contains the response data.</returns>
        public Task<HttpResponseMessage> GetAsync(
            Uri requestUri,
            HttpCompletionOption completionOption,
            CancellationToken cancellationToken)
        {
            // With HttpCompletionOption.ResponseHeadersRead the task completes once the headers
            // arrive, and the caller must dispose the response to release the connection.
            return this.httpClient.GetAsync(requestUri, completionOption, cancellationToken);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Disposing the client cancels requests that are still pending, so this should run
            // only after all GetAsync calls have completed.
            this.httpClient.Dispose();
        }
    }
}
