/*
 * Drives the card screens through their private controls and handlers, each test over a fresh
 * temporary data folder that the constructor sets for the process before building MCMain and that
 * Dispose clears and deletes. Insert creates cards with two small jpg images each, stores them
 * through the cards database, recounts their location and reads them back, so every screen starts
 * from cards that exist both on disk and in the database. F reads a private control field and
 * Click calls a private handler, since the forms expose neither. Calls that open modal dialogs are
 * made while a WinForms timer from CloseDialogs, or one built in the test, closes those dialogs,
 * so the blocking call returns. Results are then read back from the databases or from the card
 * objects the screen edited.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Xunit;

namespace Valrovex.Tests
{
    // The data folder is a process-wide setting: these tests run apart from the others.
    [CollectionDefinition("CardScreens", DisableParallelization = true)]
    public class CardScreensCollection { }

    /// <summary>
    /// The card screens' jobs on MCMain over a new temporary data folder: moving cards to another
    /// box, exporting a location, saved queries, the free-text search, a batch status change and
    /// a card edit saved.
    /// </summary>
    [Collection("CardScreens")]
    public class CardScreensTests : IDisposable, IClassFixture<IconFontFixture>
    {
        /// <summary>
        /// The GUID makes a folder no other run shares; Dispose deletes it with everything under
        /// it.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-cards-" + Guid.NewGuid().ToString("N"));
        private readonly MCMain _mcMain;

        public CardScreensTests()
        {
            // Must come before MCMain is built so the data folder it reads is this one; it is an
            // environment variable of the whole process, hence the collection that disables
            // parallel runs.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            _mcMain = new MCMain(new ValrovexMain("Pelritix", "Tests"));
        }

        public void Dispose()
        {
            // MCMain is disposed before its cards database is closed; the setting is then cleared
            // so later tests don't inherit this folder, and a failed delete is ignored so teardown
            // never fails a test.
            _mcMain.Dispose();
            _mcMain.dbMan.CloseDatabase();
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// A wrong field name makes GetField return null and the call throw NullReferenceException;
        /// a wrong type throws InvalidCastException.
        /// </summary>
        private static T F<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// The handler gets a null sender and EventArgs.Empty, so it only drives handlers that
        /// don't read the sender; GridBtn_Click below is called with a Button instead.
        /// </summary>
        private static void Click(object form, string handler) => form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });

        /// <summary>
        /// Cards stored at a location, with their images, in the order of the positions given.
        /// </summary>
        private List<Card> Insert(string location, string description, params int[] positions) => Insert(location, description, CardStatuses.RDY, positions);

        /// <summary>
        /// Each position gives one card whose description is the description plus the position
        /// (Gretzky and 0 give Gretzky0), stored at the location in the given status. The returned
        /// list is the location's cards as read from the database, not the objects built here, so
        /// it carries the stored fields such as dbId.
        /// </summary>
        private List<Card> Insert(string location, string description, string status, params int[] positions)
        {
            foreach (int p in positions)
            {
                var c = new Card { category = "Hockey", quality = "A", year = 1990, product = "Upper Deck", description = description + p };
                c.storeBox = new StorageBox { SBLocation = location, position = p };
                c.SaleStatus = status;
                // The images go under the 2024 subfolder, the same folder name InsertCard gets,
                // named by the card's guid plus r or v, so screens that load or copy the images
                // find both files.
                Directory.CreateDirectory(Path.Combine(_mcMain.km.ImagesFolder, "2024"));
                foreach (string side in new[] { "r", "v" })
                    using (var bmp = new Bitmap(20, 30)) bmp.Save(Path.Combine(_mcMain.km.ImagesFolder, "2024", c.guid + side + ".jpg"));
                _mcMain.dbMan.kdbCards.InsertCard(c, "2024", null);
            }
            // Recounting makes the location's per-status counts, such as nRDY, match the cards
            // just inserted; the MoveBox test checks those counts.
            _mcMain.dbMan.kdbLocations.UpdateLocationsStats(new List<string> { location }, _mcMain.dbMan.kdbCards);
            var cards = new List<Card>();
            _mcMain.dbMan.kdbCards.GetCardsFromLocation(location, ref cards);
            return cards;
        }

        /// <summary>
        /// Closes each modal dialog (message boxes, reports) as it opens, keeping its text.
        /// </summary>
        private static Timer CloseDialogs(List<string> seen)
        {
            // A WinForms Timer ticks on the UI message loop, which keeps running while a modal
            // dialog is shown, so it can close the dialog that blocks the test's call; it polls
            // every 100 ms.
            var t = new Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // ToList copies the open modal forms before any is closed, since closing changes
                // Application.OpenForms during the loop; the type names let a test count the
                // dialogs shown.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    seen.Add(f.GetType().Name);
                    f.Close();
                }
            };
            t.Start();
            // The caller disposes the timer with a using block, which stops it once the blocking
            // call is done.
            return t;
        }

        /// <summary>
        /// Gretzky0, 1 and 2 sit in HK-A-1-1-A and Lemieux5 in HK-B-2-1-C; moving Gretzky0 and
        /// Gretzky2 to header b, number 2, separator C must put them at 6 and 7 after Lemieux5, in
        /// their order, leaving 3 ready cards in the target and 1 in the source.
        /// </summary>
        [Fact]
        public void MoveBox_PutsTheSelectedCardsAfterTheLastCardOfTheBoxChosen_AndRecountsBoth()
        {
            List<Card> cards = Insert("HK-A-1-1-A", "Gretzky", 0, 1, 2);
            Insert("HK-B-2-1-C", "Lemieux", 5);
            var flp = new FlowLayoutPanel();
            var view = new CardDetailsView(flp, new ContextMenuStrip());
            view.SetCards(cards);
            // The view's card controls follow the list given to SetCards, so indexes 0 and 2 are
            // Gretzky0 and Gretzky2.
            view.ActiveKrvds[0].Selected = true;
            view.ActiveKrvds[2].Selected = true;

            using (var mb = new MoveBox(_mcMain, view, new CardLocation { sb = cards[0].storeBox }, null))
            {
                // The header is typed in lower case, yet the cards are looked up under HK-B-2-1-C.
                F<TextBox>(mb, "txtHeader").Text = "b";
                F<NumericUpDown>(mb, "nudNo").Value = 2;
                F<TextBox>(mb, "txtSeparator").Text = "C";
                Click(mb, "btnOk_Click");
                Assert.Equal(DialogResult.OK, mb.DialogResult);
            }
            view.Dispose();
            flp.Dispose();

            var there = new List<Card>();
            _mcMain.dbMan.kdbCards.GetCardsFromLocation("HK-B-2-1-C", ref there);
            Assert.Equal(new[] { "Lemieux5", "Gretzky0", "Gretzky2" }, there.Select(c => c.description));
            Assert.Equal(new[] { 5, 6, 7 }, there.Select(c => c.storeBox.position));
            Assert.Equal(3, _mcMain.dbMan.kdbLocations.GetCardLocation(there[0].storeBox).nRDY);
            // cards[1] is Gretzky1, the only card left behind, so the source's ready count drops
            // from 3 to 1.
            Assert.Equal(1, _mcMain.dbMan.kdbLocations.GetCardLocation(cards[1].storeBox).nRDY);
        }

        [Fact]
        public void Export_OfALocation_WritesItsCsv_AndTheImagesNamedByLocation()
        {
            // Gretzky0 and Gretzky1 are exported as one sheet, copied, with images renamed by
            // location.
            List<Card> cards = Insert("HK-A-1-1-A", "Gretzky", 0, 1);
            string dest = Path.Combine(_dir, "export");
            Directory.CreateDirectory(dest);
            var model = new LocationExportModel { Nodes = new List<LocationExportNode> { new LocationExportNode { SheetName = "Hockey A0001", Cards = cards } } };

            using (var export = new Export(_mcMain, model))
            {
                F<TextBox>(export, "txtDestBackup").Text = dest;
                F<RadioButton>(export, "rbCopy").Checked = true;
                F<RadioButton>(export, "chkRenameLocation").Checked = true;
                // rbCopy stays checked after chkRenameLocation is set, which holds only if the two
                // sit in different containers, since checking a RadioButton unchecks the others of
                // its container.
                Assert.True(F<RadioButton>(export, "rbCopy").Checked);
                Click(export, "btnExport_Click");
            }

            string[] csv = File.ReadAllLines(Path.Combine(dest, "Hockey A0001.csv"));
            Assert.StartsWith("Location,Category,", csv[0]);
            // csv[0] is the header and csv[1] the card at position 0, so csv[2] is Gretzky1: its
            // location reads HK-A-1-1-A-1 and its images end the row as HK-A-1-1-A-001A.jpg and
            // 001B.jpg.
            Assert.StartsWith("HK-A-1-1-A-1,Hockey,A,1990,Upper Deck,", csv[2]);
            Assert.EndsWith(Path.Combine(dest, "HK-A-1-1-A-001A.jpg") + "," + Path.Combine(dest, "HK-A-1-1-A-001B.jpg"), csv[2]);
            // Two cards with two images each give four jpg files in the destination.
            Assert.Equal(4, Directory.GetFiles(dest, "*.jpg").Length);
            // The export also stores the destination in the EXPORT section of the ini file under
            // Dest.
            Assert.Equal(dest, _mcMain.km.Ini.Read("EXPORT", "Dest", ""));
        }

        [Fact]
        public void SavedQuery_BuiltSavedReloadedAndRun()
        {
            // Orr0 and Gretzky0 keep the year 1990 while Gretzky1 is saved as 1975, so only
            // Gretzky0 is both between 1980 and 1995 and starts with Gret.
            Insert("HK-A-1-1-B", "Orr", 0);
            List<Card> gretzky = Insert("HK-A-1-1-A", "Gretzky", 0, 1);
            Card old = gretzky[1];
            old.year = 1975;
            _mcMain.dbMan.kdbCards.UpdateCardInfos(old, false, null, null);

            using (var qb = new QueryBuilder(_mcMain, null, null))
            {
                ListBox fields = F<ListBox>(qb, "lstQryFlds");
                // Each condition is made by selecting a field, giving its parameter control the
                // operator text followed by its values, then adding it.
                fields.SelectedItem = fields.Items.Cast<QueryField>().First(f => f.FieldName == "Year");
                F<ParamBetween>(qb, "paramBetween1").Params = new[] { "Is between", "1980", "1995" };
                Click(qb, "btnAdd_Click");
                fields.SelectedItem = fields.Items.Cast<QueryField>().First(f => f.FieldName == "Description");
                F<ParamLike>(qb, "paramLike1").Params = new[] { "Text starts with", "Gret" };
                Click(qb, "btnAdd_Click");
                F<TextBox>(qb, "txtTitle").Text = "Gretzky of the eighties";
                Click(qb, "btnSave_Click");
            }

            // A new QueryLists reads the Reports folder under the app data folder, so the query is
            // checked as saved, not as the closed builder held it.
            var lists = new QueryLists(Path.Combine(_mcMain.km.AppDataFolder, "Reports"));
            List<Query> queries = lists.GetQueries();
            // Built-in queries have IsCustom false; the single custom query is the one just saved.
            Assert.Contains(queries, q => !q.IsCustom && q.title == "Cards ready for sale");
            Query mine = queries.Single(q => q.IsCustom);
            List<QueryElem> elems = lists.GetQueryElems(mine);
            // Joining the reloaded elements with spaces gives the conditions in the order added,
            // joined by AND.
            Assert.Equal("Year Is between 1980 and 1995 AND Description Text starts with Gret", string.Join(" ", elems));

            // The command is built from the reloaded elements with the Id column argument and run
            // on the cards connection; SelectCards returns the ids of the matching cards.
            var cmd = QueryElem.CreateSqlCommand(elems, _mcMain, "Id");
            cmd.Connection = _mcMain.dbMan.SqlCnx;
            Assert.Equal(new[] { gretzky[0].dbId }, _mcMain.dbMan.kdbCards.SelectCards(cmd));
        }

        [Fact]
        public void CardSearcher_FindsTheCardsByTheirWords_OnceTheIndexWorkerHasRun()
        {
            Insert("HK-A-1-1-A", "Gretzky", 0, 1);
            Insert("HK-A-1-1-B", "Orr", 0);
            // The worker empties UpdateQueue into the search index; the loop waits at most 50 ×
            // 100 ms, five seconds, for the queue to be empty before stopping it.
            var worker = new Valrovex.FTS.WorkerCardUpdate(_mcMain.CardFreeTextSearcher);
            worker.Start();
            for (int i = 0; i < 50 && !_mcMain.CardFreeTextSearcher.UpdateQueue.IsEmpty; i++) System.Threading.Thread.Sleep(100);
            worker.Stop();

            new KMainForm(_mcMain);
            using (var searcher = new CardSearcher(_mcMain))
            {
                // Lower-case words find mixed-case text: orr0 matches Orr0 alone, upper deck
                // matches the product of all three cards, which also fill the searcher's details
                // view, and lemieux matches none.
                Assert.Equal(new[] { "Orr0" }, searcher.Search("orr0").Select(c => c.description));
                Assert.Equal(3, searcher.Search("upper deck").Count);
                Assert.Equal(3, F<CardDetailsView>(searcher, "_cardDetailsView").ActiveKrvds.Count);
                Assert.Empty(searcher.Search("lemieux"));
            }
        }

        [Fact]
        public void BatchChange_PutsTheReadyCardsWithAPriceForSale_AndRefusesTheOthers()
        {
            // Gretzky0 ends ready with price 10, Gretzky1 ready with price 0 and Orr2 in DOC with
            // price 10, so only Gretzky0 may go to BUY.
            List<Card> cards = Insert("HK-A-1-1-A", "Gretzky", 0, 1);
            // Insert returns every card of the location, so Last is Orr2, placed after positions 0
            // and 1.
            cards.Add(Insert("HK-A-1-1-A", "Orr", CardStatuses.DOC, 2).Last());
            // Prices are set on the objects only; DoBatchChange is given these objects.
            cards.ForEach(c => c.PriceBuyNow = 10);
            cards[1].PriceBuyNow = 0;
            var kmf = new KMainForm(_mcMain);
            // The main window takes MCMain's cards database when it loads.
            typeof(KMainForm).GetField("_dbMan", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(kmf, _mcMain.dbMan);

            var seen = new List<string>();
            // The one dialog DoBatchChange shows modally is closed by the timer so the call
            // returns.
            using (CloseDialogs(seen))
                kmf.DoBatchChange("BUY", cards, false, null);

            Assert.Single(seen);
            // Statuses are read from the database by id, in the order Gretzky0, Gretzky1, Orr2.
            Assert.Equal(new[] { "BUY", "RDY", "DOC" }, cards.Select(c => _mcMain.dbMan.kdbCards.GetCardFromId(c.dbId).SaleStatus));
            // Only the card that changed to BUY is queued in the comm database.
            Assert.Equal(new[] { cards[0].guid }, _mcMain.commDbMan.GetAllGuids());
            Assert.Equal(1, _mcMain.dbMan.kdbLocations.GetCardLocation(cards[0].storeBox).nBUY);
        }

        [Fact]
        public void EditOneCard_StatusButtonOpensTheStatusDialog_AndSaveWritesTheStatusPicked()
        {
            Card card = Insert("HK-A-1-1-A", "Gretzky", 0)[0];
            new KMainForm(_mcMain);
            using (var edit = new EditOneCard(_mcMain, card, null))
            using (var pick = new Timer { Interval = 100 })
            {
                // Showing the form creates its controls; PerformClick does nothing on a button
                // that can't be selected.
                edit.Show();
                // Controls.Find searches nested controls by Name, and the status dialog names its
                // buttons by status code, so the NOT button is clicked.
                pick.Tick += (s, e) =>
                {
                    foreach (OneCardStatus dlg in Application.OpenForms.OfType<OneCardStatus>().ToList())
                        ((Button)dlg.Controls.Find(CardStatuses.NOT, true)[0]).PerformClick();
                };
                pick.Start();
                // This click blocks in the modal status dialog until the timer's click closes it.
                F<Button>(F<kEditDetails>(edit, "kEditDetails1"), "_statusButton").PerformClick();
                pick.Stop();
                // kFaButton wraps a Button; clicking the inner one saves.
                F<kFaButton>(edit, "BtnSave").button.PerformClick();
            }
            Assert.Equal(CardStatuses.NOT, _mcMain.dbMan.kdbCards.GetCardFromId(card.dbId).SaleStatus);
        }

        [Fact]
        public void CardEdit_SavesTheFieldsEdited_WithTheStatusRules_AndQueuesTheOutComm()
        {
            // The card starts in DOC with an empty description, then the description is saved as
            // null and the card reloaded, so the edit starts without one.
            Card card = Insert("HK-A-1-1-A", "", CardStatuses.DOC, 0)[0];
            card.description = null;
            _mcMain.dbMan.kdbCards.UpdateCardInfos(card, false, null, null);
            card = _mcMain.dbMan.kdbCards.GetCardFromId(card.dbId);
            var kmf = new KMainForm(_mcMain);
            kmf.ActivateSubWindow("tsbSearch");

            var seen = new List<string>();
            using (CloseDialogs(seen))
            {
                // The edit form is an MDI child of the main window, whose search window was opened
                // above.
                var edit = new CardEdit(_mcMain, false) { MdiParent = kmf };
                edit.EditCards(new List<Card> { card });
                edit.Show();
                DataGridView grid = F<DataGridView>(edit, "gridCards");
                // GridBtn_Click takes a Button as sender and the action follows its Name, so each
                // press passes a new Button named after the action.
                Action<string> press = name => edit.GetType().GetMethod("GridBtn_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] { new Button { Name = name }, EventArgs.Empty });
                // Column 9 takes the description and column 11 the buy-now price, as the values
                // asserted after the save show.
                grid[9, 0].Value = "Wayne Gretzky";
                // The grid edits the card object itself: a DOC card given a description becomes
                // RDY before any save.
                Assert.Equal(CardStatuses.RDY, card.SaleStatus);
                grid[11, 0].Value = "12.5";
                press("WantSale");
                Assert.Equal(CardStatuses.BUY, card.SaleStatus);
                // Undo and Redo step the status between RDY and BUY on the same object.
                press("Undo");
                Assert.Equal(CardStatuses.RDY, card.SaleStatus);
                press("Redo");
                Assert.Equal(CardStatuses.BUY, card.SaleStatus);
                Click(edit, "BtnSave_Click");
                // Saving closes and disposes the edit form.
                Assert.True(edit.IsDisposed);
            }
            // The remaining MDI children are disposed after the timer is stopped.
            foreach (Form f in kmf.MdiChildren) f.Dispose();

            Card back = _mcMain.dbMan.kdbCards.GetCardFromId(card.dbId);
            // The boxed 12.5 is a double, so the arrays are equal only when PriceBuyNow holds a
            // double 12.5.
            Assert.Equal(new object[] { "Wayne Gretzky", CardStatuses.BUY, 12.5 }, new object[] { back.description, back.SaleStatus, back.PriceBuyNow });
            Assert.Equal(new[] { card.guid }, _mcMain.commDbMan.GetAllGuids());
        }

        [Fact]
        public void CardEdit_AnotherCardAskedWithAnInvalidCategory_LeavesTheShownCardsStatus()
        {
            // Gretzky0 stays ready; the other card is in DOC with no description and the category
            // Curling.
            Card shown = Insert("HK-A-1-1-A", "Gretzky", 0)[0];
            Card other = Insert("HK-A-1-1-A", "", CardStatuses.DOC, 1).Last();
            other.description = null;
            other.category = "Curling";
            var kmf = new KMainForm(_mcMain);
            kmf.ActivateSubWindow("tsbSearch");

            // The documentation request is accepted; the other dialogs are closed.
            using (var t = new Timer { Interval = 100 })
            {
                t.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        if (f is DemandeKDS) f.DialogResult = DialogResult.OK; else f.Close();
                };
                t.Start();
                var edit = new CardEdit(_mcMain, false) { MdiParent = kmf };
                edit.EditCards(new List<Card> { shown, other });
                edit.Show();
                // WantKDS acts on the other card, which is ASK before the save.
                edit.GetType().GetMethod("GridBtn_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] { new Button { Name = "WantKDS" }, EventArgs.Empty });
                Assert.Equal(CardStatuses.ASK, other.SaleStatus);
                Click(edit, "BtnSave_Click");
                Assert.True(edit.IsDisposed);
            }
            foreach (Form f in kmf.MdiChildren) f.Dispose();

            // The objects are checked, not the database: after the save the other card is back in
            // DOC and the shown card is still RDY.
            Assert.Equal(CardStatuses.DOC, other.SaleStatus);
            Assert.Equal(CardStatuses.RDY, shown.SaleStatus);
        }
    }
}
