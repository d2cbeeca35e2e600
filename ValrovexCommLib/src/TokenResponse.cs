/*
 * Maps a JSON token response onto properties using Newtonsoft property names. The standard OAuth
 * fields sit alongside user, store and role fields.
 */
using Newtonsoft.Json;
using System;

namespace Valrovex.CommLib
{
    public class TokenResponse
    {
        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        /// <summary>
        /// Matches OAuth's expires_in, which gives the token lifetime in seconds.
        /// </summary>
        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }


        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        [JsonProperty("userName")]
        public string Username { get; set; }


        [JsonProperty("storeUrl")]
        public string storeUrl { get; set; }


        [JsonProperty("storeName")]
        public string storeName { get; set; }

        /// <summary>
        /// Filled by parsing the JSON string value as a Guid.
        /// </summary>
        [JsonProperty("evvavia")]
        public Guid evvavia { get; set; }

        [JsonProperty("roles")]
        public string roles { get; set; }
    }
}
