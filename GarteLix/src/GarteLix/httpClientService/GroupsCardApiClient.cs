/*
 * Sends and receives GroupsCardMD link records through the GroupsCard REST resource: fetch one by
 * int id, fetch every link, or POST a new one. Every call awaits the injected HttpClient, checks
 * for a 2xx status and parses the body text with System.Text.Json defaults, which match names
 * case-sensitively. Any other status throws HttpRequestException carrying the code, so callers see
 * even a not-found reply as an exception.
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
    public class GroupsCardApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        /// <summary>
        /// Trailing slashes are cut before the segment is appended, so "api//" becomes
        /// "api/GroupsCard". A null baseUri throws here.
        /// </summary>
        public GroupsCardApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/GroupsCard"; // Construct the full API endpoint
        }

        // Method to retrieve an GroupsCard by Id (GET /api/GroupsCard/{id})
        public async Task<GroupsCardMD> GetGroupsCardByIdAsync(int id)
        {
            // The int id is formatted into the path; for example, 7 gives "{base}/GroupsCard/7".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // Returns null for a JSON null body; invalid JSON throws JsonException.
                var GroupsCard = JsonSerializer.Deserialize<GroupsCardMD>(responseContent);
                return GroupsCard;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve GroupsCard. Status code: {response.StatusCode}");
            }
        }
        // Method to retrieve all GroupsCards (GET /api/GroupsCard)
        public async Task<List<GroupsCardMD>> GetAllGroupsCardsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // An empty JSON array gives an empty list.
                var GroupsCardsList = JsonSerializer.Deserialize<List<GroupsCardMD>>(responseContent);
                return GroupsCardsList;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all GroupsCards. Status code: {response.StatusCode}");
            }
        }

        // Method to insert a new GroupsCard (POST /api/GroupsCard)
        public async Task<GroupsCardMD> InsertGroupsCardAsync(GroupsCardMD groupsCard)
        {
            // GuidGroup and GuidCard are strings, so they are sent exactly as set, with no Guid
            // formatting.
            var jsonContent = JsonSerializer.Serialize(groupsCard);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var insertedGroupsCard = JsonSerializer.Deserialize<GroupsCardMD>(responseContent);
                return insertedGroupsCard;
            }
            else
            {
                throw new HttpRequestException($"Failed to insert GroupsCard. Status code: {response.StatusCode}");
            }
        }
    }
}
