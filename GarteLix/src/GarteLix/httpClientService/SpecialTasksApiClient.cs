/*
 * Fetches and creates SpecialTaskMD records on the "/SpecialTasks" resource, keyed by Guid. All
 * three methods send one request through the injected HttpClient and treat any status outside
 * 200–299 as failure by throwing HttpRequestException. On success they deserialize the response
 * string with default System.Text.Json options. The endpoint URI is composed once in the
 * constructor and reused by every call, and no other state is held.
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
    public class SpecialTasksApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Unified constructor with baseUri concatenation for the specific endpoint
        public SpecialTasksApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/SpecialTasks"; // Concatenate for the SpecialTasks endpoint
        }

        public async Task<SpecialTaskMD> GetSpecialTaskByIdAsync(Guid id)
        {
            // The Guid is written in its default hyphenated form, 32 hex digits in 8-4-4-4-12
            // groups.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<SpecialTaskMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve SpecialTask. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<SpecialTaskMD>> GetAllSpecialTasksAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // An empty JSON array yields an empty list, and JSON property names must match
                // case-sensitively.
                return JsonSerializer.Deserialize<List<SpecialTaskMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all SpecialTasks. Status code: {response.StatusCode}");
            }
        }

        public async Task<SpecialTaskMD> InsertSpecialTaskAsync(SpecialTaskMD specialTask)
        {
            // specialTask is posted as UTF-8 JSON, and the response body is deserialized as the
            // returned task.
            var jsonContent = new StringContent(JsonSerializer.Serialize(specialTask), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<SpecialTaskMD>(content);
            }
            else
            {
                // The failure body is never read, so the message carries only the status name,
                // e.g. "NotFound".
                throw new HttpRequestException($"Failed to insert SpecialTask. Status code: {response.StatusCode}");
            }
        }
    }
}
