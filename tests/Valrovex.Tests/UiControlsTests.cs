using System.Linq;
using System.Windows.Forms;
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
    }
}
