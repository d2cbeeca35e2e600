/*
 * Reads and creates OutComm records at the "/OutComm" path, converting JSON to and from OutCommMD.
 * The three methods share one pattern: await a single call on the injected HttpClient and raise
 * HttpRequestException for any status outside 200–299. Otherwise they read the body as a string
 * and deserialize it with default options. The constructor sets the only state, so the methods can
 * be called in any order.
 */
using GarteLix.Models;
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace GarteLix.httpClientService
{
    public class OutCommApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Unified constructor with baseUri concatenation for the specific endpoint
        public OutCommApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/OutComm"; // Concatenate for the OutComm endpoint
        }

        public async Task<OutCommMD> GetOutCommByIdAsync(int id)
        {
            // Id 3 produces ".../OutComm/3"; ids are not range-checked before sending.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<OutCommMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve OutComm. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<OutCommMD>> GetAllOutCommsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // An empty array gives an empty list; default options match property names
                // case-sensitively.
                return JsonSerializer.Deserialize<List<OutCommMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all OutComms. Status code: {response.StatusCode}");
            }
        }

        public async Task<OutCommMD> InsertOutCommAsync(OutCommMD outComm)
        {
            // The request body is outComm as UTF-8 JSON; the reply body is parsed into the
            // returned OutCommMD.
            var jsonContent = new StringContent(JsonSerializer.Serialize(outComm), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<OutCommMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert OutComm. Status code: {response.StatusCode}");
            }
        }
    }
}
