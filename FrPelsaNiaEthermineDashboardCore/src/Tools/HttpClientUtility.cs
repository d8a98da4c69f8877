using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Fr.PelsaNia.EthermineDashboard.Core.Tools
{
    public static class HttpClientUtility
    {
        /// <summary>
        /// Each call returns a new client that the caller owns and disposes; no instance is shared
        /// between calls.
        /// </summary>
        public static HttpClient GetHttpClient()
        {
            // The setting ETHERMINE_API_URL points every request at a stand-in of the pool's API.
            var apiUrl = Environment.GetEnvironmentVariable("ETHERMINE_API_URL");
            var httpClient = string.IsNullOrEmpty(apiUrl) ? new HttpClient() : new HttpClient(new ApiUrlHandler(apiUrl));

            // Asks servers for JSON responses, which the rest of the client code parses.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Ethermine Dashboard (contact@dashboard.example)");
            return httpClient;
        }

        /// <summary>
        /// Sends each request to the API url, with the host it was for (which names the pool) as
        /// the first segment of its path.
        /// </summary>
        private class ApiUrlHandler : DelegatingHandler
        {
            private readonly string _apiUrl;

            public ApiUrlHandler(string apiUrl) : base(new HttpClientHandler())
            {
                _apiUrl = apiUrl.TrimEnd('/');
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new Uri(_apiUrl + "/" + request.RequestUri.Host + request.RequestUri.PathAndQuery);
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
