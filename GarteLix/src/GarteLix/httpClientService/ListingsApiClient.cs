/*
 * Reads and creates listing records over HTTP at "/Listings", mapping JSON to ListingsMD. Each
 * method issues exactly one request through the HttpClient passed to the constructor. Every
 * non-2xx status throws an HttpRequestException, and each successful body is deserialized with
 * default System.Text.Json settings. _baseUri is composed once with the endpoint suffix and reused
 * unchanged, so no other setup or call order is required.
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
    public class ListingsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Unified constructor that concatenates base URI with the Listings endpoint
        public ListingsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Listings"; // Concatenate base URI with the Listings endpoint
        }

        public async Task<ListingsMD> GetListingByIdAsync(int id)
        {
            // For id 12 this fetches ".../Listings/12".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // With no options, a JSON property whose case differs from ListingsMD's property
                // is left at its default value.
                return JsonSerializer.Deserialize<ListingsMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve listing. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<ListingsMD>> GetAllListingsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<List<ListingsMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all listings. Status code: {response.StatusCode}");
            }
        }

        public async Task<ListingsMD> InsertListingAsync(ListingsMD listing)
        {
            // The listing is sent as a UTF-8 JSON body, and the response is parsed back into a new
            // ListingsMD instance.
            var jsonContent = new StringContent(JsonSerializer.Serialize(listing), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<ListingsMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert listing. Status code: {response.StatusCode}");
            }
        }
    }
}
