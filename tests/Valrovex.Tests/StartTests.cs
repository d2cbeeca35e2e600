/*
 * Starts the program's core on an empty temporary data folder and checks three things. MCMain
 * creates its database files, and an import followed by the index worker makes scanned cards
 * searchable. The main window gets past its first-start category dialog and opens each toolbar
 * view as an MDI child. A second Valrovex.exe process exits with code 0 while the first keeps
 * running. Each test gets its own folder in _dir, which reaches ValrovexMain through the
 * data-folder environment variable, and Dispose closes MCMain and its databases before deleting
 * that folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Valrovex.DB;
using Valrovex.FTS;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Xunit;

namespace Valrovex.Tests
{
    /// <summary>
    /// The program's start on a new temporary data folder: MCMain opens (and creates) its
    /// databases, imports the scanner's output and keeps the word index; Valrovex.exe runs once.
    /// </summary>
    [Collection("Databases")]
    public class StartTests : IDisposable, IClassFixture<IconFontFixture>
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and never
        /// sees another test's databases or images.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vx-start-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set only by StartMCMain; Dispose uses it to decide whether there is anything to dispose
        /// and close.
        /// </summary>
        private MCMain _mcMain;

        private MCMain StartMCMain()
        {
            // The variable is set only around the ValrovexMain constructor and cleared right
            // after, so later code in the same process does not inherit this test's folder.
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, _dir);
            var km = new ValrovexMain("Pelritix", "MCMain");
            Environment.SetEnvironmentVariable(ValrovexMain.SettingDataFolder, null);
            return _mcMain = new MCMain(km);
        }

        public void Dispose()
        {
            if (_mcMain != null)
            {
                // MCMain is disposed and its database manager closed before the folder is deleted
                // below.
                _mcMain.Dispose();
                _mcMain.dbMan.CloseDatabase();
            }
            // Deletion errors are swallowed so cleanup cannot change a test's outcome.
            try { Directory.Delete(_dir, true); } catch { }
        }

        [Fact]
        public void MCMain_CreatesItsDatabasesOnAFreshDataFolder_ThenImportsAndIndexesTheScannerOutput()
        {
            StartMCMain();
            // All five .sdf files must exist under Pelritix\DB, and the card database must start
            // with zero cards.
            foreach (string f in new[] { "Cards", "Search", "Comm", "AI", "eBay" })
                Assert.True(File.Exists(Path.Combine(_dir, "Pelritix", "DB", f + ".sdf")), f);
            Assert.Equal(0, _mcMain.dbMan.kdbCards.CardCount());

            // A scan session as the scanner leaves it: one group, two cards, their jpgs and the .kgc.
            string images = _mcMain.km.ImagesFolder;
            // The group's own .kgc line goes first, and each card's StorageBox position is
            // lines.Count at that moment, so Gretzky gets position 1 and Lemieux position 2.
            var group = new GroupOfCards { Description = "Hockey box" };
            var lines = new List<string> { group.kgc() };
            foreach (string name in new[] { "Wayne Gretzky", "Mario Lemieux" })
            {
                var c = new Card { category = "Hockey", year = 1990, product = "Upper Deck", description = name, group = group, recto = new CardImage(), verso = new CardImage() };
                c.storeBox = new StorageBox { CategoryCode = "HK", Header = "A", no = 1, separator = "A", position = lines.Count };
                foreach (string side in new[] { "r", "v" })
                    using (var bmp = new Bitmap(20, 30)) bmp.Save(Path.Combine(images, c.guid + side + ".jpg"));
                lines.Add(c.kgc());
            }
            File.WriteAllLines(Path.Combine(images, Guid.NewGuid() + ".kgc"), lines);

            // MCMain.StartWorkers' importer and index worker, as the main window's timer runs them.
            int imported = 0;
            var importer = new ImportKgcFiles(_mcMain.dbMan, n => imported = n) { AutoCorrectPosition = true };
            importer.Start();
            // The importer works in the background, so this polls every 100 ms for up to about ten
            // seconds until the callback reports a non-zero count.
            for (int i = 0; i < 100 && imported == 0; i++) Thread.Sleep(100);
            importer.Stop();
            // Both cards must be imported into the group and the group's description must be kept.
            // Exactly one new group date, today as yyyyMMdd, must be reported. The .kgc file must
            // be gone, and each card's image paths must point to existing files.
            Assert.Equal(2, imported);
            var cards = new List<Card>();
            _mcMain.dbMan.kdbCards.GetCardsFromGroup(group.guid.ToString(), ref cards);
            Assert.Equal(2, cards.Count);
            Assert.Equal("Hockey box", _mcMain.dbMan.kdbGroups.ReadGroup(group.guid.ToString()).Description);
            Assert.Equal(new[] { DateTime.Today.ToString("yyyyMMdd") }, importer.GetNewGroupDatesAndReset());
            Assert.Empty(Directory.GetFiles(images, "*.kgc"));
            Assert.All(cards, c => Assert.True(File.Exists(c.recto.fileName) && File.Exists(c.verso.fileName)));

            // The word index is fed by the worker from the queue the import filled.
            var worker = new WorkerCardUpdate(_mcMain.CardFreeTextSearcher);
            worker.Start();
            int[] found = new int[0];
            for (int i = 0; i < 50 && found.Length == 0; i++)
            {
                Thread.Sleep(100);
                found = _mcMain.CardFreeTextSearcher.Search("Lemieux", false, true);
            }
            worker.Stop();
            Assert.Single(found);
        }

        [Fact]
        public void MainWindow_FirstStartChoosesTheCategories_ThenEachToolbarViewOpensAsAChild()
        {
            StartMCMain();
            // The first start asks for the categories (modal): they are taken as offered.
            var go = new System.Windows.Forms.Timer { Interval = 300 };
            go.Tick += (s, e) =>
            {
                foreach (InitialCategs ic in Application.OpenForms.OfType<InitialCategs>().Where(f => f.Visible).ToList())
                    ((kFaButton)ic.Controls.Find("buttonAdd", true)[0]).button.PerformClick();
            };
            go.Start();
            var kmf = new KMainForm(_mcMain);
            kmf.Show();
            go.Stop();
            Assert.True(_mcMain.dbMan.CategoriesReady());
            Assert.True(kmf.Visible);

            foreach (string view in new[] { "tsbSearch", "tsbLocation", "tsbScan", "tsbMessages", "tsbSales", "tsbShip",
                "tsbSettings", "tsbDocGroup", "tsbVendorDoc", "tsbAdminDoc", "tsbEbayList" })
            {
                // Each toolbar name must activate a view, and after pending messages are processed
                // exactly one visible MDI child must hold that button in its Tag; SingleOrDefault
                // throws if there are two.
                Assert.True(kmf.ActivateSubWindow(view), view);
                Application.DoEvents();
                Form child = kmf.MdiChildren.SingleOrDefault(f => (f.Tag as ToolStripButton)?.Name == view);
                Assert.True(child != null && child.Visible, view);
            }
            // Closing the main window must also close every child.
            kmf.Close();
            Application.DoEvents();
            Assert.Empty(kmf.MdiChildren);
            kmf.Dispose();
            // Cleared so Dispose skips disposing MCMain and closing its databases for this test.
            _mcMain = null;
        }

        [Fact]
        public void SecondStart_ExitsWhileTheFirstRuns()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Valrovex.exe");
            Func<Process> start = () =>
            {
                // The exe next to the test assembly is run through mono with both output streams
                // redirected, so a failing second start can show them in the assertion message.
                var psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
                psi.EnvironmentVariables[ValrovexMain.SettingDataFolder] = _dir;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                return Process.Start(psi);
            };
            using (Process first = start())
            {
                try
                {
                    // The one-second pause lets the first process start before the second; the
                    // second must exit by itself within 15 seconds with code 0, and the first must
                    // still be running.
                    Thread.Sleep(1000);
                    using (Process second = start())
                    {
                        Assert.True(second.WaitForExit(15000));
                        Assert.True(second.ExitCode == 0, second.StandardError.ReadToEnd() + second.StandardOutput.ReadToEnd());
                    }
                    Assert.False(first.HasExited);
                }
                finally
                {
                    // The first process is killed if it is still alive and waited on, so it has
                    // ended before Dispose deletes the folder.
                    if (!first.HasExited) first.Kill();
                    first.WaitForExit();
                }
            }
        }
    }
}
