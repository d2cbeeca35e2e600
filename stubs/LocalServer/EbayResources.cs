// Stand-in route group for eBay's servers (they can't be had here): the Trading XML API, the Sell Feed
// API's tasks (LMS bulk files), and the OAuth token exchange. It keeps its seller's listings, the
// orders of its buyers and every request it is sent, and answers from them:
//   POST <prefix>ws/api.dll                      Trading API call (X-EBAY-API-CALL-NAME or the root element)
//   POST <prefix>identity/v1/oauth2/token        authorization code -> access and refresh token
//   POST <prefix>sell/feed/v1/task               create a task (202, Location: .../task/{id})
//   POST <prefix>sell/feed/v1/task/{id}/upload_file          the zipped BulkDataExchangeRequests file
//   GET  <prefix>sell/feed/v1/task/{id}                      the task's status
//   GET  <prefix>sell/feed/v1/task/{id}/download_result_file the zipped BulkDataExchangeResponses file
//   POST <prefix>buy?item={itemId}&buyer={userId}           its own call: a buyer buys a listing
// Trading and feed calls need a token that the exchange gave out; the exchange takes only the codes
// the stand-in was set up with (AddAuthCode, --ebay-code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace LocalServer
{
    /// <summary>A route group that reads the request body itself (binary uploads).</summary>
    public interface IRawRouteGroup
    {
        /// <summary>Answers the request when it is for this group, reading its body; false (body unread) when it is not.</summary>
        bool HandleRaw(HttpListenerContext ctx, string path);
    }

    public class EbayResources : IRouteGroup, IRawRouteGroup
    {
        public static readonly XNamespace E = "urn:ebay:apis:eBLBaseComponents";

        public class Listing
        {
            public string ItemID;
            public XElement Item;
            public DateTime Start, End;
            public bool Ended;
            public int QuantitySold;
            public decimal Fees;
            public string Sku => (string)Item.Element(E + "SKU");
            public string Uuid => (string)Item.Element(E + "UUID");
        }

        public class Order
        {
            public string OrderID, TransactionID, BuyerUserID, PaymentMethod;
            public Listing Listing;
            public decimal Price, Shipping;
            public string Currency;
            public DateTime Created, Modified;
            public DateTime? Paid, Shipped;
            public XElement ShippingAddress, Tracking, Feedback;
        }

        public class FeedTask
        {
            public string TaskId, FeedType, Status = "CREATED";
            public DateTime Created;
            public byte[] Request, Result;
            public int Success, Failure;
        }

        private readonly string _prefix;
        private readonly object _lock = new object();
        private readonly HashSet<string> _codes = new HashSet<string>();
        private readonly Dictionary<string, DateTime> _tokens = new Dictionary<string, DateTime>();
        private readonly Dictionary<string, FeedTask> _tasks = new Dictionary<string, FeedTask>();
        private long _nextItemId = 110000000001, _nextNumber = 1;
        public readonly List<Listing> Listings = new List<Listing>();
        public readonly List<Order> Orders = new List<Order>();
        /// <summary>Every Trading API request received, as sent (feed requests included, one per item).</summary>
        public readonly List<XElement> Requests = new List<XElement>();
        /// <summary>The seller's set-up: Store, FlatShippingDiscount, the *Details lists of GeteBayDetails, Recommendations.</summary>
        public XElement SetUp = new XElement("SetUp");
        /// <summary>Insertion fee of each new listing, in the listing's currency.</summary>
        public decimal InsertionFee = 0.30m;

        public EbayResources(string prefix) { _prefix = prefix; }

        #region Set-up (the stand-in's own calls, for runs and tests)
        public void AddAuthCode(string code) { lock (_lock) _codes.Add(code); }

        public void LoadSetUp(string file) { SetUp = Normalize(XElement.Load(file)); }

        /// <summary>A buyer buys one of the listings (at the given time, default now): the order is paid at once; GetOrders then gives it.</summary>
        public string Buy(string itemId, string buyer, string paymentMethod = "PayPal", decimal shipping = 0, DateTime? at = null)
        {
            lock (_lock)
            {
                var l = Listings.FirstOrDefault(x => x.ItemID == itemId);
                if (l == null || l.Ended) throw new InvalidOperationException("no active listing " + itemId);
                var price = l.Item.Element(E + "StartPrice");
                var now = at ?? DateTime.UtcNow;
                var o = new Order
                {
                    OrderID = itemId + "-" + (_nextNumber++), TransactionID = (_nextNumber++).ToString(), BuyerUserID = buyer,
                    PaymentMethod = paymentMethod, Listing = l, Price = Dec(price), Shipping = shipping,
                    Currency = (string)price?.Attribute("currencyID") ?? (string)l.Item.Element(E + "Currency") ?? "USD",
                    Created = now, Modified = now, Paid = now,
                    ShippingAddress = new XElement(E + "ShippingAddress", new XElement(E + "Name", buyer), new XElement(E + "Street1", "1 Main Street"),
                        new XElement(E + "CityName", "Springfield"), new XElement(E + "StateOrProvince", "IL"),
                        new XElement(E + "Country", "US"), new XElement(E + "PostalCode", "62701"))
                };
                l.QuantitySold++;
                int qty = (int?)l.Item.Element(E + "Quantity") ?? 1;
                if (l.QuantitySold >= qty) { l.Ended = true; l.End = now; }
                Orders.Add(o);
                return o.OrderID;
            }
        }
        #endregion

        public bool Handle(HttpListenerContext ctx, string path, string body)
        {
            if (!path.StartsWith(_prefix, StringComparison.OrdinalIgnoreCase)) return false;
            string rel = path.Substring(_prefix.Length).Trim('/');
            string method = ctx.Request.HttpMethod;
            lock (_lock)
            {
                if (method == "POST" && rel == "ws/api.dll") Trading(ctx, body);
                else if (method == "POST" && rel == "identity/v1/oauth2/token") Token(ctx, body);
                else if (method == "POST" && rel == "buy")
                {
                    try { Server.Reply(ctx, 200, new JObject { ["orderId"] = Buy(ctx.Request.QueryString["item"], ctx.Request.QueryString["buyer"]) }.ToString()); }
                    catch (InvalidOperationException e) { Server.Reply(ctx, 404, new JObject { ["error"] = e.Message }.ToString()); }
                }
                else if (rel.StartsWith("sell/feed/v1/task")) Feed(ctx, method, rel.Substring("sell/feed/v1/task".Length).Trim('/'), body);
                else Server.Reply(ctx, 404, "{\"error\":\"not found\"}");
            }
            return true;
        }

        /// <summary>The upload of a task's file comes as multipart bytes, read here before the text body.</summary>
        public bool HandleRaw(HttpListenerContext ctx, string path)
        {
            if (!path.StartsWith(_prefix + "sell/feed/v1/task/", StringComparison.OrdinalIgnoreCase) || !path.EndsWith("/upload_file")) return false;
            byte[] body;
            using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
            string taskId = path.Substring((_prefix + "sell/feed/v1/task/").Length).Split('/')[0];
            lock (_lock)
            {
                if (!Authorized(ctx)) return true;
                if (!_tasks.TryGetValue(taskId, out FeedTask t)) { Server.Reply(ctx, 404, "{\"errors\":[{\"message\":\"task not found\"}]}"); return true; }
                byte[] file = FilePart(body);
                if (file == null) { Server.Reply(ctx, 400, "{\"errors\":[{\"message\":\"no file\"}]}"); return true; }
                t.Request = file;
                t.Status = "IN_PROCESS";
                // The file is processed at once, inside the upload call, so the status goes
                // straight to COMPLETED. On eBay the task is processed later, and a client may see
                // QUEUED or IN_PROCESS for a while first.
                Process(t);
                Server.Reply(ctx, 200, "{}");
            }
            return true;
        }

        #region OAuth
        /// <summary>
        /// eBay's token exchange requires a Basic Authorization header with the app's credentials,
        /// and a redirect_uri for a code grant. This stub reads neither; only the grant and the
        /// code or refresh token decide.
        /// </summary>
        private void Token(HttpListenerContext ctx, string body)
        {
            var form = HttpUtility.ParseQueryString(body);
            string grant = form["grant_type"], code = form["code"];
            // Any token this stub gave out passes as a refresh token here, access tokens included,
            // while eBay takes only a refresh token for that grant.
            if (grant == "authorization_code" && code != null && _codes.Contains(code)
                || grant == "refresh_token" && form["refresh_token"] != null && _tokens.ContainsKey(form["refresh_token"]))
            {
                string access = "v^1.1#" + Guid.NewGuid().ToString("N"), refresh = "v^1.1#r" + Guid.NewGuid().ToString("N");
                _tokens[access] = DateTime.UtcNow.AddHours(2);
                _tokens[refresh] = DateTime.UtcNow.AddMonths(18);
                var j = new JObject { ["access_token"] = access, ["expires_in"] = 7200, ["token_type"] = "User Access Token" };
                if (grant == "authorization_code") { j["refresh_token"] = refresh; j["refresh_token_expires_in"] = 47304000; }
                Server.Reply(ctx, 200, j.ToString());
            }
            else Server.Reply(ctx, 400, "{\"error\":\"invalid_grant\",\"error_description\":\"the provided authorization grant code is invalid\"}");
        }

        private bool TokenValid(string token) => token != null && _tokens.TryGetValue(token, out DateTime exp) && exp > DateTime.UtcNow;

        private bool Authorized(HttpListenerContext ctx)
        {
            string auth = ctx.Request.Headers["Authorization"] ?? "";
            if (auth.StartsWith("Bearer ") && TokenValid(auth.Substring(7))) return true;
            Server.Reply(ctx, 401, "{\"errors\":[{\"errorId\":1001,\"message\":\"Invalid access token\"}]}");
            return false;
        }
        #endregion

        #region Trading API
        private void Trading(HttpListenerContext ctx, string body)
        {
            XElement req;
            try { req = Normalize(XElement.Parse(body.Substring(body.IndexOf('<')))); }
            catch (Exception) { Server.Reply(ctx, 400, "not XML", "text/xml"); return; }
            Requests.Add(req);
            // The site and compatibility-level headers eBay requires are never read, and the
            // answer's Version is always 1271, whatever level was asked for.
            string call = ctx.Request.Headers["X-EBAY-API-CALL-NAME"] ?? req.Name.LocalName.Replace("Request", "");
            var res = new XElement(E + (call + "Response"), new XElement(E + "Timestamp", DateTime.UtcNow));
            try
            {
                // Only the token in RequesterCredentials counts here. eBay also takes an OAuth
                // token in the X-EBAY-API-IAF-TOKEN header, and a client that sends it that way
                // gets 931 from this stub.
                if (!TokenValid((string)req.Element(E + "RequesterCredentials")?.Element(E + "eBayAuthToken")))
                    throw new EbayError("931", "Auth token is invalid.");
                res.Add(new XElement(E + "Ack", "Success"), new XElement(E + "Version", "1271"), Call(call, req, ctx));
            }
            catch (EbayError e) { res.Add(new XElement(E + "Ack", "Failure"), e.Xml()); }
            Server.Reply(ctx, 200, res.ToString(), "text/xml");
        }

        private class EbayError : Exception
        {
            public readonly string Code, Param;
            public EbayError(string code, string message, string param = null) : base(message) { Code = code; Param = param; }
            public XElement Xml() => new XElement(E + "Errors", new XElement(E + "ShortMessage", Message), new XElement(E + "LongMessage", Message),
                new XElement(E + "ErrorCode", Code), new XElement(E + "SeverityCode", "Error"),
                Param == null ? null : new XElement(E + "ErrorParameters", new XAttribute("ParamID", "0"), new XElement(E + "Value", Param)),
                new XElement(E + "ErrorClassification", "RequestError"));
        }

        /// <summary>The answer's fields of one call.</summary>
        private object Call(string call, XElement req, HttpListenerContext ctx)
        {
            switch (call)
            {
                case "AddItem": case "AddFixedPriceItem": case "VerifyAddItem": case "VerifyAddFixedPriceItem":
                case "ReviseItem": case "ReviseFixedPriceItem": case "RelistItem": case "RelistFixedPriceItem":
                case "EndItem": case "EndFixedPriceItem":
                    return Apply(call, req);
                case "GetItem":
                    return ItemXml(Find((string)req.Element(E + "ItemID")));
                case "GetSellerList":
                    return SellerList(req);
                case "GetOrders":
                    return GetOrders(req);
                case "CompleteSale":
                    return CompleteSale(req);
                case "GetFeedback":
                    {
                        string user = (string)req.Element(E + "UserID");
                        var given = Orders.Where(o => o.BuyerUserID == user && o.Feedback != null).Select(o => (string)o.Feedback.Element(E + "CommentType"));
                        return new XElement(E + "FeedbackScore", given.Count(c => c == "Positive") - given.Count(c => c == "Negative"));
                    }
                case "GeteBayDetails":
                    {
                        var names = req.Elements(E + "DetailName").Select(d => d.Value).ToList();
                        string site = "http://" + ctx.Request.Url.Authority + _prefix;
                        var urls = new[] { "ViewItemURL", "ViewUserURL", "MyeBayURL", "StoreURL" }.Select(u => new XElement(E + "URLDetails",
                            new XElement(E + "URLType", u), new XElement(E + "URL", site + u.Replace("URL", "").ToLowerInvariant() + "/"), new XElement(E + "DetailVersion", "1")));
                        return SetUp.Elements().Where(d => d.Name.LocalName.EndsWith("Details") && (names.Count == 0 || names.Contains(d.Name.LocalName)))
                            .Concat(names.Count == 0 || names.Contains("URLDetails") ? urls : Enumerable.Empty<XElement>()).ToList();
                    }
                case "GetStore":
                    return SetUp.Element(E + "Store") ?? new XElement(E + "Store", new XElement(E + "CustomCategories"));
                case "GetShippingDiscountProfiles":
                    return SetUp.Element(E + "FlatShippingDiscount");
                case "GetCategorySpecifics":
                    {
                        var result = new List<XElement>();
                        foreach (string cat in req.Elements(E + "CategoryID").Select(c => c.Value))
                        {
                            var names = Listings.Where(l => (string)l.Item.Element(E + "PrimaryCategory")?.Element(E + "CategoryID") == cat)
                                .SelectMany(l => l.Item.Element(E + "ItemSpecifics")?.Elements(E + "NameValueList") ?? Enumerable.Empty<XElement>())
                                .Select(n => (string)n.Element(E + "Name"))
                                .Concat(SetUp.Elements(E + "Recommendations").Where(r => (string)r.Element(E + "CategoryID") == cat)
                                    .SelectMany(r => r.Elements(E + "NameRecommendation")).Select(n => (string)n.Element(E + "Name")))
                                .Distinct();
                            result.Add(new XElement(E + "Recommendations", new XElement(E + "CategoryID", cat),
                                names.Select(n => new XElement(E + "NameRecommendation", new XElement(E + "Name", n)))));
                        }
                        return result;
                    }
                case "GetMyeBaySelling":
                    return new[]
                    {
                        new XElement(E + "ActiveList", new XElement(E + "ItemArray", Listings.Where(l => !l.Ended).Select(ItemXml))),
                        new XElement(E + "UnsoldList", new XElement(E + "ItemArray", Listings.Where(l => l.Ended && l.QuantitySold == 0).Select(ItemXml))),
                        new XElement(E + "SoldList", new XElement(E + "OrderTransactionArray", Orders.Select(o => new XElement(E + "OrderTransaction",
                            new XElement(E + "Transaction", new XElement(E + "Item", new XElement(E + "ItemID", o.Listing.ItemID)), new XElement(E + "TransactionID", o.TransactionID))))))
                    };
                default:
                    throw new EbayError("2", "Unsupported API call. The API call \"" + call + "\" is invalid or not supported in this release.");
            }
        }

        private Listing Find(string itemId)
        {
            return Listings.FirstOrDefault(l => l.ItemID == itemId)
                ?? throw new EbayError("17", "This item cannot be accessed because the listing has been deleted or you are not the seller.");
        }

        /// <summary>Lists, verifies, revises, relists or ends an item; the answer's fields (ItemID, times, fees).</summary>
        private List<XElement> Apply(string call, XElement req)
        {
            XElement item = req.Element(E + "Item");
            DateTime now = DateTime.UtcNow;
            if (call.StartsWith("End"))
            {
                Listing l = Find((string)req.Element(E + "ItemID"));
                if (l.Ended) throw new EbayError("1047", "The auction has already been closed.");
                l.Ended = true;
                l.End = now;
                return new List<XElement> { new XElement(E + "EndTime", now) };
            }
            if (item == null) throw new EbayError("37", "Input data for tag <Item> is invalid or missing.");
            if (call.StartsWith("Revise"))
            {
                Listing l = Find((string)item.Element(E + "ItemID"));
                if (l.Ended) throw new EbayError("291", "The item listing cannot be revised after it is closed.");
                foreach (var f in req.Elements(E + "DeletedField"))
                    l.Item.XPathRemove(f.Value);
                foreach (var f in item.Elements().Where(f => f.Name.LocalName != "ItemID"))
                {
                    l.Item.Elements(f.Name).Remove();
                    l.Item.Add(new XElement(f));
                }
                return Answer(l, 0m);
            }
            Listing old = null;
            XElement full = new XElement(item);
            if (call.StartsWith("Relist"))
            {
                old = Find((string)item.Element(E + "ItemID"));
                if (!old.Ended) throw new EbayError("21916271", "Item is still active; it cannot be relisted.");
                full = new XElement(old.Item);
                foreach (var f in item.Elements().Where(f => f.Name.LocalName != "ItemID"))
                {
                    full.Elements(f.Name).Remove();
                    full.Add(new XElement(f));
                }
            }
            string title = (string)full.Element(E + "Title");
            if (string.IsNullOrWhiteSpace(title) || title.Length > 80) throw new EbayError("70", "The title is missing or longer than 80 characters.");
            if (Dec(full.Element(E + "StartPrice")) <= 0) throw new EbayError("37", "Input data for tag <Item.StartPrice> is invalid or missing.");
            string uuid = (string)full.Element(E + "UUID");
            var same = uuid == null ? null : Listings.FirstOrDefault(x => string.Equals(x.Uuid, uuid, StringComparison.OrdinalIgnoreCase));
            if (same != null) throw new EbayError("488", "Item with user supplied UUID details already exists. Old item ID=" + same.ItemID + ".", same.ItemID);
            var listing = new Listing { ItemID = "0", Item = full, Start = now, End = now.AddDays(Days((string)full.Element(E + "ListingDuration"))) };
            if (call.StartsWith("Verify")) return Answer(listing, InsertionFee);
            listing.ItemID = (_nextItemId++).ToString();
            listing.Fees = InsertionFee;
            full.Elements(E + "ItemID").Remove();
            full.AddFirst(new XElement(E + "ItemID", listing.ItemID));
            Listings.Add(listing);
            return Answer(listing, InsertionFee);
        }

        private static int Days(string duration)
        {
            if (duration != null && duration.StartsWith("Days_") && int.TryParse(duration.Substring(5), out int d)) return d;
            return 30; // GTC: renewed each 30 days
        }

        private static List<XElement> Answer(Listing l, decimal fee)
        {
            string cur = (string)l.Item.Element(E + "StartPrice")?.Attribute("currencyID") ?? (string)l.Item.Element(E + "Currency") ?? "USD";
            Func<string, decimal, XElement> Fee = (n, v) => new XElement(E + "Fee", new XElement(E + "Name", n),
                new XElement(E + "Fee", new XAttribute("currencyID", cur), v.ToString("F2", CultureInfo.InvariantCulture)));
            return new List<XElement>
            {
                new XElement(E + "ItemID", l.ItemID), new XElement(E + "StartTime", l.Start), new XElement(E + "EndTime", l.End),
                new XElement(E + "Fees", Fee("InsertionFee", fee), Fee("ListingFee", fee))
            };
        }

        private static XElement ItemXml(Listing l)
        {
            var x = new XElement(l.Item);
            x.Elements(E + "ListingDetails").Remove();
            x.Elements(E + "SellingStatus").Remove();
            x.Add(new XElement(E + "ListingDetails", new XElement(E + "StartTime", l.Start), new XElement(E + "EndTime", l.End)),
                new XElement(E + "SellingStatus", new XElement(E + "QuantitySold", l.QuantitySold),
                    new XElement(E + "ListingStatus", l.Ended ? (l.QuantitySold > 0 ? "Completed" : "Ended") : "Active")));
            return x;
        }

        private List<XElement> SellerList(XElement req)
        {
            Func<string, DateTime?> Date = n => req.Element(E + n) == null ? (DateTime?)null : DateTime.Parse(req.Element(E + n).Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            // eBay requires a StartTime or EndTime range for GetSellerList and rejects the call
            // without one. Here each missing bound is left open, so a request with no range lists
            // every listing.
            DateTime? sf = Date("StartTimeFrom"), st = Date("StartTimeTo"), ef = Date("EndTimeFrom"), et = Date("EndTimeTo");
            var skus = req.Element(E + "SKUArray")?.Elements(E + "SKU").Select(s => s.Value).ToList();
            var found = Listings.Where(l => (sf == null || l.Start >= sf) && (st == null || l.Start <= st) && (ef == null || l.End >= ef) && (et == null || l.End <= et)
                && (skus == null || skus.Count == 0 || skus.Contains(l.Sku))).ToList();
            return Page(req, found.Count, "ItemArray", found.Select(ItemXml));
        }

        /// <summary>PaginationResult and the page's entries, as eBay pages a list.</summary>
        private static List<XElement> Page(XElement req, int count, string arrayName, IEnumerable<XElement> all)
        {
            var p = req.Element(E + "Pagination");
            int per = Math.Max(1, (int?)p?.Element(E + "EntriesPerPage") ?? 100), page = Math.Max(1, (int?)p?.Element(E + "PageNumber") ?? 1);
            int pages = (count + per - 1) / per;
            return new List<XElement>
            {
                new XElement(E + "PaginationResult", new XElement(E + "TotalNumberOfPages", pages), new XElement(E + "TotalNumberOfEntries", count)),
                new XElement(E + (arrayName == "OrderArray" ? "HasMoreOrders" : "HasMoreItems"), page < pages),
                new XElement(E + arrayName, all.Skip((page - 1) * per).Take(per)),
                new XElement(E + "PageNumber", page)
            };
        }

        private List<XElement> GetOrders(XElement req)
        {
            Func<string, DateTime?> Date = n => req.Element(E + n) == null ? (DateTime?)null : DateTime.Parse(req.Element(E + n).Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            // Only ModTimeFrom, ModTimeTo and the OrderIDArray filter orders in this stub.
            // CreateTimeFrom, CreateTimeTo and NumberOfDays, which eBay honours, are ignored.
            DateTime? from = Date("ModTimeFrom"), to = Date("ModTimeTo");
            var ids = req.Element(E + "OrderIDArray")?.Elements(E + "OrderID").Select(o => o.Value).ToList();
            var found = Orders.Where(o => (from == null || o.Modified >= from) && (to == null || o.Modified <= to) && (ids == null || ids.Contains(o.OrderID))).ToList();
            return Page(req, found.Count, "OrderArray", found.Select(OrderXml));
        }

        private static XElement OrderXml(Order o)
        {
            Func<string, decimal, XElement> Amount = (n, v) => new XElement(E + n, new XAttribute("currencyID", o.Currency), v.ToString("F2", CultureInfo.InvariantCulture));
            return new XElement(E + "Order",
                new XElement(E + "OrderID", o.OrderID),
                Amount("AdjustmentAmount", 0),
                new XElement(E + "CheckoutStatus", new XElement(E + "LastModifiedTime", o.Modified), new XElement(E + "PaymentMethod", o.PaymentMethod),
                    new XElement(E + "Status", o.Paid != null ? "Complete" : "Incomplete")),
                new XElement(E + "ShippingServiceSelected", new XElement(E + "ShippingService", "Standard")),
                Amount("Subtotal", o.Price), Amount("Total", o.Price + o.Shipping),
                new XElement(E + "TransactionArray", new XElement(E + "Transaction",
                    new XElement(E + "Item", new XElement(E + "ItemID", o.Listing.ItemID), new XElement(E + "SKU", o.Listing.Sku),
                        new XElement(E + "Title", (string)o.Listing.Item.Element(E + "Title"))),
                    new XElement(E + "TransactionID", o.TransactionID), Amount("TransactionPrice", o.Price))),
                new XElement(E + "BuyerUserID", o.BuyerUserID),
                o.Paid == null ? null : new XElement(E + "PaidTime", o.Paid.Value),
                o.Shipped == null ? null : new XElement(E + "ShippedTime", o.Shipped.Value),
                new XElement(o.ShippingAddress),
                new XElement(E + "CreatedTime", o.Created));
        }

        private object CompleteSale(XElement req)
        {
            string orderId = (string)req.Element(E + "OrderID"), itemId = (string)req.Element(E + "ItemID"), trId = (string)req.Element(E + "TransactionID");
            var o = Orders.FirstOrDefault(x => orderId != null ? x.OrderID == orderId : x.Listing.ItemID == itemId && x.TransactionID == trId)
                ?? throw new EbayError("21916296", "The order cannot be found.");
            var now = DateTime.UtcNow;
            if ((bool?)req.Element(E + "Shipped") == true && o.Shipped == null) o.Shipped = now;
            if (req.Element(E + "Shipment") != null) { o.Tracking = new XElement(req.Element(E + "Shipment")); if (o.Shipped == null) o.Shipped = now; }
            if (req.Element(E + "FeedbackInfo") != null) o.Feedback = new XElement(req.Element(E + "FeedbackInfo"));
            o.Modified = now;
            return null;
        }
        #endregion

        #region Sell Feed tasks
        private void Feed(HttpListenerContext ctx, string method, string rel, string body)
        {
            if (!Authorized(ctx)) return;
            string[] p = rel.Length == 0 ? new string[0] : rel.Split('/');
            if (method == "POST" && p.Length == 0)
            {
                var j = JObject.Parse(body);
                var t = new FeedTask { TaskId = "task-" + (_nextNumber++), FeedType = (string)j["feedType"], Created = DateTime.UtcNow };
                _tasks[t.TaskId] = t;
                ctx.Response.Headers["Location"] = ctx.Request.Url.GetLeftPart(UriPartial.Path).TrimEnd('/') + "/" + t.TaskId;
                Server.Reply(ctx, 202, "");
                return;
            }
            if (p.Length == 0 || !_tasks.TryGetValue(p[0], out FeedTask task)) { Server.Reply(ctx, 404, "{\"errors\":[{\"message\":\"task not found\"}]}"); return; }
            if (method == "GET" && p.Length == 1)
                Server.Reply(ctx, 200, new JObject
                {
                    ["taskId"] = task.TaskId, ["status"] = task.Status, ["feedType"] = task.FeedType, ["schemaVersion"] = "1149",
                    ["creationDate"] = task.Created.ToString("o"),
                    ["uploadSummary"] = new JObject { ["successCount"] = task.Success, ["failureCount"] = task.Failure }
                }.ToString());
            else if (method == "GET" && p.Length == 2 && p[1] == "download_result_file")
            {
                if (task.Result == null) { Server.Reply(ctx, 409, "{\"errors\":[{\"message\":\"the task is not completed\"}]}"); return; }
                ctx.Response.Headers["content-disposition"] = "attachment; filename=\"" + task.TaskId + "_report.xml.zip\"";
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = "application/zip";
                ctx.Response.ContentLength64 = task.Result.Length;
                ctx.Response.OutputStream.Write(task.Result, 0, task.Result.Length);
                ctx.Response.Close();
            }
            else Server.Reply(ctx, 405, "{\"errors\":[{\"message\":\"method not allowed\"}]}");
        }

        /// <summary>Applies each request of the uploaded BulkDataExchangeRequests file; the result file answers each by its MessageID.</summary>
        private void Process(FeedTask t)
        {
            XElement requests;
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(t.Request)))
                using (var r = new StreamReader(zip.Entries.First().Open(), Encoding.UTF8))
                    requests = Normalize(XElement.Parse(r.ReadToEnd()));
            }
            catch (Exception) { t.Status = "COMPLETED_WITH_ERROR"; return; }
            var responses = new XElement(E + "BulkDataExchangeResponses");
            foreach (var req in requests.Elements().Where(e => e.Name.LocalName.EndsWith("Request")))
            {
                Requests.Add(req);
                string call = req.Name.LocalName.Substring(0, req.Name.LocalName.Length - "Request".Length);
                var res = new XElement(E + (call + "Response"), new XElement(E + "Timestamp", DateTime.UtcNow));
                try
                {
                    var fields = Apply(call, req);
                    res.Add(new XElement(E + "Ack", "Success"), new XElement(E + "CorrelationID", (string)req.Element(E + "MessageID")), fields);
                    t.Success++;
                }
                catch (EbayError e)
                {
                    res.Add(new XElement(E + "Ack", "Failure"), new XElement(E + "CorrelationID", (string)req.Element(E + "MessageID")), e.Xml());
                    t.Failure++;
                }
                responses.Add(res);
            }
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (var w = new StreamWriter(zip.CreateEntry(t.TaskId + "_report.xml").Open(), new UTF8Encoding(false)))
                    w.Write(new XDocument(new XDeclaration("1.0", "utf-8", null), responses).ToString());
                t.Result = ms.ToArray();
            }
            // Failed items are told in the result file; the task itself is done.
            t.Status = "COMPLETED";
        }

        /// <summary>The bytes of the form part named "file" of a multipart body.</summary>
        private static byte[] FilePart(byte[] body)
        {
            var latin = Encoding.GetEncoding("ISO-8859-1");
            string text = latin.GetString(body);
            int eol = text.IndexOf("\r\n");
            if (!text.StartsWith("--") || eol < 0) return null;
            string boundary = text.Substring(0, eol);
            foreach (string part in text.Split(new[] { boundary }, StringSplitOptions.None))
            {
                int head = part.IndexOf("\r\n\r\n");
                if (head < 0 || part.Substring(0, head).IndexOf("name=\"file\"", StringComparison.OrdinalIgnoreCase) < 0) continue;
                string content = part.Substring(head + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                return latin.GetBytes(content);
            }
            return null;
        }
        #endregion

        private static decimal Dec(XElement e)
        {
            return e != null && decimal.TryParse(e.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal v) ? v : 0m;
        }

        /// <summary>The element with every name in eBay's namespace, whatever namespace it was sent in.</summary>
        public static XElement Normalize(XElement e)
        {
            return new XElement(E + e.Name.LocalName,
                e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.Namespace == XNamespace.None),
                e.Nodes().Select(n => n is XElement c ? Normalize(c) : n is XText t ? new XText(t.Value) : (XNode)null));
        }
    }

    internal static class XPathRemoveExtension
    {
        /// <summary>Removes the field a DeletedField names ("Item.ListingDetails.MinimumBestOfferPrice").</summary>
        public static void XPathRemove(this XElement item, string field)
        {
            var names = field.Split('.').Skip(1).ToArray();
            IEnumerable<XElement> at = new[] { item };
            for (int i = 0; i < names.Length; i++)
                at = at.Elements(EbayResources.E + names[i]).ToList();
            foreach (var e in at.ToList()) e.Remove();
        }
    }
}
