/*
 * Wraps the Locations REST resource for LocationMD records to get one by int id, get all, or
 * insert one by POST. Each method awaits the HttpClient passed to the constructor and accepts only
 * a 2xx status. It then deserializes the body text with default System.Text.Json options, so
 * property names must match exactly. Non-2xx replies throw HttpRequestException including the
 * status code.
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
    public class LocationsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        /// <summary>
        /// TrimEnd removes every trailing slash before "/Locations" is added, so "api/" yields
        /// "api/Locations". baseUri must not be null.
        /// </summary>
        public LocationsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Locations"; // Construct the full API endpoint
        }

        // Method to retrieve an Locations by Id (GET /api/Locations/{id})
        public async Task<LocationMD> GetLocationByIdAsync(int id)
        {
            // For example, id 3 requests "{base}/Locations/3".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // A JSON null body returns null; an empty or malformed body throws JsonException.
                var Locations = JsonSerializer.Deserialize<LocationMD>(responseContent);
                return Locations;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve location. Status code: {response.StatusCode}");
            }
        }
        // Method to retrieve all Locationss (GET /api/Locations)
        public async Task<List<LocationMD>> GetAllLocationsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // An empty array yields an empty list, not null.
                var LocationssList = JsonSerializer.Deserialize<List<LocationMD>>(responseContent);
                return LocationssList;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all locations. Status code: {response.StatusCode}");
            }
        }

        // Method to insert a new Locations (POST /api/Locations)
        public async Task<LocationMD> InsertLocationAsync(LocationMD location)
        {
            // The int counters are sent as they stand, and are zero when unset.
            var jsonContent = JsonSerializer.Serialize(location);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(_baseUri, content);
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var insertedLocation = JsonSerializer.Deserialize<LocationMD>(responseContent);
                // Use the returned object, a new instance parsed from the reply, rather than the
                // argument.
                return insertedLocation;
            }
            else
            {
                throw new HttpRequestException($"Failed to insert location. Status code: {response.StatusCode}");
            }
        }
    }
}
