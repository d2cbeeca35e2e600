/*
 * Retrieves and creates order records over HTTP on "/Orders", identified by Guid. Each method
 * awaits one request on the injected HttpClient and checks the status before touching the body. A
 * non-2xx reply throws HttpRequestException carrying only the status name; a 2xx body is
 * deserialized into OrderMD or List<OrderMD>. Both fields are read-only and set once, so the
 * methods do not depend on one another.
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
    public class OrdersApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Constructor where baseUri is a parameter
        public OrdersApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Orders"; // Concatenate for the Orders endpoint
        }

        public async Task<OrderMD> GetOrderByIdAsync(Guid orderId)
        {
            // orderId appears in its default hyphenated 36-character Guid form.
            var response = await _httpClient.GetAsync($"{_baseUri}/{orderId}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<OrderMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve order. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<OrderMD>> GetAllOrdersAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // A malformed body throws JsonException, while "null" returns a null list.
                return JsonSerializer.Deserialize<List<OrderMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all orders. Status code: {response.StatusCode}");
            }
        }

        public async Task<OrderMD> InsertOrderAsync(OrderMD order)
        {
            // The order is serialized without options, so property names and casing go out exactly
            // as declared on OrderMD.
            var jsonContent = new StringContent(JsonSerializer.Serialize(order), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<OrderMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert order. Status code: {response.StatusCode}");
            }
        }
    }
}
