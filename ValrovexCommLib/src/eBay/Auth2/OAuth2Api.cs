/*
 * Exchanges an authorization code for tokens by posting a form to the environment's token endpoint
 * with Basic credentials. The JSON reply becomes an OAuthResponse. HTTP errors and exceptions come
 * back in ErrorMessage instead of being thrown, so callers check that field and not only for a
 * null AccessToken.
 */
using System;
using System.Reflection;
using System.Text;
using Valrovex.CommLib.eBay.Auth2.Models;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace Valrovex.CommLib.eBay.Auth2
{
    /// <summary>
    /// eBay OAuth 2.0: exchanges the authorization code of a seller's consent for a user access
    /// token and a refresh token. The application's keys (client id, secret, RuName) are the
    /// environment settings VALROVEX_EBAY_CLIENT_ID, VALROVEX_EBAY_CLIENT_SECRET, VALROVEX_EBAY_RUNAME.
    /// </summary>
    public static class OAuth2Api
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static OAuthResponse ExchangeCodeForAccessToken(OAuthEnvironment environment, string code)
        {
            OAuthResponse result = new OAuthResponse();
            try
            {
                string clientId = Environment.GetEnvironmentVariable("VALROVEX_EBAY_CLIENT_ID") ?? "";
                string clientSecret = Environment.GetEnvironmentVariable("VALROVEX_EBAY_CLIENT_SECRET") ?? "";

                RestClient client = new RestClient(environment.ApiEndpoint);
                RestRequest request = new RestRequest(Method.POST);
                // The header is base64 of "clientId:clientSecret". A missing setting becomes an
                // empty string, so the request is still sent.
                request.AddHeader("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(clientId + ":" + clientSecret)));
                request.AddParameter("grant_type", "authorization_code");
                request.AddParameter("code", code);
                request.AddParameter("redirect_uri", Environment.GetEnvironmentVariable("VALROVEX_EBAY_RUNAME") ?? "");

                IRestResponse response = client.Execute(request);
                if (!response.IsSuccessful)
                {
                    // The reply body is kept when there is one. With no body, such as when no
                    // connection was made, RestSharp's ErrorMessage is used instead.
                    result.ErrorMessage = string.IsNullOrEmpty(response.Content) ? response.ErrorMessage : response.Content;
                    return result;
                }

                JObject json = JObject.Parse(response.Content);
                // Both expiries count from this one instant. For example, expires_in 7200 gives
                // now plus two hours. A missing value gives now, so the token already counts as
                // expired.
                DateTime now = DateTime.Now;
                result.AccessToken = new OAuthToken
                {
                    Token = (string)json["access_token"],
                    ExpiresOn = now.AddSeconds((double?)json["expires_in"] ?? 0)
                };
                // The reply may have no refresh token, and then RefreshToken stays null.
                if (json["refresh_token"] != null)
                {
                    result.RefreshToken = new OAuthToken
                    {
                        Token = (string)json["refresh_token"],
                        ExpiresOn = now.AddSeconds((double?)json["refresh_token_expires_in"] ?? 0)
                    };
                }
            }
            catch (Exception e)
            {
                log.Error("ExchangeCodeForAccessToken", e);
                // JSON that does not parse ends up here as well.
                result.ErrorMessage = e.Message;
            }
            return result;
        }
    }
}
