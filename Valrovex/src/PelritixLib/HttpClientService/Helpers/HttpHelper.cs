/*
 * Thin JSON-over-HTTP wrappers for POST, PUT, GET and DELETE. Each call builds its own HttpClient,
 * sets its base address, sends to a path resolved against that address and disposes the client
 * when done. Any non-success status throws HttpRequestException through EnsureSuccessStatusCode.
 * POST and PUT send their argument as a UTF-8 application/json body serialized with
 * Newtonsoft.Json. GET deserializes the response text into T, and DELETE sends no body and returns
 * nothing.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace PelritixLib.HttpClientService.Helpers
{
    public static class HttpHelper
    {
        public static async Task Post<T>(string apiBasicUri, string url, T contentValue)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(apiBasicUri);
                var content = new StringContent(JsonConvert.SerializeObject(contentValue), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(url, content);
                response.EnsureSuccessStatusCode();
            }
        }

        public static async Task Put<T>(string apiBasicUri, string url, T stringValue)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(apiBasicUri);
                var content = new StringContent(JsonConvert.SerializeObject(stringValue), Encoding.UTF8, "application/json");
                var response = await client.PutAsync(url, content);
                response.EnsureSuccessStatusCode();
            }
        }

        public static async Task<T> Get<T>(string apiBasicUri, string url)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(apiBasicUri);
                var response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                var result = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(result);
            }
        }

        public static async Task Delete(string apiBasicUri, string url)
        {
            using (var client = new HttpClient())
            {
                client.BaseAddress = new Uri(apiBasicUri);
                var response = await client.DeleteAsync(url);
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
