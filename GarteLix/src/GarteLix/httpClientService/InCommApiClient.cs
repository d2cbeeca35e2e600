/*
 * Reads and creates InComm records over HTTP under the "/InComm" path, with int identifiers. Each
 * call builds its address from _baseUri and awaits one request on the shared HttpClient. A non-2xx
 * reply raises HttpRequestException with the status name; otherwise the JSON body is deserialized
 * into InCommMD. The constructor fixes both fields and nothing else is kept, so instances hold no
 * per-call state.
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
    public class InCommApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Unified constructor with baseUri concatenation for the specific endpoint
        public InCommApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/InComm"; // Concatenate for the InComm endpoint
        }

        public async Task<InCommMD> GetInCommByIdAsync(int id)
        {
            // Id 0 or a negative id is sent as written, for example ".../InComm/-1"; no range
            // check is made here.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<InCommMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve InComm. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<InCommMD>> GetAllInCommsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // Malformed JSON throws JsonException, which callers see as a different exception
                // from a failed status.
                return JsonSerializer.Deserialize<List<InCommMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all InComms. Status code: {response.StatusCode}");
            }
        }

        public async Task<InCommMD> InsertInCommAsync(InCommMD inComm)
        {
            // The request body is the default System.Text.Json serialization of inComm, encoded as
            // UTF-8.
            var jsonContent = new StringContent(JsonSerializer.Serialize(inComm), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<InCommMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert InComm. Status code: {response.StatusCode}");
            }
        }
    }
}
