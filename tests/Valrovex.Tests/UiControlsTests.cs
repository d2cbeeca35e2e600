using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Xunit;

namespace Valrovex.Tests
{
    public class UiControlsTests
    {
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

                editor.AppendText("Wayne gr");
                Assert.True(ac.Active);
                Assert.Equal(new[] { "Gretzky" }, list.Items.Cast<string>());

                ac.StartOnly = false;
                editor.AppendText("e");
                Assert.Equal(new[] { "Gretzky", "Wayne Gretzky" }, list.Items.Cast<string>());

                ac.StartOnly = true;
                ac.SpaceStop = false;
                editor.AppendText("t");
                Assert.Equal(new[] { "Wayne Gretzky" }, list.Items.Cast<string>());

                editor.AppendText("x");
                Assert.False(ac.Active);
            }
        }

        [Fact]
        public async Task ImageManager_LoadsScaledAndTurnedImage()
        {
            // A 40x20 card image, red in its top-left corner.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "r.jpg");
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
            Assert.True(turned.bmp.GetPixel(1, 1).G > 200);

            File.Delete(file);
            ImageManager.RemoveFromCache(Path.GetFileNameWithoutExtension(file));
            Assert.Null((await ImageManager.GetImageAsync(file, 0.5, 90)).bmp);
        }
    }
}
