/*
 * Wraps each call to the program's web server in one static method that builds the path, query or
 * JSON body and sends it on a caller-supplied HttpClient. Authenticate must run first: it posts
 * the credentials to the token endpoint, stores the answer in _TK and returns a client whose base
 * address and bearer header every other method relies on. Most methods return the response task
 * unread, leaving status checks and body parsing to the caller. Query values go through Esc and
 * bodies through Json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using log4net;
using Newtonsoft.Json;
using Valrovex.PelritixLib;

namespace Valrovex.CommLib
{
    /// <summary>
    /// The program's client of its own web server: one HTTP call per member, on the HttpClient that
    /// Authenticate hands out (server address and bearer token set). Answers are handed back as they
    /// come; WebRealTime reads them.
    /// </summary>
    public static class WebConnection
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Environment variables that set the servers' addresses (one place each): the web server,
        /// and the files server of the version and message files and the help pages.
        /// </summary>
        public const string SettingWebServerUrl = "VALROVEX_WEB_URL";
        public const string SettingFilesServerUrl = "VALROVEX_FILES_URL";

        /// <summary>
        /// Read once, when the class is first used; a built-in address is used when the variable is
        /// unset. It must end with "/", since relative paths such as "token" replace the last
        /// segment of a base address that lacks one.
        /// </summary>
        public static string BaseAddress = Environment.GetEnvironmentVariable(SettingWebServerUrl) ?? "https://api.cardvendor.example/";
        /// <summary>
        /// Read the same way as BaseAddress, from its own variable, with its own built-in fallback.
        /// </summary>
        public static string FilesAddress = Environment.GetEnvironmentVariable(SettingFilesServerUrl) ?? "https://files.cardvendor.example/";

        /// <summary>The token of the last sign-in; evvavia is the machine id the account is bound to (Guid.Empty when none).</summary>
        public static AuthToken _TK;

        /// <summary>
        /// The field names match the keys of the token answer, so Json.NET fills them by name.
        /// </summary>
        public class AuthToken
        {
            public string access_token;
            public Guid evvavia;
        }

        /// <summary>
        /// The JObject, JArray or JValue comes back as dynamic, so members are resolved only at run
        /// time and a missing key gives null or a runtime error.
        /// </summary>
        public static dynamic JSonDeserializeObject(string json)
        {
            return JsonConvert.DeserializeObject(json);
        }

        /// <summary>
        /// Serializes any value as a UTF-8 JSON body: a Guid becomes a quoted string, an int or
        /// bool a bare literal.
        /// </summary>
        private static StringContent Json(object o)
        {
            return new StringContent(JsonConvert.SerializeObject(o), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Null becomes "", because Uri.EscapeDataString throws on null; an unset continuation
        /// token is then sent as an empty parameter.
        /// </summary>
        private static string Esc(string s)
        {
            return Uri.EscapeDataString(s ?? "");
        }

        /// <summary>
        /// Signs in; null when the server refuses. The client returned carries the token.
        /// </summary>
        public static async Task<HttpClient> Authenticate(string username, string password, string version)
        {
            // A new client per sign-in; the caller owns it and must dispose it.
            HttpClient client = new HttpClient() { BaseAddress = new Uri(BaseAddress) };
            FormUrlEncodedContent form = new FormUrlEncodedContent(new Dictionary<string, string>()
            {
                {"username", username },
                {"password", password },
                {"version", version }
            });
            // Credentials go form-encoded, not as JSON, with the client version alongside.
            HttpResponseMessage hrm = await client.PostAsync("token", form);
            if (!hrm.IsSuccessStatusCode)
            {
                log.Error("Authenticate " + username + ": " + hrm.StatusCode.ToString());
                // On refusal _TK keeps the token of any earlier sign-in.
                client.Dispose();
                return null;
            }
            // Replaced on each successful sign-in, so it always holds the most recent token for
            // all callers.
            _TK = JsonConvert.DeserializeObject<AuthToken>(await hrm.Content.ReadAsStringAsync());
            // Every later call on this client carries this header; other clients do not.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _TK.access_token);
            return client;
        }

        #region Account
        public static Task<HttpResponseMessage> GetThisAccount(HttpClient client)
        {
            return client.GetAsync("account");
        }

        public static Task<HttpResponseMessage> SetEvvaviaID(HttpClient client, Guid machineId)
        {
            return client.PutAsync("account/evvavia", Json(machineId));
        }

        public static Task<HttpResponseMessage> GetAccountDetails(HttpClient client, Guid accountId)
        {
            return client.GetAsync("accounts/" + accountId.ToString());
        }

        public static Task<HttpResponseMessage> GetAccountDetailsByUsername(HttpClient client, string username)
        {
            return client.GetAsync("accounts?username=" + Esc(username));
        }

        public static Task<HttpResponseMessage> GetPurchasedProducts(HttpClient client)
        {
            return client.GetAsync("account/products");
        }

        /// <summary>The answer's body is the number of credits.</summary>
        public static Task<HttpResponseMessage> GetAvailableCredits(HttpClient client)
        {
            return client.GetAsync("account/credits");
        }

        public static Task<HttpResponseMessage> DeductCredits(HttpClient client, int nbCredits)
        {
            // The count goes as a bare JSON number, e.g. 5 becomes the body 5.
            return client.PostAsync("account/credits/deduct", Json(nbCredits));
        }
        #endregion

        #region Store
        /// <summary>The answer's body is the store's url as a quoted string; 409 when the name is taken.</summary>
        public static Task<HttpResponseMessage> GenerateStoreUrl(HttpClient client, string storeName)
        {
            return client.PostAsync("store/url", Json(storeName));
        }

        public static Task<HttpResponseMessage> SetStoreNameDesc(HttpClient client, HttpContent nameDesc)
        {
            return client.PutAsync("store", nameDesc);
        }

        public static Task<HttpResponseMessage> SetStoreBanner(HttpClient client, MultipartFormDataContent banner)
        {
            return client.PutAsync("store/banner", banner);
        }

        public static Task<HttpResponseMessage> SetShippingSettings(HttpClient client, ShippingRules shippingRules)
        {
            return client.PutAsync("store/shipping", Json(shippingRules));
        }

        public static Task<HttpResponseMessage> SetStorePaymentSettings(HttpClient client, PaymentSettings ps)
        {
            return client.PutAsync("store/payment", Json(ps));
        }

        public static Task<HttpResponseMessage> SetStoreAutoAnswers(HttpClient client, OfferRules ors)
        {
            return client.PutAsync("store/autoanswers", Json(ors));
        }
        #endregion

        #region Documentation groups
        // Lists answer {results, continuationToken}; the token is empty on the last page.
        public static Task<HttpResponseMessage> GetGroups2Document(HttpClient client, string continuationToken)
        {
            // Pass null or "" for the first page, then the token of each answer until it comes
            // back empty.
            return client.GetAsync("docgroups/todocument?continuationToken=" + Esc(continuationToken));
        }

        public static Task<HttpResponseMessage> GetMyLockedGroups(HttpClient client)
        {
            return client.GetAsync("docgroups/locked");
        }

        public static Task<HttpResponseMessage> GetAllGroups2Document(HttpClient client, DateTimeOffset from, DateTimeOffset to, string continuationToken)
        {
            // The "O" format keeps the offset, and escaping keeps a "+" in it from reaching the
            // server as a space.
            return client.GetAsync("docgroups?from=" + Esc(from.ToString("O")) + "&to=" + Esc(to.ToString("O")) + "&continuationToken=" + Esc(continuationToken));
        }

        public static Task<HttpResponseMessage> GetAllGroups2DocumentStatus(HttpClient client, DateTimeOffset from, DateTimeOffset to, string status, string continuationToken)
        {
            return client.GetAsync("docgroups?from=" + Esc(from.ToString("O")) + "&to=" + Esc(to.ToString("O")) + "&status=" + Esc(status) + "&continuationToken=" + Esc(continuationToken));
        }

        public static Task<HttpResponseMessage> LockGroup(HttpClient client, Guid groupId)
        {
            // An empty body is sent because PostAsync requires content.
            return client.PostAsync("docgroups/" + groupId.ToString() + "/lock", new StringContent(""));
        }

        public static Task<HttpResponseMessage> GetGroupDetails(HttpClient client, Guid groupId)
        {
            return client.GetAsync("docgroups/" + groupId.ToString());
        }

        /// <summary>409 when the group already has this status, 400 when it was not documented.</summary>
        public static Task<HttpResponseMessage> UpdateDocGroupStatus(HttpClient client, Guid groupId, string status)
        {
            return client.PutAsync("docgroups/" + groupId.ToString() + "/status", Json(status));
        }
        #endregion

        #region Cards
        public static Task<HttpResponseMessage> GetCard(HttpClient client, Guid cardId)
        {
            return client.GetAsync("cards/" + cardId.ToString());
        }

        /// <summary>
        /// The body is parsed whatever the status, so the caller checks IsSuccessStatusCode first.
        /// </summary>
        public static async Task<WebCard> ConvertToWebCard(HttpResponseMessage hrm)
        {
            return JsonConvert.DeserializeObject<WebCard>(await hrm.Content.ReadAsStringAsync());
        }

        /// <summary>The cards the server holds among these ids; null when it answers an error.</summary>
        public static async Task<WebCard[]> GetCards(HttpClient client, Guid[] cardIds)
        {
            // POST rather than GET so the id list travels in the body.
            HttpResponseMessage hrm = await client.PostAsync("cards/list", Json(cardIds));
            if (!hrm.IsSuccessStatusCode)
            {
                log.Error("GetCards " + hrm.StatusCode.ToString() + " " + await hrm.Content.ReadAsStringAsync());
                // The error body is logged before null is returned, so callers see only null.
                return null;
            }
            return JsonConvert.DeserializeObject<WebCard[]>(await hrm.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Saves the cards; the ids of those not saved are added to ErrGuid. Returns "" when all were
        /// saved, else what went wrong.
        /// </summary>
        public static string SaveCardsBatch(HttpClient client, List<WebCard> cards, ref List<Guid> ErrGuid)
        {
            try
            {
                // Blocks the calling thread until the answer and its body are read; the post
                // itself starts on the thread pool.
                HttpResponseMessage hrm = Task.Run(() => client.PostAsync("cards/batch", Json(cards))).Result;
                string body = hrm.Content.ReadAsStringAsync().Result;
                if (!hrm.IsSuccessStatusCode)
                {
                    // On an error status, every card in the batch is counted as not saved.
                    ErrGuid.AddRange(cards.Select(c => c.Id));
                    return hrm.StatusCode.ToString() + " " + body;
                }
                // On success the body lists the ids not saved: with 3 of 100 failing, the result
                // is "3 / 100 cards not saved".
                Guid[] failed = JsonConvert.DeserializeObject<Guid[]>(body);
                ErrGuid.AddRange(failed);
                return failed.Length == 0 ? "" : failed.Length.ToString() + " / " + cards.Count.ToString() + " cards not saved";
            }
            catch (Exception e)
            {
                log.Error("SaveCardsBatch", e);
                // An exception also marks the whole batch as not saved, and the inner exception's
                // message is added on a second line.
                ErrGuid.AddRange(cards.Select(c => c.Id));
                return e.Message + (e.InnerException != null ? "\n" + e.InnerException.Message : "");
            }
        }

        /// <summary>Answers {results: [{id}]}.</summary>
        public static Task<HttpResponseMessage> GetCardsFromQuery(HttpClient client, string search)
        {
            return client.GetAsync("cards/search?q=" + Esc(search));
        }

        public static async Task<GetBidsResponse> GetCardBids(HttpClient client, string cardId)
        {
            // This id is a string and is escaped, unlike the Guid ids of the other card paths.
            HttpResponseMessage hrm = await client.GetAsync("cards/" + Esc(cardId) + "/bids");
            // Throws HttpRequestException on an error status, where GetCards returns null instead.
            hrm.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<GetBidsResponse>(await hrm.Content.ReadAsStringAsync());
        }
        #endregion

        #region Offers
        /// <summary>Answers {offers: [...]}, the open offers on the seller's cards.</summary>
        public static Task<HttpResponseMessage> GetOffers(HttpClient client)
        {
            return client.GetAsync("offers");
        }

        /// <summary>Answers an offer that has no id yet; 422 when the server holds no such open offer.</summary>
        public static Task<HttpResponseMessage> NewResponseOffer(HttpClient client, WebOffer wo, bool isAccepted)
        {
            // The decision goes in the query string and the offer itself in the JSON body.
            return client.PostAsync("offers/respond?accepted=" + (isAccepted ? "true" : "false"), Json(wo));
        }

        /// <summary>422 when the offer is not open any more.</summary>
        public static Task<HttpResponseMessage> ResponseOffer(HttpClient client, Guid cardId, Guid offerId, bool isAccepted)
        {
            // The decision is the whole body, as JSON true or false.
            return client.PutAsync("cards/" + cardId.ToString() + "/offers/" + offerId.ToString(), Json(isAccepted));
        }
        #endregion

        #region Orders, ratings, activity
        public static Task<HttpResponseMessage> UpdateOrderStatusCancel(HttpClient client, WebOrder wo)
        {
            return client.PutAsync("orders/" + wo.orderId.ToString() + "/cancel", new StringContent(""));
        }

        public static Task<HttpResponseMessage> UpdateOrderStatusShip(HttpClient client, WebOrder wo)
        {
            // An order with no shipping date is sent the current UTC time.
            return client.PutAsync("orders/" + wo.orderId.ToString() + "/ship", Json(wo.shippingDate ?? DateTimeOffset.UtcNow));
        }

        public static Task<HttpResponseMessage> UpdateOrderStatusPaid(HttpClient client, WebOrder wo)
        {
            return client.PutAsync("orders/" + wo.orderId.ToString() + "/paid", new StringContent(""));
        }

        public static Task<HttpResponseMessage> GetRating(HttpClient client, Guid userId)
        {
            return client.GetAsync("ratings/" + userId.ToString());
        }

        /// <summary>The seller rates the buyer of an order.</summary>
        public static Task<HttpResponseMessage> PostRating(HttpClient client, Guid orderId, int starsFast, int starsEase)
        {
            // The stars go form-encoded as text, e.g. 4 and 5 become fast=4&ease=5.
            return client.PostAsync("orders/" + orderId.ToString() + "/rating", new FormUrlEncodedContent(new Dictionary<string, string>()
            {
                {"fast", starsFast.ToString() },
                {"ease", starsEase.ToString() }
            }));
        }

        public static Task<HttpResponseMessage> PostActivity(HttpClient client, ActivityModel am)
        {
            return client.PostAsync("activity", Json(am));
        }
        #endregion
    }
}
