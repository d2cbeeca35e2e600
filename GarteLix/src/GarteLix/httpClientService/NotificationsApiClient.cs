/*
 * Retrieves and creates notifications on the "/Notifications" resource, the one client here keyed
 * by a string id. Each method sends one request on the injected HttpClient. It throws
 * HttpRequestException if the status is outside 200–299, otherwise it deserializes the JSON body
 * into NotificationMD. The base URI is fixed by the constructor and shared by all methods, and no
 * other state is kept.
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
    public class NotificationsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Unified constructor with baseUri concatenation for the specific endpoint
        public NotificationsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Notifications"; // Concatenate for the Notifications endpoint
        }

        public async Task<NotificationMD> GetNotificationByIdAsync(string id)
        {
            // The string id is inserted as given, with no URL escaping, so callers must pass a
            // value already valid as a path segment; "abc" gives ".../Notifications/abc", while an
            // empty id gives ".../Notifications/".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<NotificationMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve notification. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<NotificationMD>> GetAllNotificationsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // Default options mean JSON names must match NotificationMD's properties exactly,
                // including case.
                return JsonSerializer.Deserialize<List<NotificationMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all notifications. Status code: {response.StatusCode}");
            }
        }

        public async Task<NotificationMD> InsertNotificationAsync(NotificationMD notification)
        {
            // Serialized with default options and posted as UTF-8 "application/json".
            var jsonContent = new StringContent(JsonSerializer.Serialize(notification), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<NotificationMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert notification. Status code: {response.StatusCode}");
            }
        }
    }
}
