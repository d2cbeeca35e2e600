/*
 * Follows the same pattern for the Phrases resource: get one phrase by integer id, list them all,
 * or insert one. Calls go over a shared HttpClient with default System.Text.Json options, so JSON
 * property names must match PhraseMD's casing exactly. Any non-success status throws an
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
    public class PhrasesApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        public PhrasesApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            // Trailing slashes are trimmed, so the result is base/Phrases with exactly one slash
            // before Phrases.
            _baseUri = baseUri.TrimEnd('/') + "/Phrases";
        }

        public async Task<PhraseMD> GetPhraseByIdAsync(int id)
        {
            // The integer id forms the last path segment, as in Phrases/42.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<PhraseMD>(json);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve phrase. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<PhraseMD>> GetAllPhrasesAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<List<PhraseMD>>(json);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all phrases. Status code: {response.StatusCode}");
            }
        }

        public async Task<PhraseMD> InsertPhraseAsync(PhraseMD phrase)
        {
            var json = JsonSerializer.Serialize(phrase);
            // The request body is the phrase serialized as UTF-8 JSON; the response body is
            // deserialized into the returned PhraseMD.
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, content);
            if (response.IsSuccessStatusCode)
            {
                var responseJson = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<PhraseMD>(responseJson);
            }
            else
            {
                throw new HttpRequestException($"Failed to insert phrase. Status code: {response.StatusCode}");
            }
        }
    }
}
