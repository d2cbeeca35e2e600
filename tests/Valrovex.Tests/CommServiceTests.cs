/*
 * Runs the comm service's sync pass, CommService.RunPass over MCComm and BelvonoEbay, against the
 * test server's eBay resources with the databases of a temporary data folder. The constructor
 * points the data folder, the dashboard address and the KeBayConsts addresses at the server,
 * writes a category map and a rate file, opens the service, sets an hour-old last GetOrders time
 * and gets a token through the server's OAuth code exchange. Dispose restores the static
 * addresses, closes the three databases and deletes the folder. QueueNewListing stores a card with
 * its eBay data and an ADD task; each test queues tasks, runs a pass and checks both the databases
 * and the server's Listings, Orders and Requests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using eBay.Service.Core.Soap;
using PelritixLib.HttpClientService;
using Valrovex.CommLib;
using Valrovex.CommLib.eBay.Auth2;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Xunit;
using E = LocalServer.EbayResources;
using NL = Valrovex.CommLib.eBay.Models.LMSFeedXMLs;

namespace Valrovex.Tests
{
    /// <summary>
    /// The comm service's sync pass (eBayComm through BelvonoEbay) on the databases of a temporary
    /// data folder, against the eBay stand-in of stubs/LocalServer: the eBay task queue, the order
    /// import and the shipping mark. In the Databases collection: the data folder and eBay's
    /// addresses are settings of the whole process.
    /// </summary>
    [Collection("Databases")]
    public class CommServiceTests : IDisposable, IClassFixture<LocalServerFixture>
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-comm-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The addresses are static, so the originals are kept and restored in Dispose; left
        /// pointing at the test server they would reach later tests.
        /// </summary>
        private readonly string[] _urls = { KeBayConsts.TradingApiUrl, KeBayConsts.SellFeedTaskUrl, KeBayConsts.FtpUploadUrl };
        private readonly LocalServer.EbayResources _ebay;
        private readonly LocalServerFixture _server;
        private readonly MCComm _mc;
        private readonly BelvonoEbay _ke;

        public CommServiceTests(LocalServerFixture server)
        {
            _server = server;
            _ebay = server.Server.Ebay;
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, server.BaseUrl + "dashboard/");
            KeBayConsts.TradingApiUrl = server.BaseUrl + "ebay/ws/api.dll";
            KeBayConsts.SellFeedTaskUrl = server.BaseUrl + "ebay/sell/feed/v1/task";
            // The FTP address is port 1 of the loopback address, not the test server.
            KeBayConsts.FtpUploadUrl = "ftp://127.0.0.1:1/";
            // Hockey cards go to eBay Canada's category 261328, at 1.3333 CAD for a US dollar.
            string pelritix = Path.Combine(_dir, "Pelritix");
            Directory.CreateDirectory(Path.Combine(pelritix, "dict"));
            Directory.CreateDirectory(Path.Combine(pelritix, "ebay"));
            // The Hockey map is keyed by SiteCodeType.Canada as a number, 1 in the enum order, and
            // gives that site the category 261328.
            File.WriteAllText(Path.Combine(pelritix, "dict", "Categories.json"),
                "{\"Hockey\":{\"Name\":\"Hockey\",\"Code\":\"HK\",\"Active\":true,\"eBaySiteMaps\":{\"" + (int)SiteCodeType.Canada + "\":{\"CategoryIDSingle\":\"261328\"}}}}");
            // Section [1] is site 1, Canada, with SDKCur as CurrencyCodeType.CAD, 1; with
            // CAD=1.3333 a 10 USD price becomes 13.333 CAD, asserted as 13.35.
            File.WriteAllText(Path.Combine(pelritix, "ebay", "ebmap.ini"), "[RATES]\nCAD=1.3333\n[1]\nSDKCur=" + (int)CurrencyCodeType.CAD + "\n");

            _mc = CommService.Open(new ValrovexMain("Pelritix", "Tests"), out _ke);
            _mc.seller.Address = new WebOrderShipping { city = "Laval", state = "QC", postalCode = "H7A 1A1", countryCode = "CA" };
            DBUpdater.ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'CATEGS', '1');", _mc.dbMan.SqlCnx);
            _mc.ebayDB.ReadLastGetOrdersUtc();
            // A pass then asks for orders modified in the last hour.
            _mc.ebayDB.SaveLastGetOrdersUtc(DateTime.UtcNow.AddHours(-1));

            // The seller's consent: the stand-in takes the code and gives the token the calls carry.
            string code = Guid.NewGuid().ToString("N");
            // The code must be registered on the server before the exchange at its token address
            // accepts it; the token and expiry are copied to eBayKmc for the calls to carry.
            _ebay.AddAuthCode(code);
            var token = OAuth2Api.ExchangeCodeForAccessToken(new OAuthEnvironment(server.BaseUrl + "ebay/identity/v1/oauth2/token"), code).AccessToken;
            _ke.eBayKmc.CurrentToken = token.Token;
            _ke.eBayKmc.CurrentTokenExpiration = token.ExpiresOn;
        }

        public void Dispose()
        {
            KeBayConsts.TradingApiUrl = _urls[0];
            KeBayConsts.SellFeedTaskUrl = _urls[1];
            KeBayConsts.FtpUploadUrl = _urls[2];
            _mc.ebayDB.CloseDatabase();
            _mc.dbMan.CloseDatabase();
            _mc.commDBMan.CloseDatabase();
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, null);
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>A fixed-price hockey card for eBay Canada, with its ADD task queued as the program queues it.</summary>
        private Card QueueNewListing(out int id)
        {
            // A ready-to-list card (status EBF) priced 10 USD; InsertCard's id is handed back
            // through out.
            Card card = new Card(0) { category = "Hockey", year = 1999, product = "Upper Deck", description = "Wayne Gretzky", PriceBuyNow = 10, SaleStatus = "EBF" };
            card.guid = Guid.NewGuid();
            card.storeBox = new StorageBox { CategoryCode = "JBX", Header = "A", no = 1, row = 2, separator = "C", position = 3, SBLocation = "JB-A-1-2-C" };
            card.recto = new CardImage();
            card.verso = new CardImage();
            id = _mc.dbMan.kdbCards.InsertCard(card, "2024\\0101", null);
            // The eBay data names site Canada, the currency GetCurrencyCode gives site 1 and a new
            // uuid that the listing later carries.
            _mc.ebayDB.SaveEbayData(new[] { new eBayCard(card) { _eB_SiteCode = (int)SiteCodeType.Canada, _eB_Currency = _ke.ebInt.GetCurrencyCode(1), _eB_uuid = Guid.NewGuid() } },
                false, new EBTitleManager(_ke.iniEbay), null);
            // The ADD task is what the next pass lists.
            _mc.ebayDB.UpsertEbayTask(card.guid, "ADD", "");
            return card;
        }

        [Fact]
        public void TaskQueue_CardIsListedRevisedAndEnded_WithItsItemIdStatusAndFees()
        {
            Card card = QueueNewListing(out int id);
            CommService.RunPass(_mc, _ke);

            eBayCard listed = _mc.ebayDB.GetEbayData(card);
            E.Listing listing = _ebay.Listings.Single(l => l.ItemID == listed._eB_Id);
            Assert.Equal("FIXED", listed.status);
            Assert.Equal(0.30, listed._eB_Fees, 6);
            // The SKU ends with KRZ= and the card id in upper-case hex, so id 26 gives KRZ=1A.
            Assert.EndsWith("KRZ=" + id.ToString("X"), listing.Sku);
            // 10 × 1.3333 = 13.333 and later 20 × 1.3333 = 26.666; the asserted 13.35 and 26.65
            // are these to the nearest 0.05.
            Assert.Equal("13.35", (string)listing.Item.Element(E.E + "StartPrice"));
            Assert.Empty(_mc.ebayDB.GetEbayTasks());

            card = _mc.dbMan.kdbCards.GetCardFromId(id);
            card.PriceBuyNow = 20;
            _mc.dbMan.kdbCards.UpdateCardInfos(card, false);
            // The new price reaches eBay only through a MODIFY task; the item id stays, so the
            // same listing is revised.
            _mc.ebayDB.UpsertEbayTask(card.guid, "MODIFY", "");
            CommService.RunPass(_mc, _ke);
            Assert.Equal("26.65", (string)listing.Item.Element(E.E + "StartPrice"));
            Assert.Equal(listed._eB_Id, _mc.ebayDB.GetEbayData(card)._eB_Id);

            card.SaleStatus = "RDY";
            _mc.dbMan.kdbCards.UpdateCardInfos(card, false);
            // REMOVE ends the listing and marks the eBay data REMOVED, leaving the queue empty.
            _mc.ebayDB.UpsertEbayTask(card.guid, "REMOVE", "");
            CommService.RunPass(_mc, _ke);
            Assert.True(listing.Ended);
            Assert.Equal("REMOVED", _mc.ebayDB.GetEbayData(card).status);
            Assert.Empty(_mc.ebayDB.GetEbayTasks());
        }

        [Fact]
        public void TaskQueue_TwoWaitingBulkJobs_EachResumesItsOwnCard_AndBothAreListed()
        {
            Card first = QueueNewListing(out _), second = QueueNewListing(out _);
            // Each card's add went up in a bulk job of its own, and the pass ended before the job's results were read.
            _ke.TryToAuthenticate();
            foreach (Card card in new[] { first, second })
            {
                eBayCard ebc = _mc.ebayDB.GetEbayData(card);
                var item = _ke.CreateItem_New(ebc, true);
                // The uuid is sent in "N" format, 32 hex digits without hyphens, the form compared
                // with the listing's Uuid below.
                item.UUID = ebc._eB_uuid.ToString("N");
                // CreatLMSeBayTask is private; it is called with the feed type and marketplace
                // EBAY_CA and returns the job id.
                string job = (string)typeof(BelvonoEbay).GetMethod("CreatLMSeBayTask", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(_ke, new object[] { "LMS_ADD_FIXED_PRICE_ITEM", "EBAY_CA" });
                // MessageID carries the card guid, which ties each job result to its own card.
                Assert.True(_ke.SendTaskBody(job, new NL.BulkDataExchangeRequestsType { Items = new object[] { new NL.AddFixedPriceItemRequestType { Item = item, MessageID = card.guid.ToString() } } }));
                // The job id is stored for the card and its task becomes WADD, so the pass reads
                // the job's results for that card.
                _mc.ebayDB.UpsertLMSEbayOperationsTask(job, card.guid, null);
                _mc.ebayDB.UpsertEbayTask(card.guid, "WADD", "");
            }

            CommService.RunPass(_mc, _ke);
            foreach (Card card in new[] { first, second })
            {
                eBayCard listed = _mc.ebayDB.GetEbayData(card);
                Assert.Equal("FIXED", listed.status);
                Assert.Equal(listed._eB_uuid.ToString("N"), _ebay.Listings.Single(l => l.ItemID == listed._eB_Id).Uuid);
                // Both cards keep EBF once listed.
                Assert.Equal("EBF", _mc.dbMan.kdbCards.GetCardFromGuid(card.guid.ToString()).SaleStatus);
            }
            Assert.Empty(_mc.ebayDB.GetEbayTasks());
        }

        [Fact]
        public void Orders_ListingBoughtOnEbay_IsImportedWithItsCardSold_ThenMarkedShipped()
        {
            Card card = QueueNewListing(out int id);
            CommService.RunPass(_mc, _ke);
            string itemId = _mc.ebayDB.GetEbayData(card)._eB_Id;

            string orderId = _ebay.Buy(itemId, "puck_fan", at: DateTime.UtcNow.AddMinutes(-10));
            // The first pass may have moved the saved time past the purchase; an hour back puts
            // the purchase ten minutes ago inside the next window.
            _mc.ebayDB.SaveLastGetOrdersUtc(DateTime.UtcNow.AddHours(-1));
            CommService.RunPass(_mc, _ke);

            // The order is stored under the invoice EB: plus eBay's order id.
            Order order = _mc.dbMan.kdbOrders.GetOrderFromInvoice("EB:" + orderId);
            Assert.Equal("puck_fan", order.wo.buyerUsername);
            Assert.Equal(10.01m, Math.Round(order.wo.totalAmount, 2));
            Assert.Equal(card.guid, order.wo.lineItems.Single().cardId);
            Assert.Equal(CardStatuses.CS_SLD, _mc.dbMan.kdbCards.GetCardFromId(id).SaleStatus);

            var shipped = new eBaySaleComplete { MarkAsShipped = true, rating = int.MinValue, ShippingCarrier = "CanadaPost", TrackingNumber = "LX123456789CA" };
            // The SHIPPED task is keyed by the order id and carries the shipping details as
            // TabSerialize writes them.
            _mc.ebayDB.UpsertEbayTask(order.wo.orderId, "SHIPPED", shipped.TabSerialize());
            CommService.RunPass(_mc, _ke);
            E.Order sold = _ebay.Orders.Single(o => o.OrderID == orderId);
            Assert.NotNull(sold.Shipped);
            Assert.Contains("LX123456789CA", sold.Tracking.ToString());
        }

        [Fact]
        public void SignIn_TheSellersWebAccountHandsTheEbayCode_ThatIsExchangedForTheToken()
        {
            string code = Guid.NewGuid().ToString("N");
            _ebay.AddAuthCode(code);
            // The web account holds the eBay code; ConnectToWebServer signs in with the seller's
            // account email and password and must exchange that code.
            _server.Server.Web.AddAccount("puck_seller", "secret").EBayToken = code;
            _mc.seller.AccountEmail = "puck_seller";
            _mc.seller.AccountPassword = "secret";
            // Clearing the token keeps the one from the constructor from standing in for the
            // sign-in.
            _ke.eBayKmc.CurrentToken = null;
            string web = WebConnection.BaseAddress, oauth = OAuthEnvironment.PRODUCTION.ApiEndpoint;
            WebConnection.BaseAddress = _server.BaseUrl + "web/";
            OAuthEnvironment.PRODUCTION.ApiEndpoint = _server.BaseUrl + "ebay/identity/v1/oauth2/token";
            // Both addresses are static, so finally restores them even when an assert fails.
            try
            {
                Assert.True(new eBayComm(_mc, _ke).ConnectToWebServer(), _ke.lastError);
                Assert.Equal(code, _ke.eBayKmc.UserToken);
            }
            finally
            {
                WebConnection.BaseAddress = web;
                OAuthEnvironment.PRODUCTION.ApiEndpoint = oauth;
            }
        }

        [Fact]
        public void GetOrders_LongWindowIsCappedAtFiveDays_AndAFailedWindowIsAskedAgain()
        {
            // A 30-day-old start: the request must begin 2 minutes earlier, span exactly 5 days,
            // and save its end as the next start.
            DateTime from = DateTime.UtcNow.AddDays(-30);
            _ke.GetOrders_New(from, new eBayComm(_mc, _ke));
            var sent = _ebay.Requests.Last(r => r.Name.LocalName == "GetOrdersRequest");
            DateTime modFrom = (DateTime)sent.Element(E.E + "ModTimeFrom"), modTo = (DateTime)sent.Element(E.E + "ModTimeTo");
            // ModTimeFrom and ModTimeTo are converted to UTC before the comparison, with one
            // second of tolerance.
            Assert.Equal(from.AddMinutes(-2), modFrom.ToUniversalTime(), TimeSpan.FromSeconds(1));
            Assert.Equal(TimeSpan.FromDays(5), modTo - modFrom);
            DateTime saved = _mc.ebayDB.ReadLastGetOrdersUtc();
            Assert.Equal(modTo.ToUniversalTime(), saved, TimeSpan.FromSeconds(1));

            // At port 1 of the loopback address the call fails, and the saved time must stay as it
            // was so the same window is asked again.
            KeBayConsts.TradingApiUrl = "http://127.0.0.1:1/ws/api.dll";
            _ke.GetOrders_New(saved, new eBayComm(_mc, _ke));
            Assert.Equal(saved, _mc.ebayDB.ReadLastGetOrdersUtc());
        }
    }
}
