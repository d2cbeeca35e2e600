/*
 * Reads and creates AddedMD records against the "/Added" path of a configured service. Each method
 * composes its URI from _baseUri, awaits one request and checks IsSuccessStatusCode, which is true
 * for 200 through 299. On failure it throws HttpRequestException; on success it parses the body
 * with System.Text.Json. Only the injected HttpClient and the composed URI are kept, and nothing
 * in this class disposes the client.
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
    public class AddedApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Simplified constructor with baseUri concatenation for the specific endpoint
        public AddedApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Added"; // Concatenate for the Added endpoint
        }

        public async Task<AddedMD> GetAddedByIdAsync(int id)
        {
            // An int id of 7 becomes ".../Added/7".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<AddedMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve added record. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<AddedMD>> GetAllAddedAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // An empty JSON array gives an empty list, while malformed JSON throws
                // JsonException rather than HttpRequestException.
                return JsonSerializer.Deserialize<List<AddedMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all added records. Status code: {response.StatusCode}");
            }
        }

        public async Task<AddedMD> InsertAddedAsync(AddedMD added)
        {
            // Serialization uses default options, so properties go out with the names exactly as
            // declared on AddedMD.
            var jsonContent = new StringContent(JsonSerializer.Serialize(added), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<AddedMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert added record. Status code: {response.StatusCode}");
            }
        }
    }
}
