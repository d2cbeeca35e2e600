/*
 * Calls the Operations resource of a REST service over a shared HttpClient: fetch one operation by
 * card guid, list them all, or post a new one. Each call turns a non-success status into an
 * HttpRequestException that carries the status code and reason phrase. Responses are read with
 * case-insensitive property matching, and a JsonException becomes a plain Exception holding only
 * its message.
 */
using GarteLix.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace GarteLix.httpClientService.Ebay
{
    public class OperationsApiClient
    {
        private readonly HttpClient _httpClient;
        private readonly string _baseUri;

        public OperationsApiClient(HttpClient httpClient, string baseUri)
        {
            _httpClient = httpClient;
            // Trailing slashes are trimmed before appending, so a base of api/ or api both give
            // api/Operations.
            _baseUri = baseUri.TrimEnd('/') + "/Operations";
        }

        public async Task<OperationsMD> GetOperationByIdAsync(Guid cardGuid)
        {
            // The guid goes into the path in its default hyphenated form.
            var response = await _httpClient.GetAsync($"{_baseUri}/{cardGuid}");
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                try
                {
                    // Case-insensitive matching lets camelCase JSON fill PascalCase OperationsMD
                    // properties.
                    return JsonSerializer.Deserialize<OperationsMD>(json, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                }
                catch (JsonException ex)
                {
                    // Only the message survives; the original exception is not attached as the
                    // inner exception.
                    throw new Exception($"JSON parsing error: {ex.Message}");
                }
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve operation. Status code: {response.StatusCode}, Reason: {response.ReasonPhrase}");
            }
        }

        public async Task<List<OperationsMD>> GetAllOperationsAsync()
        {
            var response = await _httpClient.GetAsync(_baseUri);
            if (response.IsSuccessStatusCode)
            {
                var json = await response.Content.ReadAsStringAsync();
                try
                {
                    return JsonSerializer.Deserialize<List<OperationsMD>>(json, new JsonSerializerOptions
                    {
                        PropertyNameCaseInsensitive = true
                    });
                }
                catch (JsonException ex)
                {
                    throw new Exception($"JSON parsing error: {ex.Message}");
                }
            }
            else
            {
                throw new HttpRequestException($"Failed to retrieve all operations. Status code: {response.StatusCode}, Reason: {response.ReasonPhrase}");
            }
        }

        public async Task<OperationsMD> InsertOperationAsync(OperationsMD operation)
        {
            // Serialized with default options, so property names are sent exactly as declared on
            // OperationsMD, while the reply is read case-insensitively.
            var json = JsonSerializer.Serialize(operation);
            // The using disposes the request content once the response has been read.
            using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
            {
                var response = await _httpClient.PostAsync(_baseUri, content);
                if (response.IsSuccessStatusCode)
                {
                    var responseJson = await response.Content.ReadAsStringAsync();
                    try
                    {
                        return JsonSerializer.Deserialize<OperationsMD>(responseJson, new JsonSerializerOptions
                        {
                            PropertyNameCaseInsensitive = true
                        });
                    }
                    catch (JsonException ex)
                    {
                        throw new Exception($"JSON parsing error: {ex.Message}");
                    }
                }
                else
                {
                    throw new HttpRequestException($"Failed to insert operation. Status code: {response.StatusCode}, Reason: {response.ReasonPhrase}");
                }
            }
        }
    }
}
