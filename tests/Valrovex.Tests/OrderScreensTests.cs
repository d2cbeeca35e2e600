/*
 * Drives the orders, shipping, invoice, report and printing screens of MCMain by calling their
 * private fields and handlers through reflection. They run against a temporary data folder and a
 * local web server created for each test. The constructor points the process-wide data folder and
 * web address at these, adds the seller's account, signs in, and only then installs a Windows
 * Forms synchronization context, so that the screens' awaits resume in the messages Pump runs;
 * Dispose undoes each setting. Each test builds cards and orders with NewCard and NewOrder, then
 * opens a screen, invokes its handlers and checks the local database, the server's copy or the
 * rendered output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    // The data folder and the web server's address are process-wide settings: these tests run apart.
    [CollectionDefinition("OrderScreens", DisableParallelization = true)]
    public class OrderScreensCollection { }

    /// <summary>
    /// The orders, shipping and invoices screens on MCMain over a new temporary data folder, signed
    /// in to the web stand-in: mark shipped, the shipper's saved session, paid and cancelled
    /// invoices, the sales report, the archive per buyer, the printed invoice.
    /// </summary>
    [Collection("OrderScreens")]
    public class OrderScreensTests : IDisposable, IClassFixture<IconFontFixture>
    {
        /// <summary>
        /// One address serves both as the server account signed in to and as the account the server
        /// files each order under.
        /// </summary>
        private const string Email = "seller@example.com";
        /// <summary>
        /// xUnit creates a new instance of the class for each test, so every test gets its own
        /// folder here.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-orders-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Created per instance rather than through IClassFixture, so each test has a fresh server,
        /// which Dispose releases.
        /// </summary>
        private readonly LocalServerFixture _srv = new LocalServerFixture();
        /// <summary>
        /// Kept so that Dispose can put the process-wide address back for other tests.
        /// </summary>
        private readonly string _webUrl = WebConnection.BaseAddress;
        /// <summary>
        /// Captured before the constructor replaces the context; it is restored first in Dispose.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private readonly MCMain _mcMain;

        public OrderScreensTests()
        {
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            WebConnection.BaseAddress = _srv.BaseUrl + "web/";
            // The account must exist on the server before the sign-in below, whose failure fails
            // the test.
            _srv.Server.Web.AddAccount(Email, "pw");
            _mcMain = new MCMain(new ValrovexMain("Pelritix", "Tests"));
            // The wait with .Result happens before the Windows Forms context is installed. Under
            // that context, the continuation would be posted to a message loop that nothing pumps
            // during this wait.
            Assert.True(_mcMain.wrt.ConnectToWebServer(Email, "pw", null).Result);
            // The screens' awaits go on in the window messages that Pump runs, as in the program.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        }

        public void Dispose()
        {
            // Settings are undone in roughly the reverse order of the constructor. The folder
            // delete is best effort, and a failure such as a file still held open is ignored.
            SynchronizationContext.SetSynchronizationContext(_context);
            _mcMain.Dispose();
            // The database is closed after MCMain is disposed.
            _mcMain.dbMan.CloseDatabase();
            WebConnection.BaseAddress = _webUrl;
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            _srv.Dispose();
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a misspelt field ends in a
        /// NullReferenceException. A wrong T ends in an InvalidCastException.
        /// </summary>
        private static T F<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Exceptions thrown by the called method come back wrapped in a TargetInvocationException.
        /// </summary>
        private static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);

        /// <summary>
        /// Calls an event handler as a click would, with a null sender and empty arguments.
        /// </summary>
        private static void Click(object o, string handler) => Call(o, handler, null, EventArgs.Empty);

        /// <summary>Runs the window messages (the forms' awaits and timers) until done holds.</summary>
        private static void Pump(Func<bool> done)
        {
            // Polls every 10 ms for at most 30 seconds. The final Assert fails the test if done
            // never held, instead of letting it hang.
            var sw = Stopwatch.StartNew();
            while (!done() && sw.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>Answers each dialog of type name shown while it runs (a message box: Yes).</summary>
        private static System.Windows.Forms.Timer Answer(string name, Action<Form> answer)
        {
            // A Windows Forms timer ticks on the UI thread, including inside a modal dialog's own
            // message loop, so it can answer a dialog that blocks the tested code. The caller
            // disposes the timer to stop it.
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // The open forms are copied first, because answering a dialog can close it and
                // change the collection during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.GetType().Name == name) answer(f);
            };
            t.Start();
            return t;
        }

        private Card NewCard(string description, int position)
        {
            // Every card shares one box and differs only by description and position. Each is
            // marked sold before insertion.
            var c = new Card { category = "Hockey", quality = "A", year = 1990, product = "Upper Deck", description = description };
            c.storeBox = new StorageBox { SBLocation = "HK-A-1-1-A", position = position };
            c.SaleStatus = CardStatuses.SLD;
            _mcMain.dbMan.kdbCards.InsertCard(c, "2024", null);
            return c;
        }

        /// <summary>An order of the buyer, saved as the comm service saves it (and known to the web server); amounts 10, 20...</summary>
        private Order NewOrder(string origin, Guid buyer, DateTime date, bool paid, params Card[] cards)
        {
            // Amounts follow the card order: with two cards they are 10 and 20, so the subtotal is
            // 30 and, with 2.5 shipping, the total is 32.50. The invoice number joins the card
            // count and the day of the date. The username takes the first four characters of the
            // buyer's Guid.
            var wo = new WebOrder
            {
                orderId = Guid.NewGuid(), invoiceNumber = "INV-" + cards.Length + "-" + date.Day, orderDate = new DateTimeOffset(date, TimeSpan.Zero),
                buyerAccountId = buyer, buyerUsername = "buyer" + buyer.ToString().Substring(0, 4), buyerFullName = "Jean Tremblay",
                shippingAddress = new WebOrderShipping { addressLine1 = "12 rue Principale", city = "Laval", state = "QC", postalCode = "H7N 1A1", countryCode = "CA" },
                lineItems = cards.Select((c, i) => new WebOrderItems { cardId = c.guid, amount = 10 * (i + 1) }).ToArray(),
                shippingCost = 2.5m, isPaid = paid
            };
            wo.subTotal = wo.lineItems.Sum(l => l.amount);
            wo.totalAmount = wo.subTotal + wo.shippingCost;
            // The order is saved locally under its origin, then given to the server as JSON so
            // that the server can find it on later updates. The Order returned is read back from
            // the database.
            Assert.True(_mcMain.dbMan.kdbOrders.SaveOrderFromWeb(wo, origin));
            _srv.Server.Web.AddOrder(Email, JObject.FromObject(wo));
            return _mcMain.dbMan.kdbOrders.GetOrder(wo.orderId);
        }

        /// <summary>
        /// Joins the first two columns of each row of a query on the comm database with a space, so
        /// the query must select at least two columns.
        /// </summary>
        private List<string> Rows(string sql)
        {
            var rows = new List<string>();
            using (var cmd = new System.Data.SqlServerCe.SqlCeCommand(sql, _mcMain.commDbMan.SqlCnx))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) rows.Add(r.GetValue(0) + " " + r.GetValue(1));
            return rows;
        }

        [Fact]
        public void MarkShipped_TwoOrdersTogether_ShipsBothWithTheirCards_QueuesTheirMessages_AndLogsTheActivity()
        {
            Card a = NewCard("Gretzky", 1), b = NewCard("Lemieux", 2), c = NewCard("Orr", 3);
            // The two orders have different origins and are validated together in one dialog.
            Order own = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, a);
            Order ebay = NewOrder("EBAY", Guid.NewGuid(), DateTime.UtcNow, true, b, c);
            _mcMain.seller.StoreValid = StepStoreValid.ALL;

            using (var ms = new MarkShipped(_mcMain, new List<Order> { own, ebay }))
            using (Answer("MessageBoxForm", f => f.DialogResult = DialogResult.Yes))
            {
                // Of the two orders, exactly one FeedbackValrovex control is expected in the
                // panel.
                Assert.Single(F<FlowLayoutPanel>(ms, "flowLayoutPanel1").Controls.OfType<FeedbackValrovex>());
                // Any message box shown during validation is answered Yes by the timer above.
                Click(ms, "btnValidate_Click");
                Assert.Equal(DialogResult.OK, ms.DialogResult);
            }

            Order ownNow = _mcMain.dbMan.kdbOrders.GetOrder(own.wo.orderId);
            Assert.True(ownNow.wo.isShipped && _mcMain.dbMan.kdbOrders.GetOrder(ebay.wo.orderId).wo.isShipped);
            // Both ratings of the VALROVEX order are expected to end at 5.
            Assert.Equal(new[] { 5, 5 }, new[] { ownNow.RateFast, ownNow.RateEase });
            Assert.All(new[] { a, b, c }, x => Assert.Equal(CardStatuses.SHP, _mcMain.dbMan.kdbCards.GetCardFromGuid(x.guidTxt, false).SaleStatus));
            // One OS row for the VALROVEX order and one UC row for each card of the other order.
            // Both sides are sorted, because the query fixes no order.
            Assert.Equal(new[] { own.wo.orderId + " OS", b.guid + " UC", c.guid + " UC" }.OrderBy(s => s), Rows("select Guid, Genre from OutComm").OrderBy(s => s));
            // One activity row is expected, whose value is the count of cards shipped: 3.
            Assert.Equal(new[] { "SHIPCARDS 3" }, Rows("select LogKey, LogVal from Activities"));
        }

        [Fact]
        public void Shipper_LeftUnfinished_IsSavedInShipperDat_AndResumedInBoxOrderWithItsPlatesAndPicks()
        {
            // Positions are given out of order (a at 3, b at 1, c at 2) so the resume below can
            // show box order.
            Card a = NewCard("Gretzky", 3), b = NewCard("Lemieux", 1), c = NewCard("Orr", 2);
            Order first = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, a, b);
            Order second = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, c);
            var elems = new List<ShipElem> { new ShipElem(a, first) { ShippingPlate = 1 }, new ShipElem(b, first) { ShippingPlate = 1, Picked = true }, new ShipElem(c, second) { ShippingPlate = 2 } };
            string file = Path.Combine(_mcMain.km.AppDataFolder, "Shipper.dat");

            // Closing with the MDI reason leaves the session unfinished, and Shipper.dat is
            // written for it.
            using (var shipper = new Shipper(_mcMain, elems, 2))
                Call(shipper, "Shipper_FormClosing", null, new FormClosingEventArgs(CloseReason.MdiFormClosing, false));

            var resumed = new List<ShipElem>();
            // The count returned equals the 2 passed to the Shipper constructor.
            Assert.Equal(2, ShipElem.ReadCurrentShipper(_mcMain.dbMan, ref resumed, file));
            // Resumed by box position 1, 2, 3 (b, c, a). Each keeps its plate, read as vPlateNo,
            // and its Picked flag.
            Assert.Equal(new[] { "Lemieux 1 True", "Orr 2 False", "Gretzky 1 False" }, resumed.Select(e => e.card.description + " " + e.vPlateNo + " " + e.Picked));
            // The two cards of the first order point to one and the same Order instance after
            // resuming.
            Assert.Same(resumed[0].order, resumed[2].order);
            // A Shipper built from the resumed list shows all three cards in its grid.
            using (var shipper = new Shipper(_mcMain, resumed, 2))
                Assert.Equal(3, F<DataGridView>(shipper, "gridCards").Rows.Count);
        }

        [Fact]
        public void Shipper_InAWideWindow_HasItsActionButtonsWithinIt()
        {
            Card a = NewCard("Gretzky", 1);
            Order o = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, a);
            using (var shipper = new Shipper(_mcMain, new List<ShipElem> { new ShipElem(a, o) { ShippingPlate = 1 } }, 1) { ClientSize = new Size(1592, 940) })
            {
                shipper.PerformLayout();
                Control done = F<Control>(shipper, "btnDone");
                int right = done.Right;
                // Adds each container's Left up to the form, which turns the button's right edge
                // into form client coordinates.
                for (Control c = done.Parent; c != shipper; c = c.Parent) right += c.Left;
                // The right edge must lie between the button's own width, meaning a non-negative
                // left, and the client width.
                Assert.InRange(right, done.Width, shipper.ClientSize.Width);
            }
        }

        [Fact]
        public void Shipping_SelectedOrdersShippedMeanwhile_LeaveTheListOnRefresh()
        {
            Order[] orders = { NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, NewCard("Gretzky", 1)), NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, NewCard("Lemieux", 2)) };
            using (var shipping = new Shipping(_mcMain))
            {
                // The first refresh fills the grid, and every row is then selected before the
                // orders change.
                Call(shipping, "ToShipOrdersRefresh");
                var grid = F<DataGridView>(shipping, "gridToShip");
                grid.SelectAll();
                // The orders are marked shipped directly in the database, as another window would
                // do.
                foreach (Order o in orders) { o.wo.isShipped = true; o.wo.shippingDate = DateTime.UtcNow; _mcMain.dbMan.kdbOrders.UpdateOrder(o); }
                Call(shipping, "ToShipOrdersRefresh");
                // A refresh while they are selected must still drop them, leaving no rows.
                Assert.Equal(0, grid.RowCount);
            }
        }

        [Fact]
        public void Invoice_MarkedPaid_OrCancelled_WithItsNote_IsSavedHereAndOnTheServer()
        {
            Card a = NewCard("Gretzky", 1), b = NewCard("Lemieux", 2);
            Order paid = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, false, a);
            Order cancelled = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, false, b);

            // Both cases follow the same steps: mark through the button with a note typed in
            // ActionDetails, then save.
            foreach (var (order, button, note) in new[] { (paid, "btnPaid_Click", "cheque received"), (cancelled, "btnCancelBill_Click", "buyer asked") })
            {
                var inv = new InvoiceDetails(_mcMain, order);
                Call(inv, "ShowOrderData");
                // The timer fills the dialog's note and closes it with OK.
                using (Answer("ActionDetails", f => { F<TextBox>(f, "txtNote").Text = note; f.DialogResult = DialogResult.OK; }))
                    Click(inv, button);
                // Another window saves the order meanwhile: the status marked here is still sent.
                Call(inv, "kmf_InvocesChanged", this, new InvoicesChangedArgs(new[] { order.wo.orderId }));
                // Saving is asynchronous, so the test waits until BtnSave is disabled.
                Click(inv, "BtnSave_Click");
                Pump(() => !F<Control>(inv, "BtnSave").Enabled);
            }

            Order paidNow = _mcMain.dbMan.kdbOrders.GetOrder(paid.wo.orderId), cancelledNow = _mcMain.dbMan.kdbOrders.GetOrder(cancelled.wo.orderId);
            Assert.True(paidNow.wo.isPaid && !paidNow.wo.isCancelled);
            Assert.True(cancelledNow.wo.isCancelled && !cancelledNow.wo.isPaid);
            Assert.Equal("cheque received", paidNow.History.Single().Notes);
            Assert.Equal("buyer asked", cancelledNow.History.Single().Notes);
            // The server's copy of each order carries the flag too, not just the local one.
            Assert.True((bool)_srv.Server.Web.GetOrder(paid.wo.orderId)["isPaid"]);
            Assert.True((bool)_srv.Server.Web.GetOrder(cancelled.wo.orderId)["isCancelled"]);
        }

        /// <summary>The invoice of the order as a child of the main window, loaded (the main window itself is not shown).</summary>
        private InvoiceDetails OpenInvoice(KMainForm kmf, Order order)
        {
            // MdiParent is set before Load, so the handler runs with the form as a child of kmf.
            var inv = new InvoiceDetails(_mcMain, order) { MdiParent = kmf };
            Call(inv, "InvoiceDetails_Load", null, EventArgs.Empty);
            return inv;
        }

        [Fact]
        public void Invoice_SavedNoteEdited_WhileAnotherWindowSavesTheOrder_IsSavedWithTheEdit()
        {
            Order order = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, NewCard("Gretzky", 1));
            // A note already flagged as modified is stored, so the invoice opens with one history
            // row.
            order.History = new List<OrderHistory> { new OrderHistory { dt = DateTime.Now, Notes = "call the buyer", modified = true } };
            _mcMain.dbMan.kdbOrders.UpdateOrderNotes(order);
            var kmf = new KMainForm(_mcMain);
            InvoiceDetails inv = OpenInvoice(kmf, _mcMain.dbMan.kdbOrders.GetOrder(order.wo.orderId));

            // The user's edit of the note in the grid, then another window saves the order.
            F<Order>(inv, "_order").History[0].Notes = "buyer called back";
            // Column 2 of row 0 is the note cell, whose edit has just been written into the order.
            Call(inv, "gridNotes_CellEndEdit", null, new DataGridViewCellEventArgs(2, 0));
            // Tells the open invoices that this order changed, as another window's save would.
            kmf.InvoiceWhereChanged(kmf, new[] { order.wo.orderId });
            Click(inv, "BtnSave_Click");
            // The invoice disposes itself after the save here, and the test waits for that.
            Pump(() => inv.IsDisposed);

            Assert.Equal("buyer called back", _mcMain.dbMan.kdbOrders.GetOrder(order.wo.orderId).History.Single().Notes);
        }

        [Fact]
        public void Invoice_OfAValrovexOrder_HasEachRatingsStarsRightAfterItsLabel()
        {
            Order order = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, NewCard("Gretzky", 1));
            using (InvoiceDetails inv = OpenInvoice(new KMainForm(_mcMain), order))
            {
                Control lbFast = F<Control>(inv, "lbFast"), kStarFast = F<Control>(inv, "kStarFast"), lbEase = F<Control>(inv, "lbEase"), kStarEase = F<Control>(inv, "kStarEase");
                // The fast stars start at or after their label's right edge and before the ease
                // label.
                Assert.InRange(kStarFast.Left, lbFast.Right, lbEase.Left - 1);
                // The ease stars start at or after their own label's right edge.
                Assert.InRange(kStarEase.Left, lbEase.Right, int.MaxValue);
            }
        }

        [Fact]
        public void Invoice_OfAnEbayBuyer_ShowsTheBuyersEbayFeedbackScore()
        {
            Order order = NewOrder("EBAY", Guid.NewGuid(), DateTime.UtcNow, true, NewCard("Gretzky", 1));
            // TradingApiUrl is static, so it is kept and put back in finally for the other tests.
            string url = KeBayConsts.TradingApiUrl;
            // Serves the given XML as the answer to the Trading API call.
            using (var trading = new TradingAnswer("<GetFeedbackResponse xmlns=\"urn:ebay:apis:eBLBaseComponents\"><Ack>Success</Ack><FeedbackScore>42</FeedbackScore></GetFeedbackResponse>"))
            using (var inv = new InvoiceDetails(_mcMain, order))
            {
                KeBayConsts.TradingApiUrl = trading.Url;
                try
                {
                    Call(inv, "ShowOrderData");
                    Label rating = F<Label>(F<kRatedUser>(inv, "kRatedUser1"), "_rating");
                    // The score arrives asynchronously. The test waits until the label reads eBay
                    // (42).
                    Pump(() => rating.Text == "eBay (42)");
                    // The request the server received must name the GetFeedback call.
                    Assert.Equal("GetFeedback", trading.CallName);
                }
                finally { KeBayConsts.TradingApiUrl = url; }
            }
        }

        [Fact]
        public void SalesReport_ListsEachCardSoldInTheDateRange()
        {
            Card a = NewCard("Gretzky", 1), b = NewCard("Lemieux", 2), old = NewCard("Orr", 3);
            // One order is 3 days old with two cards; the other is 40 days old with one card.
            NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow.AddDays(-3), true, a, b);
            NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow.AddDays(-40), true, old);

            using (var report = new GenReport(_mcMain, new SalesReport(_mcMain)))
            {
                // A start date 10 days back includes the 3-day order and excludes the 40-day one.
                F<DateTimePicker>(report, "dtpFrom").Value = DateTime.Now.Date.AddDays(-10);
                Call(report, "Actions_Click", new Button { Name = "Refresh" }, EventArgs.Empty);
                DataGridView grid = F<DataGridView>(report, "grdReport");
                // Columns 0, 1 and 4 hold the guid, the title and the amount, which is 10 and 20
                // as NewOrder priced them.
                Assert.Equal(new[] { a.guidTxt + " " + a.Title() + " 10", b.guidTxt + " " + b.Title() + " 20" },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value + " " + r.Cells[4].Value));
            }
        }

        [Fact]
        public void OrdersArchives_PerBuyer_TotalsThePaidOrdersOfEachBuyer()
        {
            // A product valid for a month is added on the server and read into the seller before
            // the archives open.
            _srv.Server.Web.AddProduct(Email, new JObject { ["productId"] = "KZPROE", ["purchaseDate"] = DateTimeOffset.UtcNow, ["expiration"] = DateTimeOffset.UtcNow.AddMonths(1) });
            Assert.True(_mcMain.wrt.GetPurchasedProducts(_mcMain.seller));
            Guid jean = Guid.NewGuid(), marie = Guid.NewGuid();
            NewOrder("VALROVEX", jean, DateTime.UtcNow.AddDays(-2), true, NewCard("Gretzky", 1), NewCard("Lemieux", 2));
            NewOrder("VALROVEX", jean, DateTime.UtcNow.AddDays(-1), true, NewCard("Orr", 3));
            NewOrder("VALROVEX", marie, DateTime.UtcNow.AddDays(-1), false, NewCard("Roy", 4));

            using (var archives = new OrdersArchives(_mcMain))
            {
                Call(archives, "Actions_Click", new Button { Name = "Buyers" }, EventArgs.Empty);
                var buyers = ((IEnumerable<ClientOrders>)F<DataGridView>(archives, "grdAllOrders").DataSource).ToList();
                // The first buyer has two paid orders and three cards, totalling 10 + 20 + 2.5 +
                // 10 + 2.5 = 45.00. The second buyer's only order is unpaid, so that buyer's row
                // is all zeros.
                Assert.Equal(new[] { "2 3 45.00", "0 0 0.00" }, buyers.Select(b => b.nbOrders + " " + b.nbCards + " " + b.txttotal));
            }
        }

        [Fact]
        public void Invoice_PrintedToThePreview_ShowsItsTotals_EvenWhenACardOfTheOrderIsMissing()
        {
            Card a = NewCard("Gretzky", 1);
            // This card is never inserted, so the order refers to a card the database does not
            // have.
            var gone = new Card { description = "Sold elsewhere", storeBox = new StorageBox() };
            Order order = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, a, gone);

            using (var print = new CardsPrint(_mcMain, new List<Order> { order }) { printType = CardsPrintType.Invoice })
            {
                // The preview controller renders each printed page to an image instead of a
                // printer.
                var preview = new PreviewPrintController();
                print.printDocument.PrintController = preview;
                print.printDocument.Print();
                // The invoice must fit on exactly one page.
                PreviewPageInfo page = preview.GetPreviewPageInfo().Single();
                Assert.True(TotalsPrinted((Bitmap)page.Image));
            }
        }

        [Fact]
        public void InvoiceAndPackingSlip_PrintedToTheFile_HoldTheirRightColumn()
        {
            Order order = NewOrder("VALROVEX", Guid.NewGuid(), DateTime.UtcNow, true, NewCard("Gretzky", 1), NewCard("Lemieux", 2));
            Func<CardsPrintType, string> print = type =>
            {
                string file = Path.Combine(_dir, type + ".ps");
                using (var p = new CardsPrint(_mcMain, new List<Order> { order }) { printType = type })
                {
                    // Printing to a file keeps the page's PostScript text, which is searched
                    // below.
                    p.printDocument.PrinterSettings.PrintToFile = true;
                    p.printDocument.PrinterSettings.PrintFileName = file;
                    p.printDocument.Print();
                }
                // The PostScript's text runs ([(T)12(ext)]TJ), their glyphs joined: what lies off the page is not there.
                Func<string, string, IEnumerable<string>> all = (text, re) => System.Text.RegularExpressions.Regex.Matches(text, re,
                    System.Text.RegularExpressions.RegexOptions.Singleline).Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value);
                // Each TJ array becomes one run prefixed by a bar, with its parenthesised pieces
                // joined. A final bar closes the last run, and escaped characters keep their
                // backslash.
                return string.Concat(all(File.ReadAllText(file), @"\[([^\]]*)\]TJ").Select(run => "|" + string.Concat(all(run, @"\(((?:\\.|[^\\)])*)\)")))) + "|";
            };
            string invoice = print(CardsPrintType.Invoice), slip = print(CardsPrintType.PackingSlip);
            // Line amounts 10 and 20, subtotal 30, shipping 2.50 and total 32.50 must all be on
            // the page.
            Assert.All(new[] { "$ 10.00", "$ 20.00", "$ 30.00", "$ 2.50", "$ 32.50" }, a => Assert.Contains(a, invoice));
            Assert.Contains(order.wo.invoiceNumber, slip);
            // The slip must show the invoice number and the text Check.
            Assert.Contains("Check", slip);
        }

        /// <summary>
        /// Whether the invoice's last label (TOTAL, right-aligned at 3/4 of the page) has its amount
        /// beside it at the right margin.
        /// </summary>
        private static bool TotalsPrinted(Bitmap page)
        {
            // For an 850-pixel-wide page, labelEnd is 637 - 2 = 635 and right is 850 - 29 = 821.
            int labelEnd = (int)(page.Width * 0.75) - 2, right = page.Width - (int)(page.Width * 0.035);
            Func<int, int, bool> ink = (x, y) => page.GetPixel(x, y).GetBrightness() < 0.5f;
            // A label row has ink in the 20 pixels before labelEnd and none 8 pixels past it.
            Func<int, bool> labelRow = y => Enumerable.Range(labelEnd - 20, 20).Any(x => ink(x, y)) && !ink(labelEnd + 8, y);
            // The last such row going down the page. Last throws if no row matches.
            int lastLabelRow = Enumerable.Range(0, page.Height).Last(labelRow);
            // Looks for ink in the 30 pixels before the right margin, in the 8 rows just above
            // that label row.
            return Enumerable.Range(lastLabelRow - 8, 8).Any(y => Enumerable.Range(right - 30, 30).Any(x => ink(x, y)));
        }
    }
}
