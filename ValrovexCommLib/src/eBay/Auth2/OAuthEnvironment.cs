using System;

namespace Valrovex.CommLib.eBay.Auth2
{
    /// <summary>
    /// An eBay OAuth environment and the address of its token endpoint.
    /// </summary>
    public class OAuthEnvironment
    {
        /// <summary>Environment variable that sets the token endpoint of live eBay.</summary>
        public const string SettingTokenUrl = "VALROVEX_EBAY_OAUTH_URL";

        /// <summary>Live eBay; its token endpoint is eBay's own unless the setting names another.</summary>
        public static readonly OAuthEnvironment PRODUCTION = new OAuthEnvironment(
            Environment.GetEnvironmentVariable(SettingTokenUrl) ?? "https://api.ebay.com/identity/v1/oauth2/token");

        public OAuthEnvironment(string apiEndpoint)
        {
            ApiEndpoint = apiEndpoint;
        }

        /// <summary>Token endpoint the authorization codes are exchanged at.</summary>
        public string ApiEndpoint { get; set; }
    }
}
