/*
 * Drives MCMain's setup, message, offer and documentation-group screens against a local web server
 * created for each test. The checks cover what the server's accounts hold and what the local
 * database and settings keep. The constructor points the process-wide data folder, dashboard URL
 * and web base address at a new temp folder and that server before building MCMain; Dispose closes
 * the forms, MCMain, the database and the server, then puts those settings back. Private screen
 * members are reached by reflection through F and Call. Each screen action runs inside InLoop so
 * its awaits queue on Loop; Pump then runs that queue and the window messages until a condition
 * holds or 30 seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using PelritixLib.HttpClientService;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Xunit;

namespace Valrovex.Tests
{
    /// <summary>
    /// The screens that talk to the program's web server, on MCMain over a new temporary data
    /// folder, against the web stand-in: store setup, messages, offers, documentation groups.
    /// </summary>
    // The data folder and the web server's address are process-wide settings: these tests run
    // apart from the others, with the card screens (under Mono the forms' context posts to one thread).
    [Collection("CardScreens")]
    public class SetupScreensTests : IDisposable, IClassFixture<IconFontFixture>
    {
        /// <summary>
        /// Account added to the local server in the constructor; SignIn and the login step use the
        /// same pair.
        /// </summary>
        private const string Email = "seller@example.com", Pw = "secret";
        /// <summary>
        /// xUnit builds one instance per test, so each test gets its own folder; Dispose deletes
        /// it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-setup-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Created per test instance rather than shared through a class fixture, so accounts,
        /// offers and groups from one test do not reach the next.
        /// </summary>
        private readonly LocalServerFixture _srv = new LocalServerFixture();
        /// <summary>
        /// The address in effect before the test, kept so Dispose can restore the static
        /// WebConnection.BaseAddress.
        /// </summary>
        private readonly string _webUrl = WebConnection.BaseAddress;
        private readonly MCMain _mcMain;
        /// <summary>
        /// Every form opened through Show, disposed in Dispose before MCMain.
        /// </summary>
        private readonly List<Form> _forms = new List<Form>();
        private readonly Loop _loop = new Loop();

        /// <summary>The continuations posted by the screens' awaits, run by Pump on the test's thread.</summary>
        private class Loop : SynchronizationContext
        {
            /// <summary>
            /// A concurrent queue, because an await's continuation can be posted from whichever
            /// thread completed the awaited task while Run drains on the test thread.
            /// </summary>
            private readonly System.Collections.Concurrent.ConcurrentQueue<Tuple<SendOrPostCallback, object>> _posted = new System.Collections.Concurrent.ConcurrentQueue<Tuple<SendOrPostCallback, object>>();
            /// <summary>
            /// Post only queues the callback; nothing runs until Run, so continuations always run
            /// on the pumping test thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue(Tuple.Create(d, state));
            /// <summary>
            /// Drains until the queue is empty, including continuations posted by the ones it runs,
            /// so one call can carry an async method through several awaits that are already
            /// complete.
            /// </summary>
            public void Run()
            {
                while (_posted.TryDequeue(out var p)) p.Item1(p.Item2);
            }
        }

        /// <summary>
        /// The settings and base address are set before ValrovexMain and MCMain are created, so
        /// both see the temp folder and local server from the start. The seller's account exists on
        /// the server, but MCMain holds no credentials until SignIn.
        /// </summary>
        public SetupScreensTests()
        {
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, _srv.BaseUrl + "dashboard/");
            WebConnection.BaseAddress = _srv.BaseUrl + "web/";
            _srv.Server.Web.AddAccount(Email, Pw);
            _mcMain = new MCMain(new ValrovexMain("Pelritix", "Tests"));
        }

        /// <summary>
        /// Forms are disposed before the MCMain they use. The database is closed before the folder
        /// is deleted, since an open database file could keep Directory.Delete from removing it.
        /// Settings are reset so later test classes see their defaults.
        /// </summary>
        public void Dispose()
        {
            foreach (Form f in _forms) f.Dispose();
            _mcMain.Dispose();
            _mcMain.dbMan.CloseDatabase();
            WebConnection.BaseAddress = _webUrl;
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            Environment.SetEnvironmentVariable(ApiCallService.SettingDashboardUrl, null);
            _srv.Dispose();
            // Any delete error is ignored; the folder then stays in the temp directory.
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// Sets the credentials on the seller and makes a WebRealTime for them without calling the
        /// server; tests that need a live connection call ConnectToWebServer through Wait.
        /// </summary>
        private void SignIn()
        {
            _mcMain.seller.AccountEmail = Email;
            _mcMain.seller.AccountPassword = Pw;
            _mcMain.wrt = new WebRealTime(Email, Pw);
        }

        /// <summary>
        /// Runs a screen's action with the loop as the thread's context, so that its awaits go on
        /// in Pump (Mono's forms put back their own context, whose posts go to the first thread
        /// that made one); the thread's context is then put back as it was.
        /// </summary>
        private T InLoop<T>(Func<T> action)
        {
            // The previous context is restored in finally, even if action throws. Continuations
            // that action already captured keep _loop and still reach Pump.
            SynchronizationContext prev = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_loop);
            try { return action(); }
            finally { SynchronizationContext.SetSynchronizationContext(prev); }
        }

        /// <summary>
        /// The form is tracked before Show, so Dispose frees it even if Show throws; Show runs in
        /// the loop so Load handlers' awaits continue in Pump.
        /// </summary>
        private T Show<T>(T f) where T : Form
        {
            _forms.Add(f);
            InLoop(() => { f.Show(); return f; });
            return f;
        }

        /// <summary>
        /// Reads a private instance field by name. GetField gives null for an unknown name, so a
        /// renamed field surfaces here as a NullReferenceException.
        /// </summary>
        private static T F<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Invokes a private instance method by name inside the loop; whatever it returns,
        /// including a Task from an async handler, comes back as object and is not awaited.
        /// </summary>
        private object Call(object o, string method, params object[] args) => InLoop(() => o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args));

        /// <summary>Runs the window messages (the forms' awaits and timers) until done holds.</summary>
        private void Pump(Func<bool> done)
        {
            // Each pass runs the queued continuations, then Application.DoEvents for timers and
            // window messages, both under _loop so new awaits stay on it. The final assert fails
            // the test if 30 seconds pass first.
            var sw = Stopwatch.StartNew();
            while (!done() && sw.Elapsed < TimeSpan.FromSeconds(30))
            {
                InLoop(() => { _loop.Run(); Application.DoEvents(); return 0; });
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        private T Wait<T>(Func<Task<T>> start)
        {
            // Only the start runs inside InLoop; the rest of the task advances in Pump. Result
            // rethrows a faulted task's exception wrapped in an AggregateException.
            Task<T> t = InLoop(start);
            Pump(() => t.IsCompleted);
            return t.Result;
        }

        /// <summary>Answers every message box shown while it runs.</summary>
        private static System.Windows.Forms.Timer AnswerDialogs(DialogResult r)
        {
            // A WinForms timer ticks only while messages are pumped, by Pump or a modal dialog's
            // own loop. Every 50 ms it sets the result on each open form whose type is named
            // MessageBoxForm, which closes a modal one. Disposing the returned timer stops it.
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.GetType().Name == "MessageBoxForm") f.DialogResult = r;
            };
            t.Start();
            return t;
        }

        // ---- StartSetup

        /// <summary>Clicks a store step's header button, then fills its panel and validates it.</summary>
        private T Step<T>(Pelritix.StartSetup ss, string header) where T : Control
        {
            // The header button is passed as sender, as a real click on it would pass it; the
            // control then held in _bottomControl is returned cast to T.
            Call(ss, "kFabStore_Click", F<kFaButton>(ss, header), EventArgs.Empty);
            return F<T>(ss, "_bottomControl");
        }

        private void Validate(Pelritix.StartSetup ss)
        {
            kFaButton action = F<kFaButton>(ss, "kFaButAction");
            // Invoked with a null sender. Pump returns as soon as kFaButAction is enabled; if it
            // is not within 30 s the test fails.
            Call(ss, "kFaButton1_Click", null, EventArgs.Empty);
            Pump(() => action.Enabled);
        }

        [Fact]
        public void StoreSteps_AreSavedOnTheServerAndInSeller_EachStepGivingItsCreditsOnce()
        {
            SignIn();
            Pelritix.StartSetup ss = Show(new Pelritix.StartSetup(_mcMain));
            // Signed in beforehand, the screen opens on the store steps rather than the login.
            Assert.Equal("StoreSetup", F<string>(ss, "_action"));

            StoreName sn = Step<StoreName>(ss, "kFabStoreName");
            ((TextBox)sn.Controls["txtStoreName"]).Text = "Hockey Corner";
            sn.StoreAbout = "Vintage hockey cards";
            Validate(ss);

            ShippingCost sc = Step<ShippingCost>(ss, "kFabShipping");
            ((DataGridView)sc.Controls["grdCharges"])[1, 0].Value = "2.50";
            Validate(ss);
            Validate(ss);

            // A rule typed cell after cell into the grid's new row, as the user adds one.
            AcceptDecline ad = Step<AcceptDecline>(ss, "kFabAutoAnswers");
            ad.UseAutoRules = true;
            DataGridView rules = (DataGridView)ad.Controls["grdRules"];
            // Four values typed into columns 0 to 3 of row 0. The asserts read 80 back as
            // AutoAcceptPercent and 60 as txtPcntDecline.
            string[] typed = { "10", "50", "60", "80" };
            for (int i = 0; i < typed.Length; i++)
            {
                // Each cell is made current and put in edit mode before its text is set, as a user
                // moving along the new row would do.
                rules.CurrentCell = rules[i, 0];
                rules.BeginEdit(false);
                rules.EditingControl.Text = typed[i];
            }
            Validate(ss);

            // Checks the server's saved store JSON first. A Seller read afresh from km must then
            // hold the same values, so they must have been persisted and not only kept on
            // _mcMain.seller.
            JObject store = _srv.Server.Web.GetAccount(Email).Store;
            Assert.Equal(80m, (decimal)store["autoanswers"]["Rules"].Single()["AutoAcceptPercent"]);
            Assert.Equal("Hockey Corner", (string)store["name"]);
            Assert.Equal("Vintage hockey cards", (string)store["description"]);
            Assert.Equal(2.5m, (decimal)store["shipping"]["National"]["Standard"]);
            var saved = new Seller(_mcMain.km);
            Assert.Equal("Hockey Corner", saved.StoreName);
            Assert.Equal((string)store["url"], saved.StoreUrl);
            Assert.Equal(StepStoreValid.STORENAME | StepStoreValid.SHIPPING | StepStoreValid.AUTOANSWER, saved.StoreValid);
            Assert.Equal(2.5, saved.ShipCharges[0].Standard);
            Assert.Equal("60", saved.AARules.Single().txtPcntDecline);
            // 140 credits for the three steps, counted once each even though the shipping step was
            // validated twice.
            Assert.Equal(140, saved.LocalCredits);
        }

        [Fact]
        public void LoginStep_SignsInAndGoesOnToTheStoreSteps_AlsoWhenTheJourneyScoreIsAlready40()
        {
            // Journey score preset to 40 in the setup section before the screen opens; the last
            // assert shows signing in leaves it at 40.
            _mcMain.km.Ini.Write(ResNames.I_SETUP, "KrcScore", "40");
            Pelritix.StartSetup ss = Show(new Pelritix.StartSetup(_mcMain));
            Validate(ss);
            Validate(ss);
            // Two validations from the start, with no one signed in, bring the screen to the Email
            // action.
            Assert.Equal("Email", F<string>(ss, "_action"));
            Login login = F<Login>(ss, "_bottomControl");
            login.Account = Email;
            ((TextBox)login.Controls["txtPassword"]).Text = "wrong";
            // A wrong password keeps the screen on the Email action and stores no account email on
            // the seller.
            Validate(ss);
            Assert.Equal("Email", F<string>(ss, "_action"));
            Assert.True(string.IsNullOrEmpty(_mcMain.seller.AccountEmail));

            ((TextBox)login.Controls["txtPassword"]).Text = Pw;
            Validate(ss);
            Assert.Equal("StoreSetup", F<string>(ss, "_action"));
            // Read from a fresh Seller, so the email must have been saved to the settings.
            Assert.Equal(Email, new Seller(_mcMain.km).AccountEmail);
            Assert.Equal(40, _mcMain.km.Ini.ReadInt(ResNames.I_SETUP, "KrcScore", 0));
        }

        // ---- messages

        [Fact]
        public void ProcessInComm_SavesTheGroupReadyMessage_WhichMsgCenterShowsReadsAndArchives()
        {
            SignIn();
            // A finished group saved locally, with an incoming comm task of code WG for its id;
            // ProcessInComm must turn it into an unread message.
            var dg = new DocGroups { Description = "Hockey 1990 box", CardIds = new List<string>(), Status = DocGroupStatus.Done, Type = "FBS" };
            _mcMain.dbMan.kdbDocGroups.CreateNewDocGroup(dg, false);
            _mcMain.commDbMan.SaveInComm(dg.Id, "WG");

            // Started under the loop; the pump waits until no incoming tasks remain.
            InLoop(() => { _mcMain.ProcessInComm(null); return 0; });
            Pump(() => _mcMain.commDbMan.GetInCommTasks().Length == 0);
            Assert.True(_mcMain.commDbMan.IsThereUnreadMessages());

            MsgCenter mc = Show(new MsgCenter(_mcMain));
            // Showing message 0 marks it read, so no unread message is left.
            Assert.Contains("Hockey 1990 box", mc.ShowMessage(0));
            Assert.False(_mcMain.commDbMan.IsThereUnreadMessages());
            // ArchiveSelected acts on the selected grid rows, so row 0 is selected first.
            F<DataGridView>(mc, "grdMessages").Rows[0].Selected = true;
            mc.ArchiveSelected();
            Assert.Empty(_mcMain.commDbMan.GetServerMessages());
        }

        // ---- offers

        private Card InsertCard(string description)
        {
            // The two cards differ only in description; both are RDY and in the same storage box.
            var c = new Card { category = "Hockey", year = 1990, product = "Upper Deck", description = description };
            c.storeBox = new StorageBox { SBLocation = "HK-A-1-1-A" };
            c.SaleStatus = CardStatuses.RDY;
            _mcMain.dbMan.kdbCards.InsertCard(c, "2024", null);
            return c;
        }

        [Fact]
        public void ManOffers_AcceptsAnOfferAndDeclinesAnother_OnTheServer()
        {
            SignIn();
            Guid buyer = _srv.Server.Web.AddAccount("buyer@example.com", "x").Id;
            Card a = InsertCard("Wayne Gretzky"), b = InsertCard("Mario Lemieux");
            // Offers of 120 and 45 on the two cards, both from the same buyer account.
            _srv.Server.Web.AddOffer(Email, Guid.NewGuid(), a.guid, buyer, 120m);
            _srv.Server.Web.AddOffer(Email, Guid.Empty, b.guid, buyer, 45m);

            ManOffers mo = Show(new ManOffers(_mcMain));
            // Waits until both cards' offer rows have loaded from the server.
            Pump(() => mo.CardOffersShown.Count() == 2);
            // The offer rows' own Accept and Decline buttons, clicked.
            Action<Guid, string> click = (card, button) => InLoop(() =>
            {
                // Finds the row by card guid, takes its first offer and clicks its private button
                // through PerformClick, inside the loop so the handler's awaits run in Pump.
                F<kFaButton>(mo.CardOffersShown.Single(co => co.GetCardGuid() == card).getFirstOffer(), button).button.PerformClick();
                return 0;
            });
            click(a.guid, "btnAccept");
            // Each pump waits for both the server status and the row leaving the screen.
            Pump(() => _srv.Server.Web.OfferStatus(a.guid, buyer) == "ACCEPTED" && mo.CardOffersShown.Count() == 1);
            click(b.guid, "btnDecline");
            Pump(() => _srv.Server.Web.OfferStatus(b.guid, buyer) == "DECLINED" && !mo.CardOffersShown.Any());
        }

        // ---- documentation groups

        [Fact]
        public void DocGroup_LockedByTheDocumenter_DocumentedThenApprovedByTheAdmin()
        {
            SignIn();
            _srv.Server.Web.AddAccount("vendor@example.com", "v");
            Guid id = _srv.Server.Web.AddDocGroup("vendor@example.com", "Hockey 1990 box", new[] { Guid.NewGuid() });

            DocGroupManager dgm = Show(new DocGroupManager(_mcMain));
            // Waits for the group list to load with no refresh running and the vendor's name
            // filled in; ?. covers the list not yet created.
            Pump(() => F<SortableBindingList<DocGroups>>(dgm, "_docGrp2Doc")?.Count == 1 && F<bool>(dgm, "_doingRefresh") == false
                && F<SortableBindingList<DocGroups>>(dgm, "_docGrp2Doc")[0].SellerName == "vendor@example.com");
            DataGridView undoc = F<DataGridView>(dgm, "grdUndocGrp");
            // Making row 0 current picks the group that ActionLockGroup acts on.
            undoc.CurrentCell = undoc[1, 0];
            Call(dgm, "ActionLockGroup");
            Pump(() => F<SortableBindingList<DocGroups>>(dgm, "_docMyGroups").Count == 1);
            Assert.Equal("LOCK", _srv.Server.Web.GroupStatus(id));
            // The lock must show both on the server and in the local copy.
            Assert.Equal(DocGroupStatus.Lock, _mcMain.dbMan.kdbDocGroups.GetDocGroup(id, true).Status);

            // The documented group, as the comm service leaves it once its cards are sent.
            Assert.True(Wait(() => _mcMain.wrt.ConnectToWebServer(Email, Pw, _mcMain.seller)));
            Assert.True(_mcMain.wrt.ChangeDocGroupStatus(id, "DONE"));
            DocGroups local = _mcMain.dbMan.kdbDocGroups.GetDocGroup(id, true);
            local.Status = DocGroupStatus.Done;
            _mcMain.dbMan.kdbDocGroups.UpdateGroupStatus(local, true);

            AdminDocGroup adm = Show(new AdminDocGroup(_mcMain));
            Call(adm, "ActionRefresh");
            Pump(() => F<SortableBindingList<DocGroups>>(adm, "_docAllGroups")?.Count == 1);
            DataGridView all = F<DataGridView>(adm, "grdAllGrp");
            all.CurrentCell = all[1, 0];
            all.Rows[0].Selected = true;
            // Approve asks for confirmation; the timer answers Yes and stops when the using block
            // ends.
            using (AnswerDialogs(DialogResult.Yes))
            {
                Call(adm, "Approve");
                // Approval leaves the group APPR on the server and removes the local copy.
                Pump(() => _srv.Server.Web.GroupStatus(id) == "APPR" && _mcMain.dbMan.kdbDocGroups.GetDocGroup(id, true) == null);
            }
        }

        [Fact]
        public void DocGroupManager_DoneGroup_WithACardMissingLocally_QueuesNothing()
        {
            SignIn();
            _srv.Server.Web.AddAccount("vendor@example.com", "v");
            Guid id = _srv.Server.Web.AddDocGroup("vendor@example.com", "Hockey 1990 box", new[] { Guid.NewGuid() });
            Assert.True(Wait(() => _mcMain.wrt.ConnectToWebServer(Email, Pw, _mcMain.seller)));
            // Connected and locked directly, without the screens.
            Assert.True(Wait(() => _mcMain.wrt.LockGroup(id)));
            // Its images loaded, its one card missing here: none documented, none left to document.
            var dg = new DocGroups { Id = id, Description = "Hockey 1990 box", Type = "KDS", Status = DocGroupStatus.Images + "100", NbCards = 1, CardIds = new List<string> { Guid.NewGuid().ToString() } };
            _mcMain.dbMan.kdbDocGroups.CreateNewDocGroup(dg, true);

            DocGroupManager dgm = Show(new DocGroupManager(_mcMain));
            Pump(() => F<SortableBindingList<DocGroups>>(dgm, "_docMyGroups")?.Count == 1);
            DataGridView mine = F<DataGridView>(dgm, "grdYourGrp");
            mine.CurrentCell = mine[1, 0];
            // OK answers any message box shown; afterwards the comm database must hold no queued
            // guid.
            using (AnswerDialogs(DialogResult.OK))
                Call(dgm, "ActionDoneGroup");
            Assert.Empty(_mcMain.commDbMan.GetAllGuids());
        }

        [Fact]
        public void AdminDocGroup_QCErrorsGroupWithNoLocalCard_OpensNoEditor()
        {
            SignIn();
            _srv.Server.Web.AddAccount("vendor@example.com", "v");
            Guid id = _srv.Server.Web.AddDocGroup("vendor@example.com", "Hockey 1990 box", new[] { Guid.NewGuid() });
            Assert.True(Wait(() => _mcMain.wrt.ConnectToWebServer(Email, Pw, _mcMain.seller)));
            // DONE on the server, while the local copy saved next is QCErrors; the admin list must
            // show the local status.
            Assert.True(_mcMain.wrt.ChangeDocGroupStatus(id, "DONE"));
            // The errors found locally, on cards no longer here.
            _mcMain.dbMan.kdbDocGroups.CreateNewDocGroup(new DocGroups { Id = id, Description = "Hockey 1990 box", Type = "KDS", Status = DocGroupStatus.QCErrors, CardIds = new List<string> { Guid.NewGuid().ToString() } }, true);

            AdminDocGroup adm = Show(new AdminDocGroup(_mcMain));
            Call(adm, "ActionRefresh");
            Pump(() => F<SortableBindingList<DocGroups>>(adm, "_docAllGroups")?.Count == 1);
            Assert.Equal(DocGroupStatus.QCErrors, F<SortableBindingList<DocGroups>>(adm, "_docAllGroups")[0].Status);
            DataGridView all = F<DataGridView>(adm, "grdAllGrp");
            all.CurrentCell = all[1, 0];
            Call(adm, "EditGroup");
            // With none of the group's cards stored locally, EditGroup must leave no CardEdit
            // window open.
            Assert.Empty(Application.OpenForms.OfType<CardEdit>());
        }

        [Fact]
        public void DemandeKDS_IsRefusedWithoutProAndWithoutCredits()
        {
            SignIn();
            var cards = new List<Card> { new Card { category = "Hockey", SaleStatus = "ASK" } };
            using (var dlg = new DemandeKDS(_mcMain, 3, 1, cards))
            {
                // With no pro product, the OK button carries the kFabNeedBelvonoPro text.
                Assert.Equal("kFabNeedBelvonoPro", F<kFaButton>(dlg, "kFabOk").Text);
            }

            // A KZPROE product valid for 30 more days and 5 credits on the server; the dialog asks
            // 11, so OK must not close it with OK and the 5 credits stay.
            _mcMain.seller.webProducts.AddAndUpdate(new List<WebProduct> { new WebProduct { productId = "KZPROE", expiration = DateTimeOffset.UtcNow.Date.AddDays(30) } });
            _srv.Server.Web.GetAccount(Email).Credits = 5;
            using (var dlg = Show(new DemandeKDS(_mcMain, 3, 1, cards)))
            using (AnswerDialogs(DialogResult.OK))
            {
                Assert.Equal(11, dlg.TotalCreditsRequired);
                Call(dlg, "kFabOk_Click", null, EventArgs.Empty);
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
            }
            Assert.Equal(5, _srv.Server.Web.GetAccount(Email).Credits);
        }
    }
}
