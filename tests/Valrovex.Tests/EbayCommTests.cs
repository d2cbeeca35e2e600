/*
 * Tests BelvonoEbay's listing, site and order calls against the program's own objects, each on a
 * new temporary data folder, with eBay's Trading API answered by TradingAnswer, a local HTTP
 * listener. The constructor sets the environment, writes an ebmap.ini that gives site 1 a CAD
 * currency and a saved CAD rate, and builds the seller and BelvonoEbay. The price and order tests
 * depend on that ini. A test that calls the API points the static KeBayConsts.TradingApiUrl at a
 * TradingAnswer for the length of the call, and Dispose puts it back and removes the folder.
 * TradingAnswer serves its canned answers in turn on a background thread and records the call name
 * header it last received.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using eBay.Service.Core.Soap;
using PelritixLib.HttpClientService;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.FTS;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    /// <summary>
    /// BelvonoEbay and eBayComm as the program builds them, on the databases of a temporary data
    /// folder; eBay's Trading API answers from a listener of the test on 127.0.0.1.
    /// </summary>
    public class EbayCommTests : IDisposable, IClassFixture<LocalServerFixture>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder and never
        /// sees another test's databases or ini files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-ebay-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// TradingApiUrl is static and the tests overwrite it. Its value at construction is kept so
        /// that Dispose can restore it for the tests that run later.
        /// </summary>
        private readonly string _tradingUrl = KeBayConsts.TradingApiUrl;
        private readonly ValrovexMain _km;
        private readonly Seller _seller;
        private readonly BelvonoEbay _ke;

        public EbayCommTests(LocalServerFixture server)
        {
            // Both variables are set before ValrovexMain is built, so that the program's folders
            // sit under _dir and dashboard calls go to the shared local server fixture.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, server.BaseUrl + "dashboard/");
            _km = new ValrovexMain("Pelritix", "Tests");
            // Canada (site 1) lists in CAD at 1.3333 CAD for a US dollar.
            Directory.CreateDirectory(Path.Combine(_km.AppDataFolder, "ebay"));
            // Section [1] names site 1's SDK currency by the integer value of
            // CurrencyCodeType.CAD. The file is written before BelvonoEbay is built below.
            File.WriteAllText(Path.Combine(_km.AppDataFolder, "ebay", "ebmap.ini"), "[RATES]\nCAD=1.3333\n[1]\nSDKCur=" + (int)CurrencyCodeType.CAD + "\n");
            // The seller gets a Canadian address, in the same city and province as the buyer in
            // the order test.
            _seller = new Seller(_km) { Address = new WebOrderShipping { city = "Laval", state = "QC", postalCode = "H7A 1A1", countryCode = "CA" } };
            _ke = new BelvonoEbay(_km, _seller);
        }

        public void Dispose()
        {
            // Restores the static URL that tests point at TradingAnswer listeners, which are
            // closed by now.
            KeBayConsts.TradingApiUrl = _tradingUrl;
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, null);
            // A failed delete is swallowed, so a file still held open does not turn cleanup into a
            // test failure.
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// Builds an unsaved card with the given id, a storage box, and front and back images, with
        /// the back rotated 90 degrees. Its sale status is EBF. The guid is new on each call, so
        /// picture URLs differ between cards.
        /// </summary>
        private static Card NewCard(int dbId)
        {
            Card c = new Card(dbId) { category = "Hockey", year = 1999, product = "Upper Deck", description = "Wayne Gretzky", PriceBuyNow = 10 };
            c.guid = Guid.NewGuid();
            c.storeBox = new StorageBox { CategoryCode = "JBX", Header = "A", no = 1, row = 2, separator = "C", position = 3 };
            c.recto = new CardImage();
            c.verso = new CardImage { originalRotation = 90 };
            c.SaleStatus = "EBF";
            return c;
        }

        [Fact]
        public void CreateItemNew_FixedPriceCard_IsListedInTheSiteCurrencyWithSkuPicturesAndSpecifics()
        {
            Card card = NewCard(0x2A);
            // The listing is for site Canada, in the currency the ini gives site 1. Its uuid is
            // what ApplicationData must carry.
            eBayCard ebc = new eBayCard(card) { _eB_SiteCode = (int)SiteCodeType.Canada, _eB_Currency = _ke.ebInt.GetCurrencyCode(1), _eB_uuid = Guid.NewGuid() };

            var item = _ke.CreateItem_New(ebc, true);

            Assert.Contains("Gretzky", item.Title);
            Assert.Equal("GTC", item.ListingDuration);
            // A good-till-cancelled listing is kept on the eBayCard as Duration -1.
            Assert.Equal(-1, ebc.Duration);
            // 10 USD at 1.3333 is 13.333 CAD, snapped to the 0.05 step
            Assert.Equal(13.35, item.StartPrice.Value, 6);
            Assert.Equal("CAD", item.StartPrice.currencyID.ToString());
            // The SKU is the storage box text, then KRZ= and the card id in upper-case hex, so id
            // 0x2A gives KRZ=2A.
            Assert.Equal(card.storeBox.ToStringNiceP() + " KRZ=2A", item.SKU);
            // The uuid is carried in the "N" format: 32 hex digits with no hyphens.
            Assert.Equal(ebc._eB_uuid.ToString("N"), item.ApplicationData);
            // The front picture comes from ImagesRootUrl. The back picture comes from the rotating
            // root, with the back image's originalRotation of 90 and a quality of 80 in its query.
            Assert.Equal(new[]
            {
                ValrovexMain.ImagesRootUrl + card.guid.ToString("N") + "_front.jpg",
                ValrovexMain.ImagesRootUrlRot + card.guid.ToString("N") + "_back.jpg?rotate=90&quality=80"
            }, item.PictureDetails.PictureURL);
            // The card description becomes the Player/Athlete specific.
            Assert.Equal("Wayne Gretzky", item.ItemSpecifics.Single(s => s.Name == "Player/Athlete").Value.Single());
            Assert.Contains("Wayne Gretzky", item.Description);
        }

        [Fact]
        public void CreateItemNew_CardWithoutProductOrSignerName_ListsEmptySetAndSignedBy()
        {
            Card noProduct = NewCard(0x2B);
            noProduct.product = null;
            Card signed = NewCard(0x2C);
            signed.handSigned = true;
            signed.description = null;

            // Local helper that builds a Canada listing of the given card with a new uuid and no
            // currency set.
            eBayCard Listing(Card c) => new eBayCard(c) { _eB_SiteCode = (int)SiteCodeType.Canada, _eB_uuid = Guid.NewGuid() };

            // A card with no product still gets a Set specific, whose value is empty rather than
            // missing.
            Assert.Equal("", _ke.CreateItem_New(Listing(noProduct), true).ItemSpecifics.Single(s => s.Name == "Set").Value.Single());
            // A hand-signed card with no description still gets a Signed By specific, whose value
            // is empty.
            Assert.Equal("", _ke.CreateItem_New(Listing(signed), true).ItemSpecifics.Single(s => s.Name == "Signed By").Value.Single());
            // the SDK item of CreateItem takes the same specifics
            Assert.Equal("", _ke.CreateItem(Listing(noProduct), true).ItemSpecifics.Single(s => s.Name == "Set").Value.Single());
            Assert.Equal("", _ke.CreateItem(Listing(signed), true).ItemSpecifics.Single(s => s.Name == "Signed By").Value.Single());
        }

        [Fact]
        public void SkuAndSite_CustomSkuKeepsTheCardId_AndAChangedSiteListsOnItsRealSite()
        {
            // With UseCustomSkuOnEBay on, the card's CSKU takes the place of the storage box text
            // in the SKU, and the KRZ key is kept after it.
            _ke.iniEbay.Write(ResNames.I_SETUP, "UseCustomSkuOnEBay", "1");
            Card card = NewCard(0x1F);
            card.CSKU = "HK-0042";
            // a site code marked as changed (SITECHANGED + 7) is Germany's
            eBayCard ebc = new eBayCard(card) { _eB_SiteCode = eBayCard.SITECHANGED + (int)SiteCodeType.Germany, _eB_uuid = Guid.NewGuid() };

            var item = _ke.CreateItem_New(ebc, true);
            Assert.Equal("HK-0042 KRZ=1F", item.SKU);
            Assert.Equal("Germany", item.Site.ToString());
            // The marketplace id and the LMS code are read from ebc.eBSiteCode, which holds the
            // site without the changed marker.
            Assert.Equal("EBAY_DE", eBayKmc.GetMarketplaceIdValueBySiteCode(ebc.eBSiteCode));
            Assert.Equal("77", _ke.ConvertToLMSSiteCodeType(ebc.eBSiteCode));

            // An empty CSKU falls back to the storage box text, even with the setting on.
            card.CSKU = "";
            Assert.Equal(card.storeBox.ToStringNiceP() + " KRZ=1F", _ke.CreateItem_New(ebc, true).SKU);
            // ConvertToLMSSiteCodeType maps each SDK site code to the string asserted for it.
            Assert.Equal("2", _ke.ConvertToLMSSiteCodeType((int)SiteCodeType.Canada));
            Assert.Equal("205", _ke.ConvertToLMSSiteCodeType((int)SiteCodeType.Ireland));
            Assert.Equal("212", _ke.ConvertToLMSSiteCodeType((int)SiteCodeType.Poland));
            Assert.Equal("193", _ke.ConvertToLMSSiteCodeType((int)SiteCodeType.Switzerland));
            Assert.Equal("146", _ke.ConvertToLMSSiteCodeType((int)SiteCodeType.Netherlands));
        }

        [Fact]
        public void GetDiscountProfilesNew_ErrorAckForAnExpiredToken_KeepsTheSavedProfiles()
        {
            // The saved list is keyed by EB_DISCPROF plus the seller's site code string. Each
            // entry maps a profile id to a label.
            string list = BelvonoEbay.EB_DISCPROF + _ke.eBayKmc.StringSiteCode;
            string profiles = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><GetShippingDiscountProfilesResponse xmlns=\"urn:ebay:apis:eBLBaseComponents\"><Ack>Success</Ack>"
                + "<FlatShippingDiscount><DiscountProfile><DiscountProfileID>5001</DiscountProfileID><DiscountProfileName>Cards</DiscountProfileName>"
                + "<EachAdditionalAmount currencyID=\"CAD\">0.50</EachAdditionalAmount></DiscountProfile></FlatShippingDiscount></GetShippingDiscountProfilesResponse>";
            // Given a single answer, the listener sends this success response to every call in the
            // block.
            using (var trading = new TradingAnswer(profiles))
            {
                KeBayConsts.TradingApiUrl = trading.Url;
                Assert.True(_ke.GetDiscountProfiles_New());
            }
            // The label is the profile name followed by its each-additional amount in brackets, so
            // Cards and 0.50 give "Cards (0.50)".
            Assert.Equal("Cards (0.50)", _ke.DictionnaryMan.getValFromKey(list, "5001"));

            // eBay answers an expired token with HTTP 200 and an error Ack
            string expired = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><GetShippingDiscountProfilesResponse xmlns=\"urn:ebay:apis:eBLBaseComponents\"><Ack>Failure</Ack>"
                + "<Errors><ShortMessage>Auth token is invalid.</ShortMessage><ErrorCode>931</ErrorCode><SeverityCode>Error</SeverityCode></Errors></GetShippingDiscountProfilesResponse>";
            using (var trading = new TradingAnswer(expired))
            {
                KeBayConsts.TradingApiUrl = trading.Url;
                // An HTTP 200 answer whose Ack is Failure makes the call return false.
                Assert.False(_ke.GetDiscountProfiles_New());
            }
            // The failed call leaves the entry saved by the first call unchanged.
            Assert.Equal("Cards (0.50)", _ke.DictionnaryMan.getValFromKey(list, "5001"));
        }

        [Fact]
        public void GetOrdersNew_PaidEbayOrder_BecomesALocalOrderWithItsCardsSold()
        {
            // Search and comm are opened first because DBManager.OpenDatabase takes them both. The
            // eBay database is opened last, and the finally block closes all four in reverse
            // order.
            var search = new CardSearch(_km.FTSFile, "pw");
            search.OpenDatabase();
            var comm = new CommDBManager(_km.CommFile, "pw");
            comm.OpenDatabase(true, _km);
            var db = new DBManager(_km);
            db.OpenDatabase(search, comm, true);
            var ebay = new eBayDB(_km.EbayFile, "pw");
            ebay.OpenDatabase(true, _km);
            try
            {
                // NewCard(0) leaves the id to InsertCard. Its return value is the id that the
                // order SKUs must carry.
                Card card = NewCard(0);
                card.storeBox.SBLocation = "JB-A-1-2-C";
                int id = db.kdbCards.InsertCard(card, "2024\\0101", null);
                // a second card sold in euros, a currency with no saved rate
                Card euroCard = NewCard(0);
                euroCard.storeBox.SBLocation = "JB-A-1-2-C";
                int euroId = db.kdbCards.InsertCard(euroCard, "2024\\0101", null);
                // Both cards are saved as FIXED listings under the item ids that the orders below
                // name.
                ebay.SaveEbayData(new[] { new eBayCard(card, "110000000042") { _eB_uuid = Guid.NewGuid(), status = "FIXED" },
                    new eBayCard(euroCard, "110000000043") { _eB_uuid = Guid.NewGuid(), status = "FIXED" } }, false, new EBTitleManager(_ke.iniEbay), null);

                // Builds the XML of one paid order with one transaction and no shipped time. Its
                // SKU ends in KRZ= and the card id in hex, and every amount is in the currency
                // given.
                string Sold(string orderId, string cur, string itemId, int dbId) => "<Order><OrderID>" + orderId + "</OrderID><AdjustmentAmount currencyID=\"" + cur + "\">0.0</AdjustmentAmount>"
                    + "<CheckoutStatus><LastModifiedTime>2024-05-02T10:00:00.000Z</LastModifiedTime><PaymentMethod>PayPal</PaymentMethod><Status>Complete</Status></CheckoutStatus>"
                    + "<ShippingServiceSelected><ShippingService>CA_PostLettermail</ShippingService></ShippingServiceSelected>"
                    + "<Subtotal currencyID=\"" + cur + "\">13.33</Subtotal><Total currencyID=\"" + cur + "\">16.00</Total>"
                    + "<TransactionArray><Transaction><Item><ItemID>" + itemId + "</ItemID><SKU>" + card.storeBox.ToStringNiceP() + " KRZ=" + dbId.ToString("X") + "</SKU></Item>"
                    + "<TransactionID>9001</TransactionID><TransactionPrice currencyID=\"" + cur + "\">13.33</TransactionPrice></Transaction></TransactionArray>"
                    + "<BuyerUserID>puck_fan</BuyerUserID><PaidTime>2024-05-02T09:59:00.000Z</PaidTime>"
                    + "<ShippingAddress><Name>Jean Tremblay</Name><Street1>12 rue Principale</Street1><CityName>Laval</CityName><StateOrProvince>QC</StateOrProvince>"
                    + "<Country>CA</Country><PostalCode>H7A 1A1</PostalCode></ShippingAddress><CreatedTime>2024-05-02T09:58:00.000Z</CreatedTime></Order>";
                // Both orders fit on one page, so a single GetOrders call is expected.
                string answer = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><GetOrdersResponse xmlns=\"urn:ebay:apis:eBLBaseComponents\"><Ack>Success</Ack>"
                    + "<PaginationResult><TotalNumberOfPages>1</TotalNumberOfPages><TotalNumberOfEntries>2</TotalNumberOfEntries></PaginationResult>"
                    + "<OrderArray>" + Sold("24-11111-22222", "CAD", "110000000042", id) + Sold("24-33333-44444", "EUR", "110000000043", euroId) + "</OrderArray>"
                    + "</GetOrdersResponse>";
                using (var trading = new TradingAnswer(answer))
                {
                    KeBayConsts.TradingApiUrl = trading.Url;
                    // Asks for orders from the last hour. The eBayComm is built over an MCComm on
                    // the same databases that the assertions read.
                    _ke.GetOrders_New(DateTime.UtcNow.AddHours(-1), new eBayComm(new MCComm(_km, _seller, db, comm, ebay), _ke));
                    Assert.Equal("GetOrders", trading.CallName);
                }

                // The local invoice is EB: followed by eBay's order id.
                Order order = db.kdbOrders.GetOrderFromInvoice("EB:24-11111-22222");
                Assert.Equal("puck_fan", order.wo.buyerUsername);
                Assert.Equal("Jean Tremblay", order.wo.buyerFullName);
                Assert.Equal("Laval", order.wo.shippingAddress.city);
                Assert.Equal("CA", order.wo.shippingAddress.countryCode);
                Assert.True(order.wo.isPaid && order.wo.isPayPal && !order.wo.isShipped);
                // CAD amounts back in USD at 1.3333
                Assert.Equal(12.00m, Math.Round(order.wo.totalAmount, 2));
                // 2.00 matches the 2.67 CAD between Total and Subtotal at the same rate, which is
                // 2.0026.
                Assert.Equal(2.00m, Math.Round(order.wo.shippingCost, 2));
                Assert.Equal(card.guid, order.wo.lineItems.Single().cardId);
                // The matched card is marked sold in the cards database.
                Assert.Equal(CardStatuses.CS_SLD, db.kdbCards.GetCardFromId(id).SaleStatus);

                // no saved EUR rate: the amounts are kept as they are
                Order euroOrder = db.kdbOrders.GetOrderFromInvoice("EB:24-33333-44444");
                // The euro order is still recorded, even though its currency has no rate in
                // ebmap.ini.
                Assert.NotNull(euroOrder);
                Assert.Equal(13.33m, Math.Round(euroOrder.wo.lineItems.Single(l => l.cardId == euroCard.guid).amount, 2));
                Assert.Equal(16.00m, Math.Round(euroOrder.wo.totalAmount, 2));
            }
            finally
            {
                // Closing happens in the finally block, so a failed assertion still releases the
                // database files.
                ebay.CloseDatabase();
                db.CloseDatabase();
                comm.CloseDatabase();
                search.CloseDatabase();
            }
        }
    }

    /// <summary>
    /// The Trading API's answers, served on 127.0.0.1 by the test: one to each call in turn, the
    /// last one to every call after.
    /// </summary>
    internal sealed class TradingAnswer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        public string Url { get; }
        public string CallName { get; private set; }

        /// <summary>
        /// Takes one or more answers. The last answer is repeated for every call beyond the list.
        /// </summary>
        public TradingAnswer(params string[] answers)
        {
            // Port 0 lets the system pick a free port. The TcpListener is stopped right away so
            // that the HttpListener can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Url = "http://127.0.0.1:" + port + "/ws/api.dll";
            // The prefix covers the whole host, so any path on the port reaches the listener. Url
            // adds the Trading API path to it.
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            // Counts the calls served. Only the serving thread changes it.
            int calls = 0;
            // A background thread serves one request at a time and does not keep the test process
            // alive.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        // Blocks until a request arrives. Once Dispose closes the listener, this
                        // throws, and the catches below end the thread.
                        HttpListenerContext ctx = _listener.GetContext();
                        // Only the name of the most recent call is kept.
                        CallName = ctx.Request.Headers["X-EBAY-API-CALL-NAME"];
                        // With two answers, calls 0 and 1 get answers 0 and 1, and call 2 and
                        // every later call get answer 1 again.
                        byte[] body = Encoding.UTF8.GetBytes(answers[Math.Min(calls++, answers.Length - 1)]);
                        ctx.Response.ContentType = "text/xml";
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                }
                catch (HttpListenerException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Closing the listener is what ends the serving thread.
        /// </summary>
        public void Dispose() => _listener.Close();
    }
}
