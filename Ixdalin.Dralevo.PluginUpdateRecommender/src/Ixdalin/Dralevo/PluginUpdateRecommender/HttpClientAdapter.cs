/*
 * Forwards GET requests unchanged to one HttpClient owned by the adapter, letting callers
 * substitute IHttpClient; disposing the adapter disposes that client.
 */
using System.Net.Http;

namespace Ixdalin.Dralevo.PluginUpdateRecommender;

internal sealed class HttpClientAdapter : IHttpClient, IDisposable
{
    private readonly HttpClient httpClient = new();

    public Task<HttpResponseMessage> GetAsync(Uri requestUri, HttpCompletionOption completionOption,
                                              CancellationToken cancellationToken)
    {
        return httpClient.GetAsync(requestUri, completionOption, cancellationToken);
    }

    public void Dispose()
    {
        httpClient.Dispose();
    }
}
