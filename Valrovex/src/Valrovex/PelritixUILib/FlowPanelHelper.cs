using System;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A tile of a FlowLayoutPanel that shows whether it is selected.
    /// </summary>
    public interface ISelectableTile
    {
        bool Selected { get; set; }
    }

    /// <summary>
    /// Selection over the tiles of a FlowLayoutPanel, by mouse and keys. The current tile is the
    /// one last clicked or reached by a key. Single: a click selects that tile alone. Multiple: a
    /// click selects the tile alone, Ctrl+click adds or removes it, Shift+click selects the run
    /// from the last clicked tile. Keys: arrows, Home and End move the current tile (with Shift
    /// they extend the selection in multiple mode), Ctrl+A selects all in multiple mode. A click
    /// on a control nested at any depth inside a tile counts for the tile.
    /// </summary>
    public class FlowPanelHelper
    {
        private readonly FlowLayoutPanel _flp;
        private Control _current;
        private Control _anchor;

        public FlowPanelSelectMode SelectMode = FlowPanelSelectMode.single;
        public bool DoFocusOnClick = true;

        public event EventHandler DoubleClick;

        public FlowPanelHelper(FlowLayoutPanel flp)
        {
            _flp = flp;
        }

        public Control GetSelected()
        {
            return _current != null && _current.Parent == _flp ? _current : null;
        }

        public int SelectedIndex
        {
            get { return GetSelected() == null ? -1 : _flp.Controls.GetChildIndex(_current); }
            set
            {
                if (value >= 0 && value < _flp.Controls.Count) SelectOnly(_flp.Controls[value]);
                else SelectFirst();
            }
        }

        public string SelectedName
        {
            set
            {
                Control[] found = _flp.Controls.Find(value, false);
                if (found.Length > 0) SelectOnly(found[0]);
            }
        }

        public void SelectFirst()
        {
            if (_flp.Controls.Count > 0) SelectOnly(_flp.Controls[0]);
            else _current = _anchor = null;
        }

        public void ControlClick(object sender, EventArgs e)
        {
            Control tile = TileOf(sender);
            if (tile == null || SelectMode == FlowPanelSelectMode.none) return;
            Keys mod = Control.ModifierKeys;
            bool multi = SelectMode == FlowPanelSelectMode.multiple;
            if (multi && (mod & Keys.Control) != 0)
            {
                SetSelected(tile, !IsSelected(tile));
                _current = _anchor = tile;
            }
            else if (multi && (mod & Keys.Shift) != 0 && _anchor != null && _anchor.Parent == _flp)
            {
                SelectRange(_anchor, tile);
                _current = tile;
            }
            else
            {
                SelectOnly(tile);
            }
            if (DoFocusOnClick) _flp.Focus();
        }

        public void ControlDoubleClick(object sender, EventArgs e)
        {
            Control tile = TileOf(sender);
            if (tile == null) return;
            if (!IsSelected(tile)) SelectOnly(tile);
            _current = tile;
            DoubleClick?.Invoke(tile, e);
        }

        /// <summary>
        /// Returns true when the key was used.
        /// </summary>
        public bool ProcessKey(Keys keyData)
        {
            int count = _flp.Controls.Count;
            if (count == 0 || SelectMode == FlowPanelSelectMode.none) return false;
            Keys key = keyData & Keys.KeyCode;
            bool multi = SelectMode == FlowPanelSelectMode.multiple;
            if (multi && key == Keys.A && (keyData & Keys.Control) != 0)
            {
                foreach (Control c in _flp.Controls) SetSelected(c, true);
                return true;
            }

            int index = Math.Max(0, SelectedIndex);
            int perRow = TilesPerRow();
            int target;
            switch (key)
            {
                case Keys.Left: target = index - 1; break;
                case Keys.Right: target = index + 1; break;
                case Keys.Up: target = index - perRow; break;
                case Keys.Down: target = index + perRow; break;
                case Keys.Home: target = 0; break;
                case Keys.End: target = count - 1; break;
                default: return false;
            }
            target = Math.Max(0, Math.Min(count - 1, target));
            Control tile = _flp.Controls[target];
            if (multi && (keyData & Keys.Shift) != 0)
            {
                if (_anchor == null || _anchor.Parent != _flp) _anchor = _current ?? tile;
                SelectRange(_anchor, tile);
                _current = tile;
            }
            else
            {
                SelectOnly(tile);
            }
            _flp.ScrollControlIntoView(tile);
            return true;
        }

        private Control TileOf(object sender)
        {
            Control c = sender as Control;
            while (c != null && c.Parent != _flp) c = c.Parent;
            return c;
        }

        private int TilesPerRow()
        {
            int top = _flp.Controls[0].Top, n = 0;
            foreach (Control c in _flp.Controls)
            {
                if (c.Top != top) break;
                n++;
            }
            return Math.Max(1, n);
        }

        private void SelectOnly(Control tile)
        {
            foreach (Control c in _flp.Controls) SetSelected(c, c == tile);
            _current = _anchor = tile;
            _flp.ScrollControlIntoView(tile);
        }

        private void SelectRange(Control from, Control to)
        {
            int a = _flp.Controls.GetChildIndex(from), b = _flp.Controls.GetChildIndex(to);
            for (int i = 0; i < _flp.Controls.Count; i++)
            {
                SetSelected(_flp.Controls[i], i >= Math.Min(a, b) && i <= Math.Max(a, b));
            }
        }

        private static bool IsSelected(Control c)
        {
            return (c as ISelectableTile)?.Selected ?? false;
        }

        private static void SetSelected(Control c, bool selected)
        {
            if (c is ISelectableTile t && t.Selected != selected) t.Selected = selected;
        }
    }
}
