/*
 * Integration tests that open the program's databases on fresh files and exercise cards, groups,
 * orders, document groups, eBay listings and tasks, outgoing communications, server messages, the
 * word index, AI data and a CSV import. The constructor sets the data folder variable before
 * building ValrovexMain, whose file paths then serve each database. It opens the search database,
 * then the communication database, then the card database (which is handed the first two), then
 * the eBay database, and asserts that each open succeeds. Dispose closes them in reverse order,
 * then clears the variable and deletes the folder. Because the variable is process-wide, the
 * collection runs these tests without parallelism.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GarteLix.DB;
using PelritixLib;
using Valrovex.AI;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.FTS;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    // The data folder is a process-wide setting: these tests run apart from the others.
    [CollectionDefinition("Databases", DisableParallelization = true)]
    public class DatabasesCollection { }

    /// <summary>
    /// The databases as the program opens them (MCMain's order), on new files in a temporary
    /// data folder: each file is created from its base schema and upgraded to the current version.
    /// </summary>
    [Collection("Databases")]
    public class DatabaseTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-db-" + Guid.NewGuid().ToString("N"));
        private readonly ValrovexMain _km;
        private readonly CardSearch _search;
        private readonly CommDBManager _comm;
        private readonly DBManager _db;
        private readonly eBayDB _ebay;

        public DatabaseTests()
        {
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            _km = new ValrovexMain("Pelritix", "Tests");
            // Opened first because DBManager.OpenDatabase takes this search database along with
            // the communication database.
            _search = new CardSearch(_km.FTSFile, "pw");
            _search.OpenDatabase();
            _comm = new CommDBManager(_km.CommFile, "pw");
            Assert.True(_comm.OpenDatabase(true, _km));
            _db = new DBManager(_km);
            Assert.True(_db.OpenDatabase(_search, _comm, true));
            _ebay = new eBayDB(_km.EbayFile, "pw");
            Assert.True(_ebay.OpenDatabase(true, _km));
        }

        public void Dispose()
        {
            // Closed in the reverse of the order they were opened in.
            _ebay.CloseDatabase();
            _db.CloseDatabase();
            _comm.CloseDatabase();
            _search.CloseDatabase();
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            try { Directory.Delete(_dir, true); } catch { }
        }

        private Card NewCard(string location, string status)
        {
            // A minimal card; location and sale status vary per test so that location counts can
            // be checked.
            Card c = new Card { category = "Hockey", year = 1999, product = "Upper Deck", description = "Wayne Gretzky" };
            c.storeBox = new StorageBox { SBLocation = location };
            c.SaleStatus = status;
            return c;
        }

        [Fact]
        public void NewFiles_AreUpgradedToTheCurrentVersions()
        {
            // Each file's stored version must equal the updater's current constant, which shows
            // every upgrade step ran on the new file.
            Assert.Equal(DBUpdater.CARD_DB_VER.ToString(), DBUpdater.GetDBVersion(_db.SqlCnx));
            Assert.Equal(DBUpdater.COMM_DB_VER.ToString(), DBUpdater.GetDBVersion(_comm.SqlCnx));
            Assert.Equal(DBUpdater.EBAY_DB_VER.ToString(), DBUpdater.GetDBVersion(_ebay.SqlCnx));
            // A fresh card database reports that its categories are not ready.
            Assert.False(_db.CategoriesReady());
        }

        [Fact]
        public void Card_InsertedReadByGuidUpdated_AndItsLocationCounted()
        {
            Card c = NewCard("JB-A-1-1-A", CardStatuses.CS_RDY);
            // InsertCard returns the new row id, which is expected to be positive.
            int id = _db.kdbCards.InsertCard(c, "2024\\0101", null);
            Assert.True(id > 0);

            // The guid is passed in upper case, so the lookup is expected to match whatever the
            // case of the guid.
            Card back = _db.kdbCards.GetCardFromGuid(c.guid.ToString().ToUpper(), false);
            Assert.Equal(id, back.dbId);
            Assert.Equal("Wayne Gretzky", back.description);
            back.product = "Topps";
            _db.kdbCards.UpdateCardInfos(back, false, null, null);
            Assert.Equal("Topps", _db.kdbCards.GetCardFromId(id).product);

            // Recounting stats for the card's box gives one card in ready status, matching CS_RDY.
            _db.kdbLocations.UpdateLocationStats(new CardLocation { sb = c.storeBox }, _db.kdbCards);
            Assert.Equal(1, _db.kdbLocations.GetCardLocation(c.storeBox).nRDY);
        }

        [Fact]
        public void WebCard_InsertedTwice_TheDuplicateCountsAsStored()
        {
            Guid id = Guid.NewGuid();
            WebCard wc = new WebCard { Category = "Hockey", Year = 1999, Status = CardStatuses.CS_BUY, CardType = "Standard" };
            // The second insert of the same id still returns true, yet only one row exists
            // afterwards.
            Assert.True(_db.kdbCards.InsertWebCard(id, wc, false, null));
            Assert.True(_db.kdbCards.InsertWebCard(id, wc, false, null));
            Assert.Equal(1, _db.kdbCards.CardCount());
        }

        [Fact]
        public void Group_AndItsCards()
        {
            GroupOfCards g = new GroupOfCards { Description = "Box lot", fowardInfo = "" };
            _db.kdbGroups.InsertGroup(g, null, DateTime.Today);
            Card c = NewCard("JB-A-1-1-B", CardStatuses.CS_DOC);
            // Sets the group guid on the card before it is inserted and linked to the group.
            c.groupGuid = g.guid;
            _db.kdbCards.InsertCard(c, "x", null);
            _db.kdbGroupsCards.InsertGroupCard(c);

            Assert.Equal("Box lot", _db.kdbGroups.ReadGroup(g.guid.ToString()).Description);
            List<Card> cards = new List<Card>();
            _db.kdbCards.GetCardsFromGroup(g.guid.ToString(), ref cards);
            Assert.Equal(c.guid, cards.Single().guid);
            // The group is found both by its own guid and through the card's guid.
            Assert.Equal(g.guid, _db.kdbGroups.GetGroupGuidFromCardGuid(c.guid.ToString()));
        }

        [Fact]
        public void Order_SavedFromWeb_ReadWithGetOrders_EvenWithoutRatings()
        {
            WebOrder wo = new WebOrder
            {
                orderId = Guid.NewGuid(),
                orderDate = new DateTimeOffset(2024, 3, 4, 10, 0, 0, TimeSpan.Zero),
                buyerAccountId = Guid.NewGuid(),
                buyerUsername = "collector",
                shippingAddress = new WebOrderShipping { city = "Laval" },
                lineItems = new[] { new WebOrderItems { cardId = Guid.NewGuid(), amount = 2.5m } },
                subTotal = 2.5m,
                totalAmount = 2.5m,
                isPaid = true
            };
            // Saves the web order with the VALROVEX source value.
            Assert.True(_db.kdbOrders.SaveOrderFromWeb(wo, "VALROVEX"));
            // orders older than the ratings columns hold NULL there
            Assert.True(DBUpdater.ExecuteNonQuery("UPDATE [Orders] SET [RateFast] = NULL, [RateEase] = NULL;", _db.SqlCnx));

            // With NULL ratings the read must still succeed and give 0. The order is paid but not
            // shipped, so the IsShipped filter returns nothing.
            Order o = _db.kdbOrders.GetOrders(new GetOrdersFilter { IsPaid = true }).Single();
            Assert.Equal(wo.orderId, o.wo.orderId);
            Assert.Equal("Laval", o.wo.shippingAddress.city);
            Assert.Equal(2.5m, o.wo.lineItems.Single().amount);
            Assert.Equal(0, o.RateFast);
            Assert.Empty(_db.kdbOrders.GetOrders(new GetOrdersFilter { IsShipped = true }));
        }

        [Fact]
        public void DocGroup_SavedAndRead()
        {
            DocGroups dg = new DocGroups { Description = "Lot 7", Type = "DOC", Status = DocGroupStatus.Init, NbCards = 1 };
            dg.CardIds.Add(Guid.NewGuid().ToString());
            _db.kdbDocGroups.CreateNewDocGroup(dg, false);

            DocGroups back = _db.kdbDocGroups.GetDocGroup(dg.Id, false);
            Assert.Equal("Lot 7", back.Description);
            // The list of card ids comes back equal to the one saved.
            Assert.Equal(dg.CardIds, back.CardIds);
        }

        [Fact]
        public void DocGroup_WithNoCards_ReadWithNoCards()
        {
            DocGroups dg = new DocGroups { Description = "Lot 8", Type = "DOC", Status = DocGroupStatus.Init };
            _db.kdbDocGroups.CreateNewDocGroup(dg, false);

            // Both read paths must give an empty list rather than null when no card ids were
            // saved.
            Assert.Empty(_db.kdbDocGroups.ReadDocGroup(dg.Id, false).CardIds);
            Assert.Empty(_db.kdbDocGroups.GetDocGroup(dg.Id, false).CardIds);
        }

        [Fact]
        public void EbayListing_Saved_AndItsTaskQueuedThenDone()
        {
            Guid cardId = Guid.NewGuid(), groupId = Guid.NewGuid();
            eBayCard ebc = new eBayCard(new Card(cardId), "110000000001")
            {
                _eB_uuid = Guid.NewGuid(),
                _eB_Start = new DateTime(2024, 5, 1),
                _eB_End = new DateTime(2024, 5, 8),
                Duration = 7,
                _eB_Title = "1999 Upper Deck Wayne Gretzky"
            };
            // Saved under groupId, which is read back as ListingGroupId.
            _ebay.SaveEbayData(new[] { ebc }, false, null, groupId);

            eBayCard back = _ebay.GetEbayDataFromCardID(cardId.ToString());
            Assert.Equal("110000000001", back.eBayID);
            Assert.Equal(groupId, back.ListingGroupId);
            // The single saved listing gives a total count of 1.
            Assert.Equal(1, _ebay.ListingCntTotal());

            // Queues an ADD task for the card; it counts as one waiting operation until TaskIsDone
            // removes it from the task list.
            _ebay.UpsertEbayTask(cardId, "ADD", null, null);
            eBayTask task = _ebay.GetEbayTasks().Single();
            Assert.Equal(1, _ebay.CountWaitOperations());
            _ebay.TaskIsDone(task);
            Assert.Empty(_ebay.GetEbayTasks());
        }

        [Fact]
        public void OutComm_QueuedAndCounted()
        {
            _comm.SaveOutComm(Guid.NewGuid(), "UC", null);
            _comm.SaveOutComm(Guid.NewGuid(), "CA", null);
            // Two queued items give one image and two messages, so both kinds count as messages
            // and exactly one of them counts as an image.
            _comm.GetWaitCommCounts(out int images, out int messages);
            Assert.Equal(1, images);
            Assert.Equal(2, messages);
        }

        [Fact]
        public void ServerMessage_SavedReadArchived()
        {
            _comm.SaveServerMessage(new CommMessage("INFO", "Welcome", "Details here"));
            Assert.True(_comm.IsThereUnreadMessages());
            CommMessage m = _comm.GetServerMessages().Single();
            Assert.Equal("Details here", _comm.GetMessageDetails(m.Id));
            // Marking the message read clears the unread flag but keeps it listed; archiving then
            // removes it from GetServerMessages.
            _comm.SetMessageAsRead(m.Id);
            Assert.False(_comm.IsThereUnreadMessages());
            _comm.SetMessageAsArchive(m.Id);
            Assert.Empty(_comm.GetServerMessages());
        }

        [Fact]
        public void WordIndex_BuiltAndSearched()
        {
            _search.BuildAll(new[] { new CardPhrase(1, "1999 Upper Deck Wayne Gretzky"), new CardPhrase(2, "2001 Topps Mario Lemieux") });
            // Upper-case query words still match, so the search is expected to ignore case, and it
            // returns the matching phrase ids.
            Assert.Equal(new[] { 1 }, _search.Search("GRETZKY upper", false, true));
            Assert.Equal(new[] { 2 }, _search.Search("lemieux", false, true));
        }

        [Fact]
        public void AIData_InsertedAndRead()
        {
            // The constructor does not open this file, so it is created, opened and indexed here,
            // in that order, before use.
            AIDataDB ai = new AIDataDB(_km.AIFile, "pw");
            ai.CreateAIDB();
            ai.OpenDatabase();
            ai.CreateAIDBIndexIfNotExist();
            Guid cardId = Guid.NewGuid();
            ai.kdbAIData.InsertAIData(new AIData { CardGuid = cardId, Status = "OK", ConfidenceLevel = 80, PriceLow = 1.5, Extra = "" }, null);

            AIData back = ai.kdbAIData.GetAIDataByCardGuid(cardId);
            Assert.Equal(80, back.ConfidenceLevel);
            Assert.Equal(1.5, back.PriceLow);
            // PriceHigh was never set and reads back as null.
            Assert.Null(back.PriceHigh);
            Assert.Equal(1, ai.kdbAIData.CardCount());
            ai.CloseDatabase();
        }

        [Fact]
        public void Csv_ImportedByImportWelvavel()
        {
            string img = Path.Combine(_dir, "IMG001.jpg");
            // A one-byte image file is written so that the IMGPATH column points to a file that
            // exists.
            File.WriteAllBytes(img, new byte[] { 1 });
            string csv = Path.Combine(_dir, "import.csv");
            // The rows are semicolon-separated with a header row, and the VALUE column uses a
            // decimal comma.
            File.WriteAllLines(csv, new[]
            {
                "ID;PACKAGE;LOCATION;IMGPATH;QUALITY;SPORT;BRAND;CARDTYPE;PLAYER;NO;YEAR;SERIE;DESCRIPTION;VALUE;VALDATE",
                "1;P12M;JBA0001-01A005;" + img + ";B;Hockey;upper deck;Rookie;wayne gretzky;99;1999;sp authentic;;2,50;2013-05-01"
            });
            new ImportWelvavel(_db).Go(csv);

            List<Card> cards = new List<Card>();
            // The import is expected to file the card under location JB-A-1-1-A.
            _db.kdbCards.GetCardsFromLocation("JB-A-1-1-A", ref cards);
            Card c = cards.Single();
            // Lower-case names come back title-cased, brand and series are joined into product,
            // and the Rookie card type sets rookie.
            Assert.Equal("Wayne Gretzky", c.description);
            Assert.Equal("Upper Deck Sp Authentic", c.product);
            Assert.True(c.rookie);
            Assert.Equal(2.5, c.PriceBuyNow);
            // Past its first 15 characters, the description of the group made for the card is
            // expected to read P12 Mix.
            Assert.Equal("P12 Mix", _db.kdbGroups.ReadGroup(_db.kdbGroups.GetGroupGuidFromCardGuid(c.guid.ToString()).ToString()).Description.Substring(15));
        }
    }
}
