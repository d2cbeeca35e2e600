/*
 * Retrieves and creates ImageUploadedMD records on the "/ImageUploaded" resource of a configured
 * service, keyed by Guid. The three methods share one flow: send a request with the injected
 * HttpClient, throw HttpRequestException when IsSuccessStatusCode is false, then read the body as
 * a string and deserialize it. Transport failures such as an unreachable host or a timeout come
 * from the HttpClient call itself, before any status check.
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
    public class ImageUploadedApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        // Unified constructor with baseUri concatenation for the specific endpoint
        public ImageUploadedApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            _baseUri = baseUri.TrimEnd('/') + "/ImageUploaded"; // Concatenate for the ImageUploaded endpoint
        }

        public async Task<ImageUploadedMD> GetImageUploadedByIdAsync(Guid id)
        {
            // The Guid is interpolated in its default hyphenated form.
            var response = await _httpClient.GetAsync($"{_baseUri}/{id}");
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<ImageUploadedMD>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve image uploaded. Status code: {response.StatusCode}");
            }
        }

        public async Task<List<ImageUploadedMD>> GetAllImagesUploadedAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                // No options are supplied, so JSON property names are matched case-sensitively.
                return JsonSerializer.Deserialize<List<ImageUploadedMD>>(content);
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all images uploaded. Status code: {response.StatusCode}");
            }
        }

        public async Task<ImageUploadedMD> InsertImageUploadedAsync(ImageUploadedMD imageUploaded)
        {
            // Only the JSON record is posted here, so any image data travels only as far as
            // ImageUploadedMD's serialized properties carry it.
            var jsonContent = new StringContent(JsonSerializer.Serialize(imageUploaded), Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(_baseUri, jsonContent);

            if (response.IsSuccessStatusCode)
            {
                var content = await response.Content.ReadAsStringAsync();
                return JsonSerializer.Deserialize<ImageUploadedMD>(content);
            }
            else
            {
                // Only the status code is reported; any error text the server returned is not
                // read.
                throw new HttpRequestException($"Failed to insert image uploaded. Status code: {response.StatusCode}");
            }
        }
    }
}
