/*
 * Drives the eBay listing screens, the listing-options flow, card editing, the data sync and the
 * category and list editors on an MCMain built over a new temporary data folder. Private fields
 * and handlers are reached by reflection, through F or by invoking a method directly, and buttons
 * are clicked through Press. Modal dialogs that a call opens are answered by Answering's timer on
 * the same UI thread. Listings and queued tasks are seeded and read back through the eBay
 * database, and Trading API calls go to TradingAnswer listeners. Dispose closes the window and its
 * database, restores the static URLs and the environment, and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.Ebay;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    /// <summary>
    /// The eBay screens and the category and list settings on MCMain over a new temporary data
    /// folder; the dialogs they open are answered by the test while they show.
    /// </summary>
    [Collection("Databases")]
    public class EbayScreensTests : IDisposable, IClassFixture<LocalServerFixture>, IClassFixture<IconFontFixture>
    {
        /// <summary>
        /// Each test instance gets its own data folder, so edits to the dict files stay with that
        /// test.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-ebscr-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// WebConnection.BaseAddress and TradingApiUrl are static. Both are captured here so that
        /// Dispose can restore them.
        /// </summary>
        private readonly string _webUrl = WebConnection.BaseAddress;
        private readonly string _tradingUrl = KeBayConsts.TradingApiUrl;
        private readonly MCMain _mcMain;

        public EbayScreensTests(LocalServerFixture server)
        {
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            Environment.SetEnvironmentVariable(global::PelritixLib.HttpClientService.ApiCallService.SettingDashboardUrl, server.BaseUrl + "dashboard/");
            // Web calls go to the shared local server fixture for the length of the test.
            WebConnection.BaseAddress = server.BaseUrl + "web/";
            _mcMain = new MCMain(new ValrovexMain("Pelritix", "Tests"));
        }

        public void Dispose()
        {
            // The window is disposed before its database is closed.
            _mcMain.Dispose();
            _mcMain.dbMan.CloseDatabase();
            WebConnection.BaseAddress = _webUrl;
            KeBayConsts.TradingApiUrl = _tradingUrl;
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            Environment.SetEnvironmentVariable(global::PelritixLib.HttpClientService.ApiCallService.SettingDashboardUrl, null);
            try { Directory.Delete(_dir, true); } catch { }
        }

        /// <summary>
        /// Reads a private instance field by its exact name. A wrong name makes GetField return
        /// null, and the cast call then throws.
        /// </summary>
        private static T F<T>(object o, string field) => (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

        /// <summary>
        /// Runs a call that opens modal dialogs; each one, once shown, gets the test's answer
        /// (a message box is answered Yes).
        /// </summary>
        private static void Answering(Action call, Action<Form> answer)
        {
            // Holds the forms already answered, so that each dialog gets its answer only once.
            var seen = new HashSet<Form>();
            DateTime giveUp = DateTime.Now.AddSeconds(30);
            // A WinForms timer ticks on this thread only while a message loop runs. Here that loop
            // is the modal loop of a dialog that the call opens.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    // The open modal forms are copied with ToList before the loop, because an
                    // answer can close a form while the loop runs.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    {
                        // a dialog still open long after its answer fails the test instead of hanging it
                        if (DateTime.Now > giveUp) f.DialogResult = DialogResult.Abort;
                        else if (!seen.Add(f)) continue;
                        else if (f.GetType().Name == "MessageBoxForm") f.DialogResult = DialogResult.Yes;
                        // posted, so that a dialog it opens does not stop the ticks
                        else f.BeginInvoke(new Action(() => answer(f)));
                    }
                };
                timer.Start();
                // The call runs on this thread. The timer is disposed when the call returns, so
                // dialogs opened afterwards get no answers.
                call();
            }
        }

        /// <summary>
        /// Finds exactly one control with this name anywhere below parent, and throws if there are
        /// none or several. A kFaButton is clicked through its inner button; any other control must
        /// be a Button.
        /// </summary>
        private static void Press(Control parent, string name)
        {
            Control c = parent.Controls.Find(name, true).Single();
            ((c as PelritixUILib.kFaButton)?.button ?? (Button)c).PerformClick();
        }

        /// <summary>
        /// Inserts the card and returns it as read back, so its dbId and guid are the stored ones.
        /// </summary>
        private Card NewCard(string description, string status)
        {
            var c = new Card { category = "Hockey", quality = "A", year = 1990, product = "Upper Deck", description = description, PriceBuyNow = 10 };
            c.storeBox = new StorageBox { SBLocation = "JB-A-1-1-A" };
            c.SaleStatus = status;
            return _mcMain.dbMan.kdbCards.GetCardFromId(_mcMain.dbMan.kdbCards.InsertCard(c, "2024", null));
        }

        /// <summary>
        /// Saves one listing for the card, with the given status and eBay item id, starting now.
        /// The id is null for a listing not yet on eBay.
        /// </summary>
        private void SaveListing(Card card, string status, string eBayId)
        {
            _mcMain.EBayDB.SaveEbayData(new[] { new eBayCard(card, eBayId) { _eB_uuid = Guid.NewGuid(), status = status, _eB_Start = DateTime.UtcNow } }, false, new EBTitleManager(_mcMain.KE.iniEbay), null);
        }

        /// <summary>A domestic shipping service of the US site, as the site's lists and the settings hold it.</summary>
        private void DomesticShipping()
        {
            BelvonoEbay ke = _mcMain.KE;
            // Saves the US domestic service list with a single service, and sets that service as
            // the first-priority shipping choice at a cost of 4.5.
            ke.DictionnaryMan.SaveDictionnary(BelvonoEbay.EB_SHPDOM + "US", new Dictionary<string, string> { { "USPSFirstClass", "USPS First Class" } });
            ke.eBayKmc.KE_Ships = new List<KE_Ship> { new KE_Ship { Priority = 1, ServiceCode = "USPSFirstClass", ServiceName = "USPS First Class", cost = 4.5 } };
        }

        /// <summary>
        /// Maps each queued eBay task by the guid it names. ToDictionary throws if a guid has two
        /// tasks, so each test expects at most one task per card.
        /// </summary>
        private Dictionary<Guid, string> Tasks() => _mcMain.EBayDB.GetEbayTasks().ToDictionary(t => t.resId, t => t.eBayTaskDef);

        [Fact]
        public void Listings_FilteredByStatus_AndSearchedByTitleWords()
        {
            SaveListing(NewCard("Wayne Gretzky", "EBF"), "FIXED", "110000000001");
            SaveListing(NewCard("Mario Lemieux", "SLD"), "SOLD", "110000000002");
            using (var listings = new eBayListings(_mcMain))
            {
                listings.Show();
                var grid = F<DataGridView>(listings, "grdEbay");
                // With no filter, both saved listings show.
                Assert.Equal(2, grid.RowCount);

                F<ComboBox>(listings, "cbStatus").SelectedIndex = 3; // FIXED
                Press(listings, "Refresh");
                // Column 5 holds the eBay item id.
                Assert.Equal("110000000001", grid[5, 0].Value);
                Assert.Equal(1, grid.RowCount);

                // Back to index 0, under which the search below finds the SOLD listing.
                F<ComboBox>(listings, "cbStatus").SelectedIndex = 0;
                // The search dialog is filled in and confirmed while it shows. Afterwards the grid
                // holds only rows whose title contains the word.
                Answering(() => Press(listings, "Search"), f =>
                {
                    f.Controls.Find("txtQuery", true).Single().Text = "Lemieux";
                    Press(f, "btnOk");
                });
                Assert.Equal(1, grid.RowCount);
                // Column 2 holds the title.
                Assert.Contains("Lemieux", (string)grid[2, 0].Value);
            }
        }

        [Fact]
        public void BatchModify_QueuesModifyForTheFixedPriceListings()
        {
            DomesticShipping();
            Card listed = NewCard("Wayne Gretzky", "EBF"), sold = NewCard("Mario Lemieux", "EBF");
            SaveListing(listed, "FIXED", "110000000001");
            SaveListing(sold, "SOLD", "110000000002");
            // Both cards' listings go to the batch dialog, but only the FIXED one should get a
            // task.
            using (var bm = new eBayBatchModify(_mcMain, _mcMain.EBayDB.GetEbayData(new[] { listed, sold })))
            {
                // The dialog's save button confirms it, and any message box opened along the way
                // is answered Yes.
                Answering(() => bm.ShowDialog(), f => Press(f, "BtnSave"));
                Assert.Equal(DialogResult.OK, bm.DialogResult);
            }
            var tasks = Tasks();
            Assert.Equal("MODIFY", tasks[listed.guid]);
            // A RESETERR task is queued under Guid.Empty rather than under a card.
            Assert.Equal("RESETERR", tasks[Guid.Empty]);
            // The SOLD listing is left out of the batch.
            Assert.False(tasks.ContainsKey(sold.guid));
        }

        [Fact]
        public void ListingOptions_WithinThePlanAllowanceQueued_BeyondItRevertedToBuy()
        {
            DomesticShipping();
            // A web product EBAY2 that is valid for thirty days gives the plan its allowance.
            _mcMain.seller.webProducts.AddAndUpdate(new List<WebProduct> { new WebProduct { productId = "EBAY2", expiration = DateTimeOffset.UtcNow.AddDays(30) } });
            // soon: set for eBay a moment ago, so it already holds one of the two places
            Card soon = NewCard("Wayne Gretzky", "RDY"), first = NewCard("Mario Lemieux", "RDY"), second = NewCard("Bobby Orr", "RDY");
            SaveListing(soon, "SOON", null);
            Card[] cards = { soon, first, second };
            // The sale status is changed in memory only, as the request to list all three cards.
            foreach (Card c in cards) c.SaleStatus = "EBF";

            bool ok = false;
            // The options dialog is accepted with button1. The return value tells whether the
            // listing went ahead.
            Answering(() => ok = eBayHelpers.ListWithEbayOptions(_mcMain, _mcMain.EBayDB.GetEbayData(cards)), f => Press(f, "button1"));

            Assert.True(ok);
            var tasks = Tasks();
            // The SOON listing and the first new card fill the two places, and both get ADD tasks.
            Assert.Equal("ADD", tasks[soon.guid]);
            Assert.Equal("ADD", tasks[first.guid]);
            Assert.False(tasks.ContainsKey(second.guid));
            // The card beyond the allowance goes back to BUY and gets no task.
            Assert.Equal(new[] { "EBF", "EBF", "BUY" }, cards.Select(c => c.SaleStatus));
            // The queued new card's listing is marked SOON, like the one that was already set.
            Assert.Equal("SOON", _mcMain.EBayDB.GetEbayData(first).status);
        }

        [Fact]
        public void ListingOptions_OnADataFolderWithoutTheSiteLists_ReadTheShippingServicesFromEbay()
        {
            // No shipping lists are saved in this data folder, unlike in the tests that call
            // DomesticShipping.
            Card card = NewCard("Wayne Gretzky", "EBF");
            // A GeteBayDetails answer that holds one flat service valid for the selling flow.
            string answer = "<GeteBayDetailsResponse xmlns=\"urn:ebay:apis:eBLBaseComponents\"><Ack>Success</Ack><ShippingServiceDetails><Description>USPS First Class</Description>"
                + "<ShippingService>USPSFirstClass</ShippingService><ServiceType>Flat</ServiceType><ValidForSellingFlow>true</ValidForSellingFlow></ShippingServiceDetails></GeteBayDetailsResponse>";
            using (var ebay = new TradingAnswer(answer))
            {
                KeBayConsts.TradingApiUrl = ebay.Url;
                using (var options = new eBayOptions(_mcMain, _mcMain.EBayDB.GetEbayData(new[] { card })))
                {
                    // The first column of the domestic shipping grid takes its service
                    // descriptions from the column's DataSource.
                    var services = (DataGridViewComboBoxColumn)F<EBShpDom>(options, "ebShpDom").ShpDom.Columns[0];
                    Assert.Contains("USPS First Class", (IEnumerable<string>)services.DataSource);
                }
            }
        }

        [Fact]
        public void CardEdit_ListedCardSetBackToBuy_QueuesTheEndOfItsListing()
        {
            Card listed = NewCard("Wayne Gretzky", "EBF");
            SaveListing(listed, "FIXED", "110000000001");
            bool ok = false;
            using (var edit = new CardEdit(_mcMain, false))
            {
                edit.EditCards(new List<Card> { listed });
                edit.Show();
                // Invokes a private instance method of the edit form by name, with the given
                // arguments.
                Func<string, object[], object> call = (name, args) => edit.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, args);
                // The grid button handler is called with a new Button named WantSale as its
                // sender.
                call("GridBtn_Click", new object[] { new Button { Name = "WantSale" }, EventArgs.Empty });
                // the save's confirmation that the listings will be ended, answered OK
                Answering(() => ok = (bool)call("EbayAskedOk", null), f => { });
            }
            Assert.True(ok);
            // Ending the listing is queued as a REMOVE task for the card.
            Assert.Equal("REMOVE", Tasks()[listed.guid]);
        }

        [Fact]
        public void EditCategories_CategoryCheckedIsActivated_AndItsEbayMappingSavedAndReadBack()
        {
            // The categories file lives in the dict directory of the data folder.
            string dict = Path.Combine(_mcMain.km.AppDataFolder, "dict");
            var categs = new Categories(dict);
            categs.ReadEditionUseCategories();
            // Soccer is first saved as inactive, so that the edit below is what turns it on.
            categs.Categs["Soccer"].Active = false;
            categs.SaveEditedCategories();

            using (var edit = new EditCategories(_mcMain))
            {
                edit.Show();
                var list = F<CheckedListBox>(edit, "checkedListBox1");
                int soccer = list.Items.Cast<Category>().ToList().FindIndex(c => c.Name == "Soccer");
                // Soccer must not already be selected, so that setting SelectedIndex below really
                // changes the selection before the code is typed.
                Assert.NotEqual(soccer, list.SelectedIndex);
                list.SetItemChecked(soccer, true);
                list.SelectedIndex = soccer;
                // The eBay code is typed for the selected category.
                F<TextBox>(edit, "textBoxEBCodeSingle").Text = "999";
                // Closing the form saves the edit. A message box it opens is answered Yes, and any
                // other dialog is left as it is.
                Answering(() => edit.Close(), f => { });
            }

            categs = new Categories(dict);
            // Read back in the normal-use way, Soccer is now present beside Baseball.
            categs.ReadNormalUseCategories();
            Assert.True(categs.Categs.ContainsKey("Soccer"));
            Assert.True(categs.Categs.ContainsKey("Baseball"));
            // The code typed for Soccer was saved and is read back.
            Assert.Equal("999", categs.eBayCategoryCode("Soccer", 0, true));
        }

        [Fact]
        public void EditCategories_WithoutTheFieldTipsFile_ShowsTheCategorySelected()
        {
            // The data folder is this test's own, so the tips file is gone for it alone.
            File.Delete(Path.Combine(_mcMain.km.AppDataFolder, "dict", "FieldsMapTips.json"));
            using (var edit = new EditCategories(_mcMain))
            {
                // Its Load, which shows the first category.
                edit.GetType().GetMethod("EditCategories_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] { null, EventArgs.Empty });
                var list = F<CheckedListBox>(edit, "checkedListBox1");
                // Selecting the second category updates the name label, even without the tips
                // file.
                list.SelectedIndex = 1;
                Assert.Equal(((Category)list.Items[1]).Name, F<Label>(edit, "labelCategName").Text);
            }
        }

        [Fact]
        public void EditLists_EntryAddedToTheUserList_IsSavedBesideTheList()
        {
            using (var edit = new EditLists(_mcMain))
            {
                edit.Show();
                // The user list that is selected when the form opens.
                Assert.Equal("CaseExceptions.kacl", F<ListBox>(edit, "listBoxLists").SelectedItem.ToString());
                Answering(() => Press(edit, "buttonAdd"), f =>
                {
                    // The text holds the same entry twice with a blank line between. The saved
                    // file holds the entry once and no blank line.
                    f.Controls.Find("txtEntries", true).Single().Text = "McDavid\r\n\r\nMcDavid";
                    Press(f, "btnOk");
                });
                // Closing the form writes the user entries.
                Answering(() => edit.Close(), f => { });
            }
            // The entries are saved to a .cus file beside the list file in the dict directory.
            Assert.Equal(new[] { "McDavid" }, File.ReadAllLines(Path.Combine(_mcMain.km.AppDataFolder, "dict", "CaseExceptions.kacl.cus")));
        }

        [Fact]
        public void DataSync_ListingFoundByItsSku_KeptAndItsIdUpdated_ACardWhoseSkuOnlyStartsAnotherIsReady()
        {
            Card found = NewCard("Wayne Gretzky", "EBF"), gone = NewCard("Mario Lemieux", "EBF");
            SaveListing(found, "FIXED", "110000000001");
            SaveListing(gone, "FIXED", "110000000002");
            // Item template: {0} is the item id, {1} the card key in upper-case hex after KRZ=,
            // and {2:o} the end time in round-trip format. The end time is twenty days ahead, so
            // the listing is active.
            string item = "<Item><ItemID>{0}</ItemID><SKU>JB-A KRZ={1}</SKU><ListingType>FixedPriceItem</ListingType><ListingDetails><EndTime>{2:o}</EndTime></ListingDetails><SellingStatus><ListingStatus>Active</ListingStatus></SellingStatus></Item>";
            string answer = "<?xml version=\"1.0\" encoding=\"utf-8\"?><GetSellerListResponse xmlns=\"urn:ebay:apis:eBLBaseComponents\"><Ack>Success</Ack>"
                + "<PaginationResult><TotalNumberOfPages>1</TotalNumberOfPages><TotalNumberOfEntries>2</TotalNumberOfEntries></PaginationResult><ItemArray>"
                + string.Format(item, "110000000009", found.dbId.ToString("X"), DateTime.UtcNow.AddDays(20))
                // another card's listing whose SKU starts with the gone card's key
                + string.Format(item, "110000000010", gone.dbId.ToString("X") + "0", DateTime.UtcNow.AddDays(20))
                + "</ItemArray></GetSellerListResponse>";

            using (var trading = new TradingAnswer(answer))
            {
                KeBayConsts.TradingApiUrl = trading.Url;
                var sync = new eBayDataSync(_mcMain);
                // DoSyncData is private and is run directly by reflection, on this thread.
                sync.GetType().GetMethod("DoSyncData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sync, null);
                Assert.Equal("GetSellerList", trading.CallName);
            }

            // The card found by its SKU key keeps EBF, and its listing takes the new item id from
            // eBay.
            Assert.Equal("EBF", _mcMain.dbMan.kdbCards.GetCardFromId(found.dbId).SaleStatus);
            eBayCard listing = _mcMain.EBayDB.GetEbayData(found);
            Assert.Equal("FIXED", listing.status);
            Assert.Equal("110000000009", listing.eBayID);
            // A SKU that only begins with a card's key does not match that card. For a card with
            // id 5, KRZ=50 names card 0x50. So the gone card is set to RDY and its listing to NOT.
            Assert.Equal("RDY", _mcMain.dbMan.kdbCards.GetCardFromId(gone.dbId).SaleStatus);
            Assert.Equal("NOT", _mcMain.EBayDB.GetEbayData(gone).status);
        }

        [Fact]
        public void DataSync_ALaterPageComesBackEmpty_NoCardIsReset()
        {
            Card first = NewCard("Wayne Gretzky", "EBF"), second = NewCard("Mario Lemieux", "EBF");
            SaveListing(first, "FIXED", "110000000001");
            SaveListing(second, "FIXED", "110000000002");
            // The answer announces two pages, and {0} takes the items of one page.
            string page = "<?xml version=\"1.0\" encoding=\"utf-8\"?><GetSellerListResponse xmlns=\"urn:ebay:apis:eBLBaseComponents\"><Ack>Success</Ack>"
                + "<PaginationResult><TotalNumberOfPages>2</TotalNumberOfPages><TotalNumberOfEntries>2</TotalNumberOfEntries></PaginationResult><ItemArray>{0}</ItemArray></GetSellerListResponse>";
            string item = "<Item><ItemID>110000000001</ItemID><SKU>JB-A KRZ=" + first.dbId.ToString("X") + "</SKU><ListingType>FixedPriceItem</ListingType><ListingDetails><EndTime>"
                + DateTime.UtcNow.AddDays(20).ToString("o") + "</EndTime></ListingDetails><SellingStatus><ListingStatus>Active</ListingStatus></SellingStatus></Item>";

            // the first page holds the first card's listing; the second, which would hold the other, comes back empty
            using (var trading = new TradingAnswer(string.Format(page, item), string.Format(page, "")))
            {
                KeBayConsts.TradingApiUrl = trading.Url;
                var sync = new eBayDataSync(_mcMain);
                // The first call gets page 1, and every later call gets the empty page 2.
                sync.GetType().GetMethod("DoSyncData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(sync, null);
            }

            // An empty later page is not taken as the card's listing being gone: the second card
            // keeps EBF and its listing stays FIXED.
            Assert.Equal("EBF", _mcMain.dbMan.kdbCards.GetCardFromId(second.dbId).SaleStatus);
            Assert.Equal("FIXED", _mcMain.EBayDB.GetEbayData(second).status);
        }
    }
}
