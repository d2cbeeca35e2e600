using System.Configuration;

namespace Valrovex.CommLib.eBay.Auth2
{
    /// <summary>
    /// An eBay OAuth environment and the address of its token endpoint.
    /// </summary>
    public class OAuthEnvironment
    {
        /// <summary>
        /// Live eBay. Its token endpoint is the setting "EbayOAuthTokenUrl" of the program's
        /// config, by default eBay's own.
        /// </summary>
        public static readonly OAuthEnvironment PRODUCTION = new OAuthEnvironment(
            ConfigurationManager.AppSettings["EbayOAuthTokenUrl"] ?? "https://api.ebay.com/identity/v1/oauth2/token");

        public OAuthEnvironment(string apiEndpoint)
        {
            ApiEndpoint = apiEndpoint;
        }

        /// <summary>Token endpoint the authorization codes are exchanged at.</summary>
        public string ApiEndpoint { get; set; }
    }
}
