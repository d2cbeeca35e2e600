/*
 * Retrieves and creates buyer records over HTTP on the "/Buyers" resource, identified by Guid.
 * Each method sends a single request through the injected HttpClient and turns any non-2xx status
 * into an HttpRequestException naming the status. Otherwise it deserializes the JSON body into
 * BuyersMD or a list of them. The base URI is fixed once in the constructor and shared by all
 * three methods, and nothing else is stored.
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
    public class BuyersApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Constructor where baseUri is already passed, and we concatenate the endpoint
        public BuyersApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Buyers"; // Concatenate baseUri with /Buyers endpoint
        }

        public async Task<BuyersMD> GetBuyerByIdAsync(Guid id)
        {
            // The Guid is written in its default form of 32 hex digits in hyphenated 8-4-4-4-12
            // groups.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<BuyersMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve buyer. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<BuyersMD>> GetAllBuyersAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // A JSON body of null deserializes to a null list rather than an empty one.
                return JsonSerializer.Deserialize<List<BuyersMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all buyers. Status code: {response.StatusCode}");
            }
        }

        public async Task<BuyersMD> InsertBuyerAsync(BuyersMD buyer)
        {
            // The buyer is serialized with default options and sent as UTF-8 "application/json";
            // the reply body is parsed as the returned buyer.
            var jsonContent = new StringContent(JsonSerializer.Serialize(buyer), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<BuyersMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert buyer. Status code: {response.StatusCode}");
            }
        }
    }
}
