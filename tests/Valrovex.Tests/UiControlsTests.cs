/*
 * Tests the program's custom WinForms controls and helpers directly, each on its own form or with
 * none. They cover grid auto-completion, image loading with scale and rotation, card tile
 * selection, the state summary, sortable binding, grid column setup, the icon font, action panel
 * layout, an anchored button and the work window. IconFontFixture puts the icon font beside the
 * test host before the class's tests run, and Dispose forces finalization after each test. Most
 * tests build controls, show the form where layout or handles matter, drive them through events or
 * reflection, and assert on the result.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.Pelritix;
using Valrovex.PelritixUILib;
using Xunit;

namespace Valrovex.Tests
{
    /// <summary>
    /// The controls load the icon font from the program's folder; under dotnet test the program
    /// is the test host, so the font the build put beside the tests is laid beside the host (and
    /// left there for any later run or test class).
    /// </summary>
    public class IconFontFixture
    {
        public IconFontFixture()
        {
            string target = Path.Combine(Application.StartupPath, "Valrovex.ttf");
            // Copied only when missing, so a font left by an earlier run is kept; if the build put
            // no font beside the tests, File.Copy throws and the class's tests fail.
            if (!File.Exists(target))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Valrovex.ttf"), target);
            }
        }
    }

    public class UiControlsTests : IClassFixture<IconFontFixture>, IDisposable
    {
        // The controls a test leaves are finalized now: under Mono a control finalized while a
        // later test's dialog is open keeps that dialog from closing.
        public void Dispose()
        {
            // Collect, then wait, so the finalizers of the previous test's controls run before the
            // next test starts.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        [Fact]
        public void GridAutoComplete_MatchesTheWordAtTheCaret()
        {
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
                grid.Columns.Add("names", "Names");
                grid.Rows.Add("");
                var list = new ListBox();
                form.Controls.Add(list);
                form.Controls.Add(grid);
                var ac = new kGridAutoCompleteHelper(grid, list);
                // As CardEdit does: the values are chosen when a cell becomes current.
                ac.CellChanged += (s, e) => ac.AutoCompleteValues = new[] { "Gretzky", "Wayne Gretzky", "Lemieux" };
                form.Show();
                grid.CurrentCell = grid[0, 0];
                grid.BeginEdit(false);
                var editor = (TextBox)grid.EditingControl;

                // With StartOnly and SpaceStop as the helper sets them, the word at the caret is
                // "gr"; it matches the start of Gretzky regardless of case, and not Wayne Gretzky.
                editor.AppendText("Wayne gr");
                Assert.True(ac.Active);
                Assert.Equal(new[] { "Gretzky" }, list.Items.Cast<string>());

                ac.StartOnly = false;
                // With StartOnly off, "gre" also matches inside Wayne Gretzky.
                editor.AppendText("e");
                Assert.Equal(new[] { "Gretzky", "Wayne Gretzky" }, list.Items.Cast<string>());

                ac.StartOnly = true;
                ac.SpaceStop = false;
                // With SpaceStop off the whole text "Wayne gret" is the word, and only Wayne
                // Gretzky starts with it.
                editor.AppendText("t");
                Assert.Equal(new[] { "Wayne Gretzky" }, list.Items.Cast<string>());

                // "Wayne gretx" matches nothing, and the helper goes inactive.
                editor.AppendText("x");
                Assert.False(ac.Active);
            }
        }

        [Fact]
        public async Task ImageManager_LoadsScaledAndTurnedImage()
        {
            // A 40x20 card image, red in its top-left corner.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "r.jpg");
            // The bytes are PNG though the name ends in .jpg. At scale 0.5 the 40x20 image is
            // 20x10; turned 90 degrees it becomes 10x20.
            using (var bmp = new Bitmap(40, 20))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 0, 0, 10, 10);
                bmp.Save(file, ImageFormat.Png);
            }

            ImageAsync turned = await ImageManager.GetImageAsync(file, 0.5, 90);
            Assert.Equal(new Size(10, 20), turned.bmp.Size);
            // Turned clockwise, the top-left corner goes to the top-right.
            Assert.True(turned.bmp.GetPixel(8, 1).R > 200 && turned.bmp.GetPixel(8, 1).G < 80);
            // The left edge of the top row comes from the white bottom-left area, so it stays
            // white.
            Assert.True(turned.bmp.GetPixel(1, 1).G > 200);

            File.Delete(file);
            // The cache entry is keyed by file name without extension; once it is removed, the
            // next load finds the file deleted and gives a null bitmap.
            ImageManager.RemoveFromCache(Path.GetFileNameWithoutExtension(file));
            Assert.Null((await ImageManager.GetImageAsync(file, 0.5, 90)).bmp);
        }

        private static void ClickOn(Control c)
        {
            // Control.OnClick is protected, so it is invoked by reflection to raise Click as a
            // real click would.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        private static List<Card> Cards(int n)
        {
            var cards = new List<Card>();
            // Years 2000, 2001, and so on in list order, giving the sort test a known order to
            // reverse.
            for (int i = 0; i < n; i++) cards.Add(new Card(Guid.NewGuid()) { year = 2000 + i });
            return cards;
        }

        [Fact]
        public void CardTiles_SelectionByClicksAndKeys()
        {
            using (var form = new Form { ClientSize = new Size(700, 500) })
            {
                var flp = new FlowLayoutPanel { Dock = DockStyle.Fill };
                form.Controls.Add(flp);
                // Creates the form's handles without showing it, so the panel can lay out the
                // tiles.
                form.CreateControl();
                var view = new CardDetailsView(flp, null);
                view.SetCards(Cards(5));
                var tiles = view.ActiveKrvds;
                // Two tiles a row; the first is selected.
                Assert.Same(tiles[0], view.GetSelected());

                view.SelectMode = FlowPanelSelectMode.single;
                // In single mode a click leaves only tile 3 selected; F5 is not handled, and Up
                // moves two tiles back, to tile 1.
                view.ControlClick(tiles[3], EventArgs.Empty);
                Assert.Equal(1, view.SelectedCnt());
                Assert.True(tiles[3].Selected);
                Assert.False(view.ProcessKey(Keys.F5));
                Assert.True(view.ProcessKey(Keys.Up));
                Assert.Same(tiles[1], view.GetSelected());
                // Shift+Right in single mode moves the one selection on to tile 2.
                view.ProcessKey(Keys.Shift | Keys.Right);
                Assert.Equal(1, view.SelectedCnt());

                view.SelectMode = FlowPanelSelectMode.multiple;
                // In multiple mode two more Shift+Right presses extend the selection from tile 2
                // to tiles 3 and 4.
                view.ProcessKey(Keys.Shift | Keys.Right);
                view.ProcessKey(Keys.Shift | Keys.Right);
                Assert.Equal(new[] { 2, 3, 4 }, Enumerable.Range(0, 5).Where(i => tiles[i].Selected));
                view.ProcessKey(Keys.Control | Keys.A);
                Assert.Equal(5, view.SelectedCnt());
                // A plain click brings the selection back to one tile.
                view.ControlClick(tiles[0], EventArgs.Empty);
                Assert.Equal(1, view.SelectedCnt());

                // A tile made of parts: a click on a part, nested in it, selects the whole tile.
                var summary = new kStateSummary { Cloc = new CardLocation { nRDY = 2 } };
                summary.Click += view.fph.ControlClick;
                flp.Controls.Add(summary);
                // The clicked label is nested in the summary's inner panel. The summary becomes
                // selected, but it is not one of the view's card tiles, so their count drops to 0.
                ClickOn(summary.Controls.OfType<FlowLayoutPanel>().Single().Controls[1]);
                Assert.Same(summary, view.fph.GetSelected());
                Assert.True(summary.Selected);
                Assert.Equal(0, view.SelectedCnt());
            }
        }

        [Fact]
        public void StateSummary_ShowsCountsAndGivesTheClickedStatus()
        {
            var summary = new kStateSummary { Text = "A0012" };
            var cloc = new CardLocation();
            // Two RDY cards and one SLD card counted.
            cloc.AjustCounter(CardStatuses.CS_RDY);
            cloc.AjustCounter(CardStatuses.CS_RDY);
            cloc.AjustCounter(CardStatuses.CS_SLD);
            summary.Cloc = cloc;
            string clicked = null;
            summary.StatusClick += (s, e) => clicked = (string)((Label)s).Tag;

            var counts = summary.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Label>().ToList();
            // A glyph and a count for each status that has cards, in status order.
            Assert.Equal(new[] { "RDY", "RDY", "SLD", "SLD" }, counts.Select(l => (string)l.Tag));
            // Counts 2 and 1 sit on the second and fourth labels.
            Assert.Equal(new[] { "2", "1" }, new[] { counts[1].Text, counts[3].Text });

            ClickOn(counts[3]);
            Assert.Equal("SLD", clicked);
        }

        [Fact]
        public void SortableList_BoundToGrid_SortsTheCardsItHolds()
        {
            using (var form = new Form())
            {
                var grid = new DataGridView { Dock = DockStyle.Fill };
                form.Controls.Add(grid);
                List<Card> cards = Cards(3);
                // As CardEdit binds its cards.
                grid.DataSource = new SortableBindingList<Card>(cards);

                grid.Sort(grid.Columns["year"], ListSortDirection.Descending);
                Assert.Equal(new[] { 2002, 2001, 2000 }, cards.Select(c => c.year));
                Assert.Equal(2002, grid.Rows[0].Cells["year"].Value);
            }
        }

        [Fact]
        public void GridColumns_AfterAnUnknownTypeRow_TheWidthGoesToTheAddedColumn()
        {
            using (var grid = new DataGridView())
            {
                // Each row gives a name, a header, a type letter, a width and a final letter;
                // after the "x" row, year and player must still get 120 and 80.
                ValrovexUIHelper.InitializeGridColunms(grid, new string[,]
                {
                    { "note", "Note", "x", "40", "l" },
                    { "year", "Year", "t", "120", "l" },
                    { "player", "Player", "t", "80", "l" }
                });
                Assert.Equal(120, grid.Columns["year"].Width);
                Assert.Equal(80, grid.Columns["player"].Width);
            }
        }

        [Fact]
        public void IconFont_GivesTheButtonsGlyphsAFont()
        {
            var button = new kFaButton { FaText = "\uF058", Text = "Save" };
            // The glyph label must use the FontAwesome family loaded from the copied font file.
            Assert.Equal("FontAwesome", button.labelFa.Font.FontFamily.Name);
            Assert.True(button.labelFa.Font.Height > 0);
            Assert.True(new ValrovexUiUtil().ValrovexButton("Edit", "\uF040", 26, 14).Font.Height > 0);
        }

        [Fact]
        public void ActionPanel_AnActionShown_KeepsTheActionsAtTheRightEdge()
        {
            using (var form = new Form { ClientSize = new Size(600, 200) })
            {
                var kap = new KActionPanel { Dock = DockStyle.Fill };
                // SaveRot starts hidden and is shown only after the form; the inner panel's right
                // edge must still reach 600, the form's client width.
                var saveRot = new kFaButton { Text = "SaveRot", Size = new Size(130, 26), Visible = false };
                kap.innerActionsPanel.Controls.Add(new Button { Size = new Size(26, 26) });
                kap.innerActionsPanel.Controls.Add(saveRot);
                form.Controls.Add(kap);
                form.Show();
                saveRot.Visible = true;
                Assert.Equal(600, kap.innerActionsPanel.Right);
            }
        }

        [Fact]
        public void FaButton_HiddenWhileItsFormGrows_ComesBackAtItsCorner()
        {
            using (var form = new Form { ClientSize = new Size(400, 300) })
            {
                // 10 px from the right and bottom (400-300-90, 300-260-30). After the form grows
                // to 800x600 it should sit at 800-10-90=700 and 600-10-30=560.
                var action = new kFaButton { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Bounds = new Rectangle(300, 260, 90, 30) };
                form.Controls.Add(action);
                form.Show();
                action.Visible = false;
                form.ClientSize = new Size(800, 600);
                // Mono takes the anchors again from where the controls lie, the hidden one too.
                form.SuspendLayout();
                form.ResumeLayout(false);
                action.Visible = true;
                Assert.Equal(new Point(700, 560), action.Location);
            }
        }

        [Fact]
        public void WorkWindow_AskedForAgainWhileOpening_ClosesWithTheWork()
        {
            ValrovexUIHelper.ShowWork();
            ValrovexUIHelper.ShowWork();
            // The one-second sleeps let the work window finish opening before WorkDone and close
            // after it; no Working form may remain open.
            System.Threading.Thread.Sleep(1000);
            ValrovexUIHelper.WorkDone();
            System.Threading.Thread.Sleep(1000);
            Assert.Empty(Application.OpenForms.OfType<Working>());
        }
    }
}
