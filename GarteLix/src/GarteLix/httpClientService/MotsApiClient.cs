/*
 * Wraps GET and POST calls on the Mots resource of a REST service through a shared HttpClient: one
 * word by key, all words, and insert. Responses use default System.Text.Json options, so JSON
 * property names must match MotMD's casing exactly. A non-success status throws an
 * HttpRequestException that carries only the status code.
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
    public class MotsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        public MotsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            // Trailing slashes on the base are trimmed, so api/ and api both yield api/Mots.
            _baseUri = baseUri.TrimEnd('/') + "/Mots";
        }

        public async Task<MotMD> GetMotByIdAsync(string mot)
        {
            // The word itself forms the last path segment and selects the record.
            var response = await _httpClient.GetAsync($"{_baseUri}/{mot}");
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<MotMD>(json);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve mot. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<MotMD>> GetAllMotsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<List<MotMD>>(json);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all mots. Status code: {response.StatusCode}");
            }
        }

        public async Task<MotMD> InsertMotAsync(MotMD mot)
        {
            var json = JsonSerializer.Serialize(mot);
            // Posts the word as UTF-8 JSON and returns the record deserialized from the response
            // body.
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, content);
            if (response.IsSuccessStatusCode)
            {
                var responseJson = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<MotMD>(responseJson);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert mot. Status code: {response.StatusCode}");
            }
        }
    }
}
