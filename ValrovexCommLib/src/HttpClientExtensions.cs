/*
 * Adds PATCH helpers to HttpClient as four extension overloads, taking a string or Uri address,
 * with or without a CancellationToken. Each one builds a request message with a "PATCH"
 * HttpMethod, attaches the caller's content and hands it to SendAsync. Because SendAsync is used,
 * a relative address resolves against the client's BaseAddress, and the client's default headers
 * apply as they do for other verbs.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Valrovex.CommLib
{
    public static class HttpClientExtensions
    {
        public static async Task<HttpResponseMessage> PatchAsync(this HttpClient client, string requestUri, HttpContent content)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod("PATCH"), requestUri) { Content = content };

            return await client.SendAsync(request);
        }
        public static async Task<HttpResponseMessage> PatchAsync(this HttpClient client, Uri requestUri, HttpContent content)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod("PATCH"), requestUri) { Content = content };

            return await client.SendAsync(request);
        }
        /// <summary>
        /// These overloads pass the token to SendAsync. The two-argument overloads send without
        /// one, so only the client's Timeout can stop them.
        /// </summary>
        public static async Task<HttpResponseMessage> PatchAsync(this HttpClient client, string requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod("PATCH"), requestUri) { Content = content };

            return await client.SendAsync(request, cancellationToken);
        }
        public static async Task<HttpResponseMessage> PatchAsync(this HttpClient client, Uri requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod("PATCH"), requestUri) { Content = content };

            return await client.SendAsync(request, cancellationToken);
        }
    }
}
