/*
 * Wraps the DocGroups REST resource for DocGroupMD records with three calls: get by Guid, get all,
 * and insert by POST. Each call awaits the injected HttpClient and throws HttpRequestException
 * with the status code unless the reply is 2xx. Otherwise it parses the body text with
 * System.Text.Json defaults. Because no options are passed, JSON names are matched
 * case-sensitively, and properties missing from the JSON keep their defaults, such as
 * DateTime.MinValue.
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
    public class DocGroupsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        /// <summary>
        /// Trailing slashes are trimmed so that exactly one separates the base and the segment;
        /// "api///" gives "api/DocGroups".
        /// </summary>
        public DocGroupsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/DocGroups"; // Construct the full API endpoint
        }

        // Method to retrieve an DocGroup by Id (GET /api/DocGroups/{id})
        public async Task<DocGroupMD> GetDocGroupByIdAsync(Guid id)
        {
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // A JSON null body returns null; a non-JSON body throws JsonException.
                var DocGroup = JsonSerializer.Deserialize<DocGroupMD>(responseContent);
                return DocGroup;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve Doc Group. Status code: {response.StatusCode}");
            }
        }
        // Method to retrieve all DocGroups (GET /api/DocGroups)
        public async Task<List<DocGroupMD>> GetAllDocGroupsAsync()
        {
            // Uses the bare resource URI, with no paging or filter.
            var response = await _httpClient.GetAsync(_baseUri);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var DocGroupsList = JsonSerializer.Deserialize<List<DocGroupMD>>(responseContent);
                return DocGroupsList;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all Doc Groups. Status code: {response.StatusCode}");
            }
        }

        // Method to insert a new DocGroup (POST /api/DocGroups)
        public async Task<DocGroupMD> InsertDocGroupAsync(DocGroupMD docGroup)
        {
            // Dates left unset serialize as DateTime.MinValue, not as null.
            var jsonContent = JsonSerializer.Serialize(docGroup);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(_baseUri, content);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var insertedDocGroup = JsonSerializer.Deserialize<DocGroupMD>(responseContent);
                // Callers should use this returned object, because the argument itself is not
                // updated.
                return insertedDocGroup;
            }
            else
            {
                throw new HttpRequestException($"Failed to insert Doc Group. Status code: {response.StatusCode}");
            }
        }
    }
}
