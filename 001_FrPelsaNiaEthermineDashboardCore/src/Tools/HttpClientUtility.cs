using System.Net.Http;
using System.Net.Http.Headers;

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
            var httpClient = new HttpClient();

            // Asks servers for JSON responses, which the rest of the client code parses.
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("User-Agent", "Ethermine Dashboard (contact@dashboard.example)");
            return httpClient;
        }
    }
}
