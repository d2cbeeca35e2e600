/*
 * Wraps the Notes REST resource for NoteMD to read one note by int id, read all notes, or create
 * one by POST. Each call awaits the injected HttpClient and treats statuses 200 to 299 as success;
 * any other status throws HttpRequestException with the status code. Successful bodies are read as
 * strings and parsed with default System.Text.Json options, which match property names
 * case-sensitively.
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
    public class NotesApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        /// <summary>
        /// Trailing slashes are stripped, so "api/" and "api//" both become "api/Notes". A null
        /// baseUri throws.
        /// </summary>
        public NotesApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/Notes"; // Construct the full API endpoint
        }

        // Method to retrieve an Notes by Id (GET /api/Notes/{id})
        public async Task<NoteMD> GetNoteByIdAsync(int id)
        {
            // For example, id 5 requests "{base}/Notes/5".
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // A JSON null body returns null; malformed JSON throws JsonException.
                var Notes = JsonSerializer.Deserialize<NoteMD>(responseContent);
                return Notes;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve note. Status code: {response.StatusCode}");
            }
        }
        // Method to retrieve all Notess (GET /api/Notes)
        public async Task<List<NoteMD>> GetAllNotesAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);

            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                // An empty JSON array yields an empty list.
                var NotessList = JsonSerializer.Deserialize<List<NoteMD>>(responseContent);
                return NotessList;
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all notes. Status code: {response.StatusCode}");
            }
        }

        // Method to insert a new Notes (POST /api/Notes)
        public async Task<NoteMD> InsertNoteAsync(NoteMD note)
        {
            // Owner is a Guid, so it is sent as a JSON string, and it is Guid.Empty when unset.
            var jsonContent = JsonSerializer.Serialize(note);
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");

            var response = await _httpClient.PostAsync(_baseUri, content);
            if (response.IsSuccessStatusCode)
            {
                var responseContent = await response.Content.ReadAsStringAsync();
                var insertedNotes = JsonSerializer.Deserialize<NoteMD>(responseContent);
                // The reply's object is returned, not the argument, so server-set values appear
                // only here.
                return insertedNotes;
            }
            else
            {
                throw new HttpRequestException($"Failed to insert note. Status code: {response.StatusCode}");
            }
        }
    }
}
