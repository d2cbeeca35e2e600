using System;

namespace Valrovex.CommLib.eBay.Auth2.Models
{
    /// <summary>
    /// Answer of the token endpoint: the two tokens, or the error text when there are none.
    /// </summary>
    public class OAuthResponse
    {
        public OAuthToken AccessToken { get; set; }
        public OAuthToken RefreshToken { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class OAuthToken
    {
        public string Token { get; set; }
        public DateTime ExpiresOn { get; set; }
    }
}
