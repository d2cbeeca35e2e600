using System;
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    public class CellChangedChangedArgs : EventArgs
    {
        public int col;
        public int row;
    }

    /// <summary>
    /// Autocompletion for the text cells of a grid, in the given list box: while a cell is edited,
    /// the values matching the typed word are listed under the cell (StartOnly: values starting
    /// with it, else values containing it, ignoring case; SpaceStop: the word is the one at the
    /// caret between spaces, else the whole text). Up and Down move in the list, Return, Tab or a
    /// click puts the chosen value in place of the word. CellChanged tells the grid's owner which
    /// cell became current, so that it sets AutoCompleteValues for that column.
    /// </summary>
    public class kGridAutoCompleteHelper
    {
        private readonly DataGridView _grid;
        private readonly ListBox _listBox;
        private TextBox _editor;
        private int _wordStart;

        public bool StartOnly = true;
        public bool SpaceStop = true;
        public string[] AutoCompleteValues;

        public event EventHandler<CellChangedChangedArgs> CellChanged;

        public kGridAutoCompleteHelper(DataGridView grid, ListBox listBox)
        {
            _grid = grid;
            _listBox = listBox;
            _listBox.Visible = false;
            _grid.CurrentCellChanged += Grid_CurrentCellChanged;
            _grid.EditingControlShowing += Grid_EditingControlShowing;
            _grid.CellEndEdit += (s, e) => Active = false;
            _listBox.Click += (s, e) => InsertSelected();
        }

        /// <summary>True while the list of suggestions is shown; false hides it.</summary>
        public bool Active
        {
            get { return _listBox.Visible; }
            set { if (!value) _listBox.Visible = false; }
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            Active = false;
            if (_grid.CurrentCell != null)
            {
                CellChanged?.Invoke(this, new CellChangedChangedArgs { col = _grid.CurrentCell.ColumnIndex, row = _grid.CurrentCell.RowIndex });
            }
        }

        private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (_editor != null)
            {
                _editor.TextChanged -= Editor_TextChanged;
                _editor.PreviewKeyDown -= Editor_PreviewKeyDown;
            }
            _editor = e.Control as TextBox;
            if (_editor != null)
            {
                _editor.TextChanged += Editor_TextChanged;
                _editor.PreviewKeyDown += Editor_PreviewKeyDown;
            }
        }

        // Runs before the form's ProcessCmdKey, which keeps these keys from the grid while the
        // list is shown.
        private void Editor_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (!Active) return;
            switch (e.KeyCode)
            {
                case Keys.Down:
                    if (_listBox.SelectedIndex < _listBox.Items.Count - 1) _listBox.SelectedIndex++;
                    break;
                case Keys.Up:
                    if (_listBox.SelectedIndex > 0) _listBox.SelectedIndex--;
                    break;
                case Keys.Return:
                case Keys.Tab:
                    InsertSelected();
                    break;
            }
        }

        private void Editor_TextChanged(object sender, EventArgs e)
        {
            string text = _editor.Text;
            int caret = Math.Min(_editor.SelectionStart, text.Length);
            _wordStart = SpaceStop ? text.LastIndexOf(' ', Math.Max(0, caret - 1)) + 1 : 0;
            if (SpaceStop && caret == 0) _wordStart = 0;
            string word = text.Substring(_wordStart, Math.Max(0, caret - _wordStart));
            if (AutoCompleteValues == null || word.Length == 0)
            {
                Active = false;
                return;
            }
            string[] items = Array.FindAll(AutoCompleteValues, v => v != null && (StartOnly
                ? v.StartsWith(word, StringComparison.OrdinalIgnoreCase)
                : v.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0));
            if (items.Length == 0)
            {
                Active = false;
                return;
            }
            _listBox.BeginUpdate();
            _listBox.Items.Clear();
            _listBox.Items.AddRange(items);
            _listBox.SelectedIndex = 0;
            _listBox.EndUpdate();
            ShowUnderCell();
        }

        private void ShowUnderCell()
        {
            Rectangle cell = _grid.GetCellDisplayRectangle(_grid.CurrentCell.ColumnIndex, _grid.CurrentCell.RowIndex, false);
            Point p = _listBox.Parent.PointToClient(_grid.PointToScreen(new Point(cell.Left, cell.Bottom)));
            _listBox.Location = p;
            _listBox.Visible = true;
            _listBox.BringToFront();
        }

        private void InsertSelected()
        {
            string value = _listBox.SelectedItem as string;
            if (value == null || _editor == null) return;
            string text = _editor.Text;
            int caret = Math.Min(_editor.SelectionStart, text.Length);
            int wordEnd = SpaceStop ? text.IndexOf(' ', caret) : -1;
            string rest = wordEnd == -1 ? "" : text.Substring(wordEnd);
            Active = false;
            _editor.TextChanged -= Editor_TextChanged;
            _editor.Text = text.Substring(0, _wordStart) + value + rest;
            _editor.SelectionStart = _wordStart + value.Length;
            _editor.TextChanged += Editor_TextChanged;
            _editor.Focus();
        }
    }
}
