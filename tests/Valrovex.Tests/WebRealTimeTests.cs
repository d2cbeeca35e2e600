/*
 * Exercises WebRealTime against the local web server provided by LocalServerFixture. Each test
 * creates accounts, products, offers, orders or document groups through the server's resource
 * object _web, calls the client, then checks the client's return values, GetLastError and the
 * server-side state. The constructor points the static WebConnection.BaseAddress at the fixture's
 * web path, and NewUser's unique names keep tests from sharing accounts. Tests that need a Seller
 * build it on a temporary data folder, which Dispose removes after clearing the environment
 * variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Valrovex.CommLib;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    /// <summary>WebRealTime, the program's client of its web server, against the stand-in.</summary>
    public class WebRealTimeTests : IClassFixture<LocalServerFixture>, IDisposable
    {
        private readonly LocalServer.WebServerResources _web;
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-web-" + Guid.NewGuid().ToString("N"));

        public WebRealTimeTests(LocalServerFixture server)
        {
            // BaseAddress is static, so every client created afterwards uses this address; each
            // test instance sets the same value.
            WebConnection.BaseAddress = server.BaseUrl + "web/";
            _web = server.Server.Web;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// The prefix user plus the first 8 hex digits of a new guid gives a 12-character name that
        /// no other test will reuse.
        /// </summary>
        private static string NewUser() => "user" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Creates the account on the server with password pw and the given credits, then requires
        /// the client's connect to succeed; no Seller is passed.
        /// </summary>
        private async Task<WebRealTime> SignedIn(string user, int credits = 0)
        {
            _web.AddAccount(user, "pw", credits);
            var wrt = new WebRealTime();
            Assert.True(await wrt.ConnectToWebServer(user, "pw", null));
            return wrt;
        }

        private Seller NewSeller()
        {
            // The variable stays set until Dispose clears it, so the Seller's ValrovexMain uses
            // _dir.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            return new Seller(new ValrovexMain("Pelritix", "WebTests"));
        }

        [Fact]
        public async Task Login_RightPasswordReadsTheAccount_WrongPasswordFails()
        {
            string user = NewUser();
            var wrt = await SignedIn(user);
            Assert.Equal(user, wrt.Account.accountName);

            // A wrong password must make connect return false and leave the client disconnected.
            var wrong = new WebRealTime();
            Assert.False(await wrong.ConnectToWebServer(user, "nope", null));
            Assert.False(wrong.IsConnected());
        }

        [Fact]
        public async Task MachineBinding_AnotherMachineAsksTheDailyCode_ThenRebinds()
        {
            string user = NewUser();
            var account = _web.AddAccount(user, "pw", 3);
            // The account is bound to one random guid while this machine's MachineGuid is replaced
            // by another, so the two never match.
            account.Evvavia = Guid.NewGuid();
            Guid thisMachine = Guid.NewGuid();
            // The machine id under HKLM in the 64-bit view is overwritten for this test; the
            // finally block restores the old value, or deletes the value if there was none.
            // Writing there needs rights to that key.
            var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64).CreateSubKey("SOFTWARE\\Microsoft\\Cryptography");
            object machineGuid = key.GetValue("MachineGuid");
            key.SetValue("MachineGuid", thisMachine.ToString());
            try
            {
                var seller = NewSeller();
                var wrt = new WebRealTime();
                // Connect is not awaited yet because it waits on a PasswordConfirm dialog; the
                // loop looks for that form every 50 ms for up to about ten seconds.
                Task<bool> connecting = wrt.ConnectToWebServer(user, "pw", seller);
                Form dialog = null;
                for (int i = 0; i < 200 && dialog == null; i++)
                {
                    Thread.Sleep(50);
                    dialog = Application.OpenForms.OfType<PasswordConfirm>().FirstOrDefault();
                }
                Assert.NotNull(dialog);
                // The dialog's controls are changed through Invoke, on the thread that owns the
                // form. The code typed is kds followed by the sum of the year minus 2000, the
                // month and the day.
                dialog.Invoke((Action)(() =>
                {
                    dialog.Controls["txtCode"].Text = "kds" + (DateTime.Now.Year - 2000 + DateTime.Now.Month + DateTime.Now.Day);
                    ((Button)dialog.Controls["btnOk"]).PerformClick();
                }));

                // After the code is confirmed, connect succeeds, the server account is rebound to
                // this machine's id and the seller receives the account's 3 credits.
                Assert.True(await connecting);
                Assert.Equal(thisMachine, account.Evvavia);
                Assert.Equal(3, seller.WebCredits);
            }
            finally
            {
                if (machineGuid != null) key.SetValue("MachineGuid", machineGuid);
                else key.DeleteValue("MachineGuid");
                key.Close();
            }
        }

        [Fact]
        public async Task PurchasedProducts_UnpaidUntilAProProductIsAdded()
        {
            string user = NewUser();
            var wrt = await SignedIn(user);
            var seller = NewSeller();

            // Reading the products succeeds even with none bought. HaveProProduct turns true only
            // after a KZPROE product expiring a month ahead is added.
            Assert.True(wrt.GetPurchasedProducts(seller));
            Assert.False(seller.webProducts.HaveProProduct());

            _web.AddProduct(user, new JObject { ["productId"] = "KZPROE", ["purchaseDate"] = DateTimeOffset.UtcNow, ["expiration"] = DateTimeOffset.UtcNow.AddMonths(1) });
            Assert.True(wrt.GetPurchasedProducts(seller));
            Assert.True(seller.webProducts.HaveProProduct());
        }

        [Fact]
        public async Task StoreName_SetThenTakenByAnotherSeller()
        {
            string name = "Maple Cards " + NewUser();
            var first = await SignedIn(NewUser());
            // The expected URL is the name lower-cased, with spaces turned into hyphens and
            // wrapped in double quotes; for example, Maple Cards userab12cd34 gives
            // "maple-cards-userab12cd34".
            Assert.Equal("\"" + name.ToLowerInvariant().Replace(' ', '-') + "\"", await first.GenerateStoreUrl(name));
            Assert.True(await first.SetStoreNameDesc(name, "Hockey cards since 1990"));

            var second = await SignedIn(NewUser());
            // A second account asking for the same name gets null and the error StAlreadyUse, and
            // cannot set that name.
            Assert.Null(await second.GenerateStoreUrl(name));
            Assert.Equal("StAlreadyUse", second.GetLastError);
            Assert.False(await second.SetStoreNameDesc(name, "mine"));
        }

        [Fact]
        public async Task DocGroup_LockedReadAndStatusUpdated()
        {
            string seller = NewUser();
            _web.AddAccount(seller, "pw");
            Guid card = Guid.NewGuid();
            // The group belongs to one seller account, and a different account does the
            // documenting.
            Guid grp = _web.AddDocGroup(seller, "Box 12", new[] { card });
            var doc = await SignedIn(NewUser());

            string token = null;
            Assert.Contains(doc.GetGroups2Document(ref token), g => g.groupId == grp && g.sellerUsername == seller);
            Assert.True(await doc.LockGroup(grp));
            Assert.Contains(await doc.GetMyLockedGroups(), g => g.groupId == grp && g.lockedOn != null);
            Assert.Equal(new[] { card }, (await doc.GetGroupDetails(grp)).CardIds);

            // APPR is refused while the group is undocumented. Setting DONE twice returns true
            // both times, but the second call leaves an error starting with Conflict, and the
            // server keeps DONE.
            Assert.False(doc.ChangeDocGroupStatus(grp, "APPR"));
            Assert.Equal("Group was not documented", doc.GetLastError);
            Assert.True(doc.ChangeDocGroupStatus(grp, "DONE"));
            Assert.True(doc.ChangeDocGroupStatus(grp, "DONE"));
            Assert.StartsWith("Conflict", doc.GetLastError);
            Assert.Equal("DONE", _web.GroupStatus(grp));

            var other = await SignedIn(NewUser());
            Assert.False(await other.LockGroup(grp));
            // IndexOf greater than 0 requires GroupAlreadyDocumented to appear in the error after
            // its first character.
            Assert.True(other.GetLastError.IndexOf("GroupAlreadyDocumented") > 0);
        }

        [Fact]
        public async Task Offers_ReadThenAcceptedAndDeclined_AnsweredOnlyOnce()
        {
            string user = NewUser();
            var wrt = await SignedIn(user);
            Guid card = Guid.NewGuid(), buyer1 = Guid.NewGuid(), buyer2 = Guid.NewGuid();
            // The two offers differ in their second argument, a new guid in one and Guid.Empty in
            // the other; both must come back from GetOffers and be answerable.
            _web.AddOffer(user, Guid.NewGuid(), card, buyer1, 12.50m);
            _web.AddOffer(user, Guid.Empty, card, buyer2, 10m);

            WebOffer[] offers = (await wrt.GetOffers()).offers;
            Assert.Equal(2, offers.Length);
            WebOffer withId = offers.Single(o => o.buyerAccountId == buyer1);
            Assert.Equal(12.50m, withId.amount);

            Assert.True(await wrt.OfferResponse(withId, true));
            Assert.True(await wrt.OfferResponse(offers.Single(o => o.buyerAccountId == buyer2), false));
            Assert.Equal("ACCEPTED", _web.OfferStatus(card, buyer1));
            Assert.Equal("DECLINED", _web.OfferStatus(card, buyer2));

            // A second answer to an already accepted offer fails with OfferNot, and no open offers
            // remain afterwards.
            Assert.False(await wrt.OfferResponse(withId, false));
            Assert.Equal("OfferNot", wrt.GetLastError);
            Assert.Empty((await wrt.GetOffers()).offers);
        }

        [Fact]
        public async Task OrderStatus_ShippedOnTheServer_UnknownOrderFails()
        {
            string user = NewUser();
            var wrt = await SignedIn(user);
            Guid orderId = Guid.NewGuid();
            // The order is stored on the server as paid with no line items. Marking it shipped
            // must set isShipped and leave isCancelled false, and updating an unknown order id
            // must fail.
            _web.AddOrder(user, JObject.FromObject(new WebOrder { orderId = orderId, buyerAccountId = Guid.NewGuid(), isPaid = true, lineItems = new WebOrderItems[0] }));

            var wo = new WebOrder { orderId = orderId, isPaid = true, isShipped = true, shippingDate = DateTimeOffset.UtcNow };
            Assert.True(await wrt.UpdateOrderStatus(wo));
            Assert.True((bool)_web.GetOrder(orderId)["isShipped"]);
            Assert.False((bool)_web.GetOrder(orderId)["isCancelled"]);

            Assert.False(await wrt.UpdateOrderStatus(new WebOrder { orderId = Guid.NewGuid(), isCancelled = true }));
        }

        [Fact]
        public async Task Credits_ReadThenDeducted_NotBeyondWhatIsLeft()
        {
            // Starting from 10 credits, deducting 4 leaves 6 on both the client and the seller.
            // Deducting 7 would go past the 6 left, so it fails and the count stays at 6.
            var wrt = await SignedIn(NewUser(), 10);
            var seller = NewSeller();

            Assert.Equal(10, wrt.GetAvailableCredits(seller));
            Assert.True(seller.WebCreditsValid);
            Assert.True(wrt.DeductCredits(4));
            Assert.Equal(6, wrt.GetAvailableCredits(seller));
            Assert.Equal(6, seller.WebCredits);
            Assert.False(wrt.DeductCredits(7));
            Assert.Equal(6, wrt.GetAvailableCredits(seller));
        }
    }
}
