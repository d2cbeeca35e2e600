// Stand-in route group for the program's own web server (the one WebConnection talks to): keeps the
// accounts it is set up with (sign-in, machine binding, credits, purchased products, store settings, eBay code),
// the documentation groups, web cards, offers, orders and ratings it holds or is sent, and answers
// WebConnection's calls from them. Purchased products answer none unless AddProduct adds one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LocalServer
{
    public class WebServerResources : IRouteGroup
    {
        private const int PageSize = 50;
        private static readonly JsonSerializerSettings NoDates = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public class Account
        {
            public Guid Id = Guid.NewGuid();
            public string Username, Password;
            public Guid Evvavia;
            public int Credits;
            /// <summary>The eBay authorization code the program exchanges for its eBay token (FetchToken_New).</summary>
            public string EBayToken;
            public List<JObject> Products = new List<JObject>();
            public JObject Store = new JObject();
            public JObject ShippingAddress;
        }

        private readonly string _prefix;
        private readonly object _lock = new object();
        private readonly List<Account> _accounts = new List<Account>();
        private readonly Dictionary<string, Account> _tokens = new Dictionary<string, Account>();
        private readonly List<JObject> _groups = new List<JObject>();
        private readonly Dictionary<Guid, JObject> _cards = new Dictionary<Guid, JObject>();
        private readonly Dictionary<Guid, List<decimal>> _bids = new Dictionary<Guid, List<decimal>>();
        private readonly Dictionary<Guid, DateTime> _auctionEnds = new Dictionary<Guid, DateTime>();
        private readonly List<JObject> _offers = new List<JObject>();
        private readonly List<JObject> _orders = new List<JObject>();
        private readonly List<JObject> _ratings = new List<JObject>();
        public readonly List<JObject> Activities = new List<JObject>();

        public WebServerResources(string prefix) { _prefix = prefix; }

        #region Set-up (the stand-in's own calls, for runs and tests)
        public Account AddAccount(string username, string password, int credits = 0)
        {
            var a = new Account { Username = username, Password = password, Credits = credits };
            lock (_lock) _accounts.Add(a);
            return a;
        }

        public Account GetAccount(string username)
        {
            lock (_lock) return _accounts.FirstOrDefault(a => a.Username == username);
        }

        public void AddProduct(string username, JObject product)
        {
            lock (_lock) GetAccount(username).Products.Add(product);
        }

        /// <summary>A documentation group of this seller, waiting for a documenter (status INIT).</summary>
        public Guid AddDocGroup(string sellerUsername, string description, Guid[] cardIds)
        {
            var seller = GetAccount(sellerUsername);
            var g = new JObject
            {
                ["Id"] = Guid.NewGuid(), ["CreatedOn"] = DateTimeOffset.UtcNow, ["Description"] = description,
                ["ForwardInfo"] = "", ["Type"] = "DOC", ["Status"] = "INIT", ["TotalCards"] = cardIds.Length,
                ["TotalProducts"] = 0, ["SellerAccountId"] = seller.Id, ["CardIds"] = new JArray(cardIds),
                ["SellerUsername"] = seller.Username
            };
            lock (_lock) _groups.Add(g);
            return (Guid)g["Id"];
        }

        public string GroupStatus(Guid groupId)
        {
            lock (_lock) return (string)FindGroup(groupId)?["Status"];
        }

        /// <summary>An open offer on a seller's card; offerId Guid.Empty for an offer without id.</summary>
        public void AddOffer(string sellerUsername, Guid offerId, Guid cardId, Guid buyerAccountId, decimal amount)
        {
            var o = new JObject
            {
                ["offerId"] = offerId, ["cardId"] = cardId, ["buyerAccountId"] = buyerAccountId, ["amount"] = amount,
                ["sellerAccountId"] = GetAccount(sellerUsername).Id, ["status"] = "OPEN"
            };
            lock (_lock) _offers.Add(o);
        }

        public string OfferStatus(Guid cardId, Guid buyerAccountId)
        {
            lock (_lock) return (string)_offers.LastOrDefault(o => (Guid)o["cardId"] == cardId && (Guid)o["buyerAccountId"] == buyerAccountId)?["status"];
        }

        /// <summary>An order of a seller, as a WebOrder JSON object.</summary>
        public void AddOrder(string sellerUsername, JObject order)
        {
            order["sellerAccountId"] = GetAccount(sellerUsername).Id;
            lock (_lock) _orders.Add(order);
        }

        public JObject GetOrder(Guid orderId)
        {
            lock (_lock) return FindOrder(orderId);
        }

        public void AddBid(Guid cardId, decimal amount, DateTime auctionEnd)
        {
            lock (_lock)
            {
                if (!_bids.ContainsKey(cardId)) _bids[cardId] = new List<decimal>();
                _bids[cardId].Add(amount);
                _auctionEnds[cardId] = auctionEnd;
            }
        }
        #endregion

        public bool Handle(HttpListenerContext ctx, string path, string body)
        {
            if (!path.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase)) return false;
            string[] p = path.Substring(_prefix.Length).Trim('/').Split('/');
            string method = ctx.Request.HttpMethod;
            var q = ctx.Request.QueryString;
            lock (_lock)
            {
                if (method == "POST" && p[0] == "token")
                {
                    var form = HttpUtility.ParseQueryString(body);
                    var acc = _accounts.FirstOrDefault(a => a.Username == form["username"] && a.Password == form["password"]);
                    if (acc == null) { Reply(ctx, 401, "\"invalid_grant\""); return true; }
                    string token = Guid.NewGuid().ToString("N");
                    _tokens[token] = acc;
                    Reply(ctx, 200, new JObject { ["access_token"] = token, ["evvavia"] = acc.Evvavia });
                    return true;
                }
                string auth = ctx.Request.Headers["Authorization"] ?? "";
                if (!auth.StartsWith("Bearer ") || !_tokens.TryGetValue(auth.Substring(7), out Account me))
                {
                    Reply(ctx, 401, "\"unauthorized\"");
                    return true;
                }
                Route(ctx, method, p, q, body, me);
            }
            return true;
        }

        private void Route(HttpListenerContext ctx, string method, string[] p, System.Collections.Specialized.NameValueCollection q, string body, Account me)
        {
            string route = method + " " + string.Join("/", p.Select(s => Guid.TryParse(s, out _) ? "{id}" : s));
            Guid id = p.Select(s => Guid.TryParse(s, out Guid g) ? g : Guid.Empty).FirstOrDefault(g => g != Guid.Empty);
            Guid id2 = p.Select(s => Guid.TryParse(s, out Guid g) ? g : Guid.Empty).Where(g => g != Guid.Empty).Skip(1).FirstOrDefault();
            switch (route)
            {
                // ---- account
                case "GET account": Reply(ctx, 200, AccountJson(me, true)); break;
                case "PUT account/evvavia": me.Evvavia = JsonConvert.DeserializeObject<Guid>(body); Reply(ctx, 200, ""); break;
                case "GET accounts/{id}":
                    {
                        var a = _accounts.FirstOrDefault(x => x.Id == id);
                        if (a == null) Reply(ctx, 404, "\"AccountNotFound\"");
                        else Reply(ctx, 200, AccountJson(a, false));
                        break;
                    }
                case "GET accounts":
                    {
                        var a = _accounts.FirstOrDefault(x => x.Username == q["username"]);
                        if (a == null) Reply(ctx, 404, "\"AccountNotFound\"");
                        else Reply(ctx, 200, AccountJson(a, a == me));
                        break;
                    }
                case "GET account/products": Reply(ctx, 200, new JArray(me.Products)); break;
                case "GET account/credits": Reply(ctx, 200, me.Credits.ToString(), "text/plain"); break;
                case "POST account/credits/deduct":
                    {
                        int n = JsonConvert.DeserializeObject<int>(body);
                        if (n < 0 || n > me.Credits) { Reply(ctx, 400, "\"NotEnoughCredits\""); break; }
                        me.Credits -= n;
                        Reply(ctx, 200, me.Credits.ToString(), "text/plain");
                        break;
                    }
                // ---- store
                case "POST store/url":
                    {
                        string name = JsonConvert.DeserializeObject<string>(body);
                        string slug = Slug(name);
                        if (slug.Length == 0) { Reply(ctx, 400, "\"InvalidName\""); break; }
                        if (StoreTaken(me, name, slug)) { Reply(ctx, 409, "\"StoreNameTaken\""); break; }
                        me.Store["url"] = slug;
                        Reply(ctx, 200, JsonConvert.SerializeObject(slug));
                        break;
                    }
                case "PUT store":
                    {
                        var form = HttpUtility.ParseQueryString(body);
                        if (string.IsNullOrEmpty(form["name"])) { Reply(ctx, 400, "\"InvalidName\""); break; }
                        if (StoreTaken(me, form["name"], Slug(form["name"]))) { Reply(ctx, 409, "\"StoreNameTaken\""); break; }
                        me.Store["name"] = form["name"];
                        me.Store["description"] = form["description"];
                        Reply(ctx, 200, "");
                        break;
                    }
                case "PUT store/banner":
                    if (body.IndexOf("name=banner", StringComparison.Ordinal) < 0) { Reply(ctx, 400, "\"NoBanner\""); break; }
                    me.Store["banner"] = body.Length;
                    Reply(ctx, 200, "");
                    break;
                case "PUT store/shipping":
                case "PUT store/payment":
                case "PUT store/autoanswers":
                    me.Store[p[1]] = JObject.Parse(body);
                    Reply(ctx, 200, "");
                    break;
                // ---- documentation groups
                case "GET docgroups/todocument":
                    Page(ctx, _groups.Where(g => (string)g["Status"] == "INIT"), q["continuationToken"]);
                    break;
                case "GET docgroups/locked":
                    Reply(ctx, 200, new JObject { ["results"] = new JArray(_groups.Where(g => (string)g["Status"] == "LOCK" && (Guid?)g["DocumenterAccountId"] == me.Id).Select(ListItem)) });
                    break;
                case "GET docgroups":
                    {
                        var from = DateTimeOffset.Parse(q["from"]);
                        var to = DateTimeOffset.Parse(q["to"]);
                        string status = q["status"];
                        Page(ctx, _groups.Where(g => (DateTimeOffset)g["CreatedOn"] >= from && (DateTimeOffset)g["CreatedOn"] <= to
                            && (string.IsNullOrEmpty(status) || (string)g["Status"] == status)), q["continuationToken"]);
                        break;
                    }
                case "GET docgroups/{id}":
                    {
                        var g = FindGroup(id);
                        if (g == null) Reply(ctx, 404, "\"GroupNotFound\"");
                        else Reply(ctx, 200, g);
                        break;
                    }
                case "POST docgroups/{id}/lock":
                    {
                        var g = FindGroup(id);
                        string st = (string)g?["Status"];
                        if (g == null) Reply(ctx, 404, "\"GroupNotFound\"");
                        else if (st == "DONE" || st == "APPR") Reply(ctx, 409, "\"GroupAlreadyDocumented\"");
                        else if (st == "LOCK" && (Guid?)g["DocumenterAccountId"] != me.Id) Reply(ctx, 409, "\"GroupLockedByAnother\"");
                        else
                        {
                            g["Status"] = "LOCK";
                            g["DocumenterAccountId"] = me.Id;
                            g["DocumenterUsername"] = me.Username;
                            g["LockedOn"] = DateTimeOffset.UtcNow;
                            Reply(ctx, 200, "");
                        }
                        break;
                    }
                case "PUT docgroups/{id}/status":
                    {
                        var g = FindGroup(id);
                        string status = JsonConvert.DeserializeObject<string>(body);
                        if (g == null) Reply(ctx, 404, "\"GroupNotFound\"");
                        else if ((string)g["Status"] == status) Reply(ctx, 409, "\"SameStatus\"");
                        else if (status == "APPR" && (string)g["Status"] != "DONE") Reply(ctx, 400, "\"GroupNotDocumented\"");
                        else
                        {
                            g["Status"] = status;
                            if (status == "DONE") g["DoneOn"] = DateTimeOffset.UtcNow;
                            if (status == "INIT") { g.Remove("DocumenterAccountId"); g.Remove("DocumenterUsername"); g.Remove("LockedOn"); }
                            Reply(ctx, 200, "");
                        }
                        break;
                    }
                // ---- cards
                case "GET cards/{id}":
                    if (_cards.TryGetValue(id, out JObject card)) Reply(ctx, 200, card);
                    else Reply(ctx, 404, "\"CardNotFound\"");
                    break;
                case "POST cards/list":
                    Reply(ctx, 200, new JArray(JsonConvert.DeserializeObject<Guid[]>(body).Where(_cards.ContainsKey).Select(g => _cards[g])));
                    break;
                case "POST cards/batch":
                    {
                        var failed = new JArray();
                        foreach (JObject c in JArray.Parse(body))
                        {
                            if (Guid.TryParse((string)c["Id"], out Guid cid) && cid != Guid.Empty) _cards[cid] = c;
                            else failed.Add(c["Id"]);
                        }
                        Reply(ctx, 200, failed);
                        break;
                    }
                case "GET cards/search":
                    {
                        string s = q["q"] ?? "";
                        var found = _cards.Values.Where(c => c.Properties().Any(pr => pr.Value.Type == JTokenType.String && ((string)pr.Value).IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0));
                        Reply(ctx, 200, new JObject { ["results"] = new JArray(found.Select(c => new JObject { ["id"] = c["Id"] })) });
                        break;
                    }
                case "GET cards/{id}/bids":
                    if (!_cards.ContainsKey(id) && !_bids.ContainsKey(id)) { Reply(ctx, 404, "\"CardNotFound\""); break; }
                    _bids.TryGetValue(id, out List<decimal> bids);
                    Reply(ctx, 200, new JObject
                    {
                        ["BidCount"] = bids?.Count ?? 0, ["CurrentBidAmount"] = bids?.Max() ?? 0m,
                        ["EndTime"] = _auctionEnds.TryGetValue(id, out DateTime end) ? end : DateTime.MaxValue
                    });
                    break;
                // ---- offers
                case "GET offers":
                    Reply(ctx, 200, new JObject { ["offers"] = new JArray(_offers.Where(o => (Guid)o["sellerAccountId"] == me.Id && (string)o["status"] == "OPEN").Select(OfferJson)) });
                    break;
                case "POST offers/respond":
                    {
                        var wo = JObject.Parse(body);
                        var o = _offers.FirstOrDefault(x => (Guid)x["sellerAccountId"] == me.Id && (string)x["status"] == "OPEN" && (Guid)x["offerId"] == Guid.Empty
                            && (Guid)x["cardId"] == (Guid)wo["cardId"] && (Guid)x["buyerAccountId"] == (Guid)wo["buyerAccountId"] && (decimal)x["amount"] == (decimal)wo["amount"]);
                        Answer(ctx, o, q["accepted"] == "true");
                        break;
                    }
                case "PUT cards/{id}/offers/{id}":
                    Answer(ctx, _offers.FirstOrDefault(x => (Guid)x["sellerAccountId"] == me.Id && (string)x["status"] == "OPEN" && (Guid)x["cardId"] == id && (Guid)x["offerId"] == id2),
                        JsonConvert.DeserializeObject<bool>(body));
                    break;
                // ---- orders, ratings, activity
                case "PUT orders/{id}/cancel":
                case "PUT orders/{id}/ship":
                case "PUT orders/{id}/paid":
                    {
                        var o = FindOrder(id);
                        if (o == null || (Guid)o["sellerAccountId"] != me.Id) { Reply(ctx, 404, "\"OrderNotFound\""); break; }
                        if (p[2] == "cancel") o["isCancelled"] = true;
                        if (p[2] == "paid") o["isPaid"] = true;
                        if (p[2] == "ship") { o["isShipped"] = true; o["shippingDate"] = JsonConvert.DeserializeObject<string>(body, NoDates); }
                        Reply(ctx, 200, "");
                        break;
                    }
                case "POST orders/{id}/rating":
                    {
                        var o = FindOrder(id);
                        if (o == null || (Guid)o["sellerAccountId"] != me.Id) { Reply(ctx, 404, "\"OrderNotFound\""); break; }
                        var form = HttpUtility.ParseQueryString(body);
                        _ratings.RemoveAll(r => (Guid)r["orderId"] == id);
                        _ratings.Add(new JObject { ["orderId"] = id, ["userId"] = o["buyerAccountId"], ["fast"] = int.Parse(form["fast"]), ["ease"] = int.Parse(form["ease"]) });
                        Reply(ctx, 200, "");
                        break;
                    }
                case "GET ratings/{id}":
                    {
                        var rs = _ratings.Where(r => (Guid)r["userId"] == id).ToList();
                        Reply(ctx, 200, new JObject
                        {
                            ["count"] = rs.Count,
                            ["fast"] = rs.Count == 0 ? 0 : rs.Average(r => (int)r["fast"]),
                            ["ease"] = rs.Count == 0 ? 0 : rs.Average(r => (int)r["ease"])
                        });
                        break;
                    }
                case "POST activity":
                    Activities.Add(JObject.Parse(body));
                    Reply(ctx, 200, "");
                    break;
                default:
                    Reply(ctx, 404, "\"NotFound\"");
                    break;
            }
        }

        private void Answer(HttpListenerContext ctx, JObject offer, bool accepted)
        {
            if (offer == null) { Reply(ctx, 422, "\"OfferNotOpen\""); return; }
            offer["status"] = accepted ? "ACCEPTED" : "DECLINED";
            Reply(ctx, 200, "");
        }

        private JObject AccountJson(Account a, bool own)
        {
            var j = new JObject { ["id"] = a.Id, ["accountName"] = a.Username };
            if (own)
            {
                j["shippingAddress"] = a.ShippingAddress;
                j["store"] = a.Store;
                j["eBayToken"] = a.EBayToken;
            }
            return j;
        }

        private bool StoreTaken(Account me, string name, string slug)
        {
            return _accounts.Any(a => a != me && (string.Equals((string)a.Store["name"], name, StringComparison.OrdinalIgnoreCase) || (string)a.Store["url"] == slug));
        }

        private static string Slug(string name)
        {
            return Regex.Replace((name ?? "").Trim().ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
        }

        private JObject FindGroup(Guid id) => _groups.FirstOrDefault(g => (Guid)g["Id"] == id);

        private JObject FindOrder(Guid id) => _orders.FirstOrDefault(o => (Guid)o["orderId"] == id);

        private static JObject OfferJson(JObject o) => new JObject { ["offerId"] = o["offerId"], ["cardId"] = o["cardId"], ["buyerAccountId"] = o["buyerAccountId"], ["amount"] = o["amount"] };

        /// <summary>A group as its list item; a field the group does not have yet (lockedOn...) is left out.</summary>
        private static JObject ListItem(JObject g) => new JObject(new JObject
        {
            ["groupId"] = g["Id"], ["createdOn"] = g["CreatedOn"], ["lockedOn"] = g["LockedOn"], ["doneOn"] = g["DoneOn"],
            ["totalCards"] = g["TotalCards"], ["totalProducts"] = g["TotalProducts"], ["description"] = g["Description"],
            ["type"] = g["Type"], ["status"] = g["Status"], ["forwardInfo"] = g["ForwardInfo"],
            ["sellerAccountId"] = g["SellerAccountId"], ["sellerUsername"] = g["SellerUsername"],
            ["documenterAccountId"] = g["DocumenterAccountId"], ["documenterUsername"] = g["DocumenterUsername"]
        }.Properties().Where(pr => pr.Value.Type != JTokenType.Null));

        /// <summary>{results, continuationToken}: PageSize groups from the token's position; no token on the last page.</summary>
        private void Page(HttpListenerContext ctx, IEnumerable<JObject> groups, string token)
        {
            int from = string.IsNullOrEmpty(token) ? 0 : int.Parse(token);
            var all = groups.ToList();
            var page = all.Skip(from).Take(PageSize).Select(ListItem);
            string next = from + PageSize < all.Count ? (from + PageSize).ToString() : null;
            Reply(ctx, 200, new JObject { ["results"] = new JArray(page), ["continuationToken"] = next });
        }

        private static void Reply(HttpListenerContext ctx, int status, JToken json) => Server.Reply(ctx, status, json.ToString(Formatting.None));

        private static void Reply(HttpListenerContext ctx, int status, string text, string contentType = "application/json") => Server.Reply(ctx, status, text, contentType);
    }
}
