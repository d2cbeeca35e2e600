/*
 * Wraps the Groups REST resource for GroupMD to get one group by int id, get all groups, or POST a
 * new one. Each method awaits the HttpClient and treats only 2xx as success. It then deserializes
 * the body string with default System.Text.Json settings; any other status throws
 * HttpRequestException with the status code.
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
    public class GroupsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        /// <summary>
        /// baseUri is required. TrimEnd removes every trailing slash, so "api/" becomes
        /// "api/Groups".
        /// </summary>
        public GroupsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Groups"; // Construct the full API endpoint
        }

        // Method to retrieve an Group by Id (GET /api/Groups/{id})
        public async Task<GroupMD> GetGroupByIdAsync(int id)
        {
            // The path uses GroupMD's int Id, not its Guid property; for example, id 42 requests
            // "{base}/Groups/42".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // A literal null body gives null, and malformed JSON throws JsonException.
                var Group = JsonSerializer.Deserialize<GroupMD>(responseContent);
                return Group;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve group. Status code: {response.StatusCode}");
            }
        }
        // Method to retrieve all Groups (GET /api/Groups)
        public async Task<List<GroupMD>> GetAllGroupsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // An empty array yields an empty list rather than null.
                var GroupsList = JsonSerializer.Deserialize<List<GroupMD>>(responseContent);
                return GroupsList;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all groups. Status code: {response.StatusCode}");
            }
        }

        // Method to insert a new Group (POST /api/Groups)
        public async Task<GroupMD> InsertGroupAsync(GroupMD group)
        {
            // The Guid and date properties are written as JSON strings. The int Id is sent too,
            // whatever its value.
            var jsonContent = JsonSerializer.Serialize(group);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(_baseUri, content);
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var insertedGroup = JsonSerializer.Deserialize<GroupMD>(responseContent);
                return insertedGroup; // Return the inserted object
            }
            else
            {
                throw new HttpRequestException($"Failed to insert group. Status code: {response.StatusCode}");
            }
        }
    }
}
