/*
 * Reads and creates DDocGroupMD records through the DDocGroups REST resource: by Guid, as a full
 * list, or by POST. All three methods follow one pattern. They await the request, accept only a
 * 2xx status, read the body as text and deserialize it with default System.Text.Json options. JSON
 * names must therefore match the PascalCase property names exactly. Any other status throws
 * HttpRequestException carrying the code.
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
    public class DDocGroupApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        /// <summary>
        /// TrimEnd strips every trailing slash before "/DDocGroups" is appended, so "api/" becomes
        /// "api/DDocGroups". A null baseUri throws NullReferenceException here.
        /// </summary>
        public DDocGroupApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/DDocGroups"; // Construct the full API endpoint
        }

        // Method to retrieve an DDocGroup by Id (GET /api/DDocGroups/{id})
        public async Task<DDocGroupMD> GetDDocGroupByIdAsync(Guid id)
        {
            // The Guid is written into the path in its hyphenated "D" format.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // Returns null when the body is the JSON literal null; invalid JSON throws
                // JsonException instead.
                var DDocGroup = JsonSerializer.Deserialize<DDocGroupMD>(responseContent);
                return DDocGroup;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve DDoc Group. Status code: {response.StatusCode}");
            }
        }
        // Method to retrieve all DDocGroups (GET /api/DDocGroups)
        public async Task<List<DDocGroupMD>> GetAllDDocGroupsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var DDocGroupsList = JsonSerializer.Deserialize<List<DDocGroupMD>>(responseContent);
                // An empty array in the reply gives an empty list.
                return DDocGroupsList;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all DDoc Groups. Status code: {response.StatusCode}");
            }
        }

        // Method to insert a new DDocGroup (POST /api/DDocGroups)
        public async Task<DDocGroupMD> InsertDDocGroupAsync(DDocGroupMD ddocGroup)
        {
            // SellerId and the other Guid properties serialize as JSON strings.
            var jsonContent = JsonSerializer.Serialize(ddocGroup);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var insertedDDocGroup = JsonSerializer.Deserialize<DDocGroupMD>(responseContent);
                return insertedDDocGroup;
            }
            else
            {
                throw new HttpRequestException($"Failed to insert DDoc Group. Status code: {response.StatusCode}");
            }
        }
    }
}
