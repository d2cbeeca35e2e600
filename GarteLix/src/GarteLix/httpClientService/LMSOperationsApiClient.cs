/*
 * Retrieves and inserts LMSOperationsMD records on the "/LMSOperations" endpoint. Every method
 * follows the same order: build the URI, await the HTTP call, test IsSuccessStatusCode, then
 * either throw HttpRequestException or read and deserialize the JSON body. Reading happens only
 * after the status passes, so error bodies never reach the deserializer. The only shared state is
 * the injected HttpClient and the endpoint URI set once in the constructor.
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
    public class LMSOperationsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Constructor with the base URI concatenated to /LMSOperations
        public LMSOperationsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/LMSOperations"; // Concatenate baseUri with /LMSOperations endpoint
        }

        public async Task<LMSOperationsMD> GetLMSOperationByIdAsync(int id)
        {
            // For id 5 the request goes to ".../LMSOperations/5".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<LMSOperationsMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve LMS operation. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<LMSOperationsMD>> GetAllLMSOperationsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // An empty array "[]" yields an empty list, and a literal null yields null.
                return JsonSerializer.Deserialize<List<LMSOperationsMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all LMS operations. Status code: {response.StatusCode}");
            }
        }

        public async Task<LMSOperationsMD> InsertLMSOperationAsync(LMSOperationsMD lmsOperation)
        {
            // Property names are serialized exactly as declared, since no naming policy is set.
            var jsonContent = new StringContent(JsonSerializer.Serialize(lmsOperation), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<LMSOperationsMD>(content);
            }
            else
            {
                // For a 500 reply the message ends in "InternalServerError".
                throw new HttpRequestException($"Failed to insert LMS operation. Status code: {response.StatusCode}");
            }
        }
    }
}
