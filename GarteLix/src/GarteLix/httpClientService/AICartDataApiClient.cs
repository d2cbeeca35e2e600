/*
 * Calls the AICartData REST resource over HTTP to get one record by Guid, get the whole set, or
 * POST a new one. Each method awaits the injected HttpClient and checks the status. It then reads
 * the body as text and parses it with System.Text.Json defaults, which match names
 * case-sensitively. A non-2xx reply becomes an HttpRequestException naming the status code, and
 * nothing retries.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using GarteLix.Models;

namespace GarteLix.httpClientService
{
    public class AICartDataApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        /// <summary>
        /// A null baseUri throws at TrimEnd. Every trailing slash is removed before the segment is
        /// added, so "api/" and "api//" both give "api/AICartData".
        /// </summary>
        public AICartDataApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/AICartData"; // Construct the full API endpoint
        }

        // Method to retrieve an AICartData by Id (GET /api/AICartData/{id})
        public async Task<AICartDataMD> GetAICartDataByIdAsync(Guid id)
        {
            // The Guid goes into the path in its default hyphenated form, even though
            // AICartDataMD.Id is a string.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            // This is true only for status codes 200 through 299.
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // A literal null body returns null, while an empty or malformed body throws
                // JsonException.
                var AICartData = JsonSerializer.Deserialize<AICartDataMD>(responseContent);
                return AICartData;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve AI Card Data. Status code: {response.StatusCode}");
            }
        }
        // Method to retrieve all AICartData (GET /api/AICartData)
        public async Task<List<AICartDataMD>> GetAllAICartDataAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // An empty JSON array gives an empty list, not null.
                var AICartDataList = JsonSerializer.Deserialize<List<AICartDataMD>>(responseContent);
                return AICartDataList;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all AI Card Data. Status code: {response.StatusCode}");
            }
        }

        // Method to insert a new AICartData (POST /api/AICartData)
        public async Task<AICartDataMD> InsertAICartDataAsync(AICartDataMD aiCartData)
        {
            var jsonContent = JsonSerializer.Serialize(aiCartData);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // The result is the server's reply, an object separate from the argument, so any
                // values the server fills in appear only here.
                var insertedAICartData = JsonSerializer.Deserialize<AICartDataMD>(responseContent);
                return insertedAICartData;
            }
            else
            {
                throw new HttpRequestException($"Failed to insert AI Card Data. Status code: {response.StatusCode}");
            }
        }
  
    }
}
