/*
 * Retrieves and inserts ServMsgMD records over HTTP on the "/ServMsg" endpoint, using int ids.
 * Each method forms its URI from _baseUri and sends one request through the shared HttpClient.
 * Only a 2xx reply has its body read and deserialized; any other status becomes an
 * HttpRequestException naming the status. The HttpClient and composed URI are fixed at
 * construction and never change afterward.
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
    public class ServMsgApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Unified constructor with baseUri concatenation for the specific endpoint
        public ServMsgApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/ServMsg"; // Concatenate for the ServMsg endpoint
        }

        public async Task<ServMsgMD> GetServMsgByIdAsync(int id)
        {
            // For id 9 the request goes to ".../ServMsg/9".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<ServMsgMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve ServMsg. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<ServMsgMD>> GetAllServMsgsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // A literal JSON null gives a null list, and malformed JSON throws JsonException.
                return JsonSerializer.Deserialize<List<ServMsgMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all ServMsgs. Status code: {response.StatusCode}");
            }
        }

        public async Task<ServMsgMD> InsertServMsgAsync(ServMsgMD servMsg)
        {
            // No naming policy is set, so the JSON keys are exactly ServMsgMD's property names.
            var jsonContent = new StringContent(JsonSerializer.Serialize(servMsg), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<ServMsgMD>(content);
            }
            else
            {
                // Only the status code is reported; a 400 reply reads "Status code: BadRequest".
                throw new HttpRequestException($"Failed to insert ServMsg. Status code: {response.StatusCode}");
            }
        }
    }
}
