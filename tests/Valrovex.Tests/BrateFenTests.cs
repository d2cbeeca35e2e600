/*
 * Runs BrateFen's data jobs end to end on throwaway data folders. Each test points the data-folder
 * environment setting at a subfolder of its own temp directory and builds that folder's databases
 * with the program's own managers. It seeds cards the way the scanner stores them, then runs a
 * job, either through TransferController or by calling a private form method through reflection.
 * It then reads the result back over fresh database connections. The image-hash tests use
 * generated JPEGs and hand-built hash values instead of a data folder. Dispose clears the setting
 * and removes the whole temp tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using BrateFen;
using BrateFen.Transfer;
using Newtonsoft.Json;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.FTS;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Xunit;

namespace Valrovex.Tests
{
    // BrateFen's jobs read the data folder setting when they start: they run alone.
    [CollectionDefinition("BrateFen", DisableParallelization = true)]
    public class BrateFenCollection { }

    /// <summary>
    /// BrateFen's jobs as its form runs them, on temporary data folders made by the program's
    /// own classes, and the image hashing.
    /// </summary>
    [Collection("BrateFen")]
    public class BrateFenTests : IDisposable, IClassFixture<IconFontFixture>
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets its own
        /// GUID-named folder and tests cannot see each other's files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-bratefen-" + Guid.NewGuid().ToString("N"));

        public BrateFenTests() { Directory.CreateDirectory(_dir); }

        public void Dispose()
        {
            // Clearing the variable keeps later tests from running against this test's folder; any
            // error from the recursive delete is swallowed so that Dispose never fails a test.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            try { Directory.Delete(_dir, true); } catch { }
        }

        // A data folder as the program leaves it (its databases made and upgraded as MCMain opens
        // them), set for the jobs that follow.
        private ValrovexMain DataFolder(string name)
        {
            // This is set before anything is constructed and is left set on return, so the jobs a
            // test runs later, which are given no ValrovexMain, work on this same folder.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, Path.Combine(_dir, name));
            var km = new ValrovexMain("Pelritix", "BrateFen");
            var comm = new CommDBManager(km.CommFile, BrateFenForm.DBPassword);
            // The main DBManager is opened with the comm manager passed in, so comm is opened
            // before it and closed after it; the databases are closed in the reverse order of
            // opening.
            comm.OpenDatabase(true, km);
            var db = new DBManager(km);
            db.OpenDatabase(null, comm, true);
            var ebay = new eBayDB(km.EbayFile, BrateFenForm.DBPassword);
            ebay.OpenDatabase(true, km);
            ebay.CloseDatabase();
            db.CloseDatabase();
            comm.CloseDatabase();
            return km;
        }

        // A card put in the program's database as the scanner does: group, card, link, images.
        private static Card AddCard(ValrovexMain km, string description, string location)
        {
            var group = new GroupOfCards { Description = "Scan of " + description, fowardInfo = "" };
            var card = new Card { category = "Hockey", year = 1990, description = description, SaleStatus = "RDY" };
            // The recto and verso file names written at 570 are read after this call, and the
            // folder made at 567 from SubFolder must already exist before those saves.
            card.RectoVersoFiles(km.ImagesFolder, "1990");
            card.storeBox = new StorageBox { SBLocation = location, position = 1 };
            card.group = group;
            card.groupGuid = group.guid;
            var db = new DBManager(km);
            db.OpenDatabase(null, null, false);
            db.kdbGroups.InsertGroup(group, null, DateTime.Today);
            // InsertCard's result is stored with setDBId before the link row is written, so the
            // card passed to InsertGroupCard already carries its database id.
            card.setDBId(db.kdbCards.InsertCard(card, card.SubFolder, null));
            db.kdbGroupsCards.InsertGroupCard(card);
            db.CloseDatabase();
            // Bitmap.Save fails when the target folder does not exist, so the card's image folder
            // is created first.
            Directory.CreateDirectory(Path.Combine(km.ImagesFolder, card.SubFolder));
            // A blank 10x14 image is enough here, because these tests only check that the files
            // exist and are carried across.
            using (var bmp = new Bitmap(10, 14))
            {
                bmp.Save(card.recto.fileName, ImageFormat.Jpeg);
                bmp.Save(card.verso.fileName, ImageFormat.Jpeg);
            }
            return card;
        }

        /// <summary>
        /// Opens the database for a single read and closes it in finally even when f throws, so no
        /// test leaves the database open.
        /// </summary>
        private static T WithDb<T>(ValrovexMain km, Func<DBManager, T> f)
        {
            var db = new DBManager(km);
            db.OpenDatabase(null, null, false);
            try { return f(db); } finally { db.CloseDatabase(); }
        }

        // The form's job methods on a form without its window: its icon buttons load the icon font
        // from the starting program's folder, which in the test host is not the program's own.
        private static BrateFenForm JobsForm()
        {
            // GetUninitializedObject runs no constructor and no field initializer, so every field
            // of the form is null or zero. Only listBox1 is filled in, and a job that touches any
            // other control would hit null.
            var form = (BrateFenForm)FormatterServices.GetUninitializedObject(typeof(BrateFenForm));
            typeof(BrateFenForm).GetField("listBox1", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new ListBox());
            return form;
        }

        private static void Call(BrateFenForm form, string method)
        {
            // GetMethod returns null for a wrong name, and Invoke on that null throws
            // NullReferenceException; an exception thrown inside the job comes back wrapped in a
            // TargetInvocationException.
            typeof(BrateFenForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
        }

        [Fact]
        public void Transfer_ExportThenImport_BringsCardsGroupsAndImages()
        {
            // The two cards sit in different boxes and only box JBX-A-12 is exported, so the card
            // at JBX-A-12-1-B should arrive and the one at JBX-A-13-1-B should not, as checked at
            // 617.
            ValrovexMain from = DataFolder("from");
            Card card = AddCard(from, "Wayne Gretzky", "JBX-A-12-1-B");
            Card other = AddCard(from, "Other box", "JBX-A-13-1-B");
            string export = Path.Combine(_dir, "export");
            Directory.CreateDirectory(export);
            new TransferController(new TransferOptions { BoxesToTransfer = new List<string> { "JBX-A-12" }, FolderOut = export }).DoTransfer();
            // The export is expected to copy each card's images to Images/SubFolder under the
            // export folder, with the recto named guid + "r.jpg".
            Assert.True(File.Exists(Path.Combine(export, "Images", card.SubFolder, card.guid + "r.jpg")));

            // Calling DataFolder again resets the environment variable, so the import writes into
            // "to" while "from" is left as it is.
            ValrovexMain to = DataFolder("to");
            new TransferController(new TransferOptions { FolderIn = export }).DoImportCards();
            Card back = WithDb(to, db => db.kdbCards.GetCardFromGuid(card.guid.ToString(), false));
            Assert.Equal("Wayne Gretzky", back.description);
            Assert.Equal("JBX-A-12-1-B", back.storeBox.SBLocation);
            Assert.Equal("Scan of Wayne Gretzky", WithDb(to, db => db.kdbGroups.ReadGroup(card.groupGuid.ToString())).Description);
            Assert.Equal(card.groupGuid, WithDb(to, db => db.kdbGroups.GetGroupGuidFromCardGuid(card.guidTxt)));
            Assert.True(File.Exists(Path.Combine(to.ImagesFolder, card.SubFolder, card.guid + "r.jpg")));
            Assert.True(File.Exists(Path.Combine(to.ImagesFolder, card.SubFolder, card.guid + "v.jpg")));
            Assert.Null(WithDb(to, db => db.kdbCards.GetCardFromGuid(other.guid.ToString(), false)));
        }

        [Fact]
        public void PartialRecover_ImportsTheCardsOfAnRfFile()
        {
            ValrovexMain km = DataFolder("recover");
            // The record's BuyNow of 12.5 under ListingFormat "BestOffer" is expected to come back
            // as SaleStatus "BUY" with PriceBuyNow 12.5.
            var lost = new CardRecovery { Id = Guid.NewGuid(), Category = "Hockey", Year = 1979, Description = "Mark Messier", ListingFormat = "BestOffer", BuyNow = 12.5 };
            string rf = Path.Combine(_dir, "lost.rf");
            // The .rf file is a JSON array of CardRecovery records, written here by Json.NET.
            File.WriteAllText(rf, JsonConvert.SerializeObject(new[] { lost }));
            BrateFenForm form = JobsForm();
            // DoPartialRecover takes its file path from the private _fileName field, which is set
            // here by reflection before the call.
            typeof(BrateFenForm).GetField("_fileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, rf);
            Call(form, "DoPartialRecover");
            Card back = WithDb(km, db => db.kdbCards.GetCardFromGuid(lost.Id.ToString(), false));
            Assert.Equal("Mark Messier", back.description);
            Assert.Equal("BUY", back.SaleStatus);
            Assert.Equal(12.5, back.PriceBuyNow);
        }

        [Fact]
        public void ToolsBackup_OfAFreshDataFolder_IsRestoredWhole_StoreSettingsIncluded()
        {
            // A data folder whose eBay screens were never opened: it has no ebay/.
            var mc = new MCMain(DataFolder("from"));
            // StoreName is saved before the backup is taken, so the assert at 655 shows that the
            // restore brings back store settings along with the databases.
            mc.seller.StoreName = "Box 12";
            mc.seller.SaveStoreInfos();
            string bkp = Path.Combine(_dir, "bkp");
            using (var tools = new Tools(mc, ResNames.I_BACKUP))
                tools.DoBackup(bkp);
            mc.Dispose();
            mc.dbMan.CloseDatabase();

            // Folder "to" is never built by DataFolder, so the data file checked at 654 must be
            // created by the restore itself.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, Path.Combine(_dir, "to"));
            BrateFenForm form = JobsForm();
            typeof(BrateFenForm).GetField("_bkpFolder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, bkp);
            Call(form, "DoRestoreBackup");
            var to = new ValrovexMain("Pelritix", "BrateFen");
            Assert.True(File.Exists(to.DataFile));
            // Seller is read through the new ValrovexMain, so the name comes from the restored
            // files and not from mc.
            Assert.Equal("Box 12", new Seller(to).StoreName);
        }

        [Fact]
        public void RebuildSearchAndLocations_IndexTheCards()
        {
            ValrovexMain km = DataFolder("search");
            Card card = AddCard(km, "Bobby Orr", "JBX-A-12-1-B");
            BrateFenForm form = JobsForm();
            // Both jobs read the card from the folder set by DataFolder. Search returns database
            // ids, which are compared with the dbId stored at 564.
            Call(form, "BuildSearchDB");
            Call(form, "DoBuildLocations");
            var search = new CardSearch(km.FTSFile, BrateFenForm.DBPassword);
            search.OpenDatabase();
            Assert.Contains(card.dbId, search.Search("Orr", false, true));
            search.CloseDatabase();
            // The card was stored with SaleStatus "RDY", so its box location is expected to count
            // exactly one ready card.
            Assert.Equal(1, WithDb(km, db => db.kdbLocations.GetCardLocation(card.storeBox)).nRDY);
        }

        // A scanned card: 800x1100, shapes of many colours over the whole face.
        private static Bitmap Card(int seed)
        {
            // Seeding Random makes the picture depend only on the seed, so the second Card(1) at
            // 704 is the same image as the one stored under A.
            var rnd = new Random(seed);
            var bmp = new Bitmap(800, 1100);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256)));
                for (int i = 0; i < 60; i++)
                    using (var b = new SolidBrush(Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256))))
                        g.FillEllipse(b, rnd.Next(-100, 750), rnd.Next(-100, 1050), rnd.Next(60, 300), rnd.Next(60, 300));
            }
            return bmp;
        }

        /// <summary>
        /// The bitmap is disposed once it is written, so the caller must not use it afterwards; the
        /// return value is the full path of the saved file.
        /// </summary>
        private string Save(Bitmap bmp, string folder, string name)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            bmp.Save(path, ImageFormat.Jpeg);
            bmp.Dispose();
            return path;
        }

        [Fact]
        public void ImageHash_SlightlyChangedCopyIsFound_OtherCardIsNot()
        {
            // The two scans sit in subfolders A and B, and the import at 717 is expected to find
            // both hashes, 2 in all.
            string scans = Path.Combine(_dir, "Images");
            Save(Card(1), Path.Combine(scans, "A"), "1r.jpg");
            Save(Card(2), Path.Combine(scans, "B"), "2r.jpg");
            // The copy of card 1, a little brighter and with a pen mark.
            Bitmap copy = Card(1);
            using (Graphics g = Graphics.FromImage(copy))
            using (var light = new SolidBrush(Color.FromArgb(25, Color.White)))
            {
                // White at alpha 25 blends each channel about 10% toward 255; for example, 100
                // becomes 100*230/255 + 25, which is about 115.
                g.FillRectangle(light, 0, 0, copy.Width, copy.Height);
                g.DrawLine(Pens.Black, 300, 500, 340, 520);
            }
            string copyPath = Save(copy, _dir, "copy.jpg");
            string other = Save(Card(3), _dir, "other.jpg");

            var manager = new HashManager();
            string db = Path.Combine(_dir, "hashes.txt");
            manager.GetHashesOfFolder(scans, db);
            Assert.Equal(2, manager.ImportTextDBOfHashes(db));

            // Only the slightly changed copy of card 1 should match, and the match's id ends with
            // the file name it was hashed from.
            HashResult[] found = manager.FindSimilars(copyPath, 10, 4, true, true);
            Assert.Single(found);
            Assert.EndsWith("1r.jpg", found[0].id);
            Assert.Empty(manager.FindSimilars(other, 10, 4, true, true));
        }

        [Fact]
        public void ImageHash_FindSimilars_ComparesAllFourCorners()
        {
            var manager = new HashManager();
            var stored = new HashValues("0 0 0 0 0 0 0") { id = "stored" };
            manager.HVS.Add(stored);
            // HashValues is parsed from seven space-separated values, and this probe differs from
            // the stored hash only in the sixth. With the last argument true that difference rules
            // the match out, and with false it is ignored, so the stored hash is found.
            var probe = new HashValues("0 0 0 0 0 FFFF 0");
            Assert.Empty(manager.FindSimilars(probe, 4, 4, true, true));
            Assert.Single(manager.FindSimilars(probe, 4, 4, true, false));
        }

        [Fact]
        public void StdCardSize_StandardIsNotOverriddenByMiniRange()
        {
            // GetCardSize must give Standard for 750 by 1020; a change to the mini size range has
            // to keep this size out of it.
            Assert.Equal(StdCardSize.CardSize.Standard, StdCardSize.GetCardSize(750, 1020));
        }
    }
}
