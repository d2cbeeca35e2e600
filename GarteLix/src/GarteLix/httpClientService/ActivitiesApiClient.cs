/*
 * Fetches and creates activity records over HTTP, converting JSON to and from ActivityMD on the
 * "/Activities" resource. Every method builds its URI from _baseUri and awaits the shared
 * HttpClient. It throws HttpRequestException unless the status is 2xx, and only after that check
 * does it read and deserialize the body. The two read-only fields set in the constructor are the
 * only state, so the methods can be called in any order.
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
    public class ActivitiesApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        public ActivitiesApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Activities"; // Concatenate base URI with the Activities endpoint
        }

        public async Task<ActivityMD> GetActivityByIdAsync(int id)
        {
            // For id 42 this requests ".../Activities/42".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // No options are passed, so JSON property names must match ActivityMD's exactly,
                // including case.
                return JsonSerializer.Deserialize<ActivityMD>(content);
            }
            else
            {
                // The body of a failed response is never read; a 404 gives the message "Status
                // code: NotFound".
                throw new HttpRequestException($"Failed to retrieve activity. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<ActivityMD>> GetAllActivitiesAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<List<ActivityMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all activities. Status code: {response.StatusCode}");
            }
        }

        public async Task<ActivityMD> InsertActivityAsync(ActivityMD activity)
        {
            var jsonContent = new StringContent(JsonSerializer.Serialize(activity), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<ActivityMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert activity. Status code: {response.StatusCode}");
            }
        }
    }
}
