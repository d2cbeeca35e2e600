/*
 * Extends a TextBox with a drop-down ListBox of suggestions taken from Values. Each key release
 * runs UpdateListBox, which skips the work when the text is unchanged. Otherwise it takes the word
 * around the caret through GetWord, filters Values by prefix or by substring, then sizes and shows
 * the list. While the list is visible, KeyDown moves the selection, hides the list on Escape, or
 * inserts the selected word on Tab or Enter; a click on an item also inserts it. InsertWord relies
 * on the caret position saved when the list was shown, and _formerValue is set after each
 * insertion so the next update ignores the inserted text.
 */
using Valrovex.PelritixLib;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Valrovex.PelritixUILib {
    /// <summary>
    /// The list box is created once, added to a container the first time it is displayed, and from
    /// then on only shown or hidden.
    /// </summary>
    public class AutoCompleteWorldTextBox : TextBox {

        /**
         Control "AutoComplete"
            properties: 
                Values - Array of words for autocompletion 
                StartOnly - true if user should type first letters of the string
                ListboxInParent - true if listbox should appear in parent window rather than in form window. Use this only when absolutely needed as sometimes it doesn't work right.
                SpaceStop - true if words are delimited by spaces
         */

        private ListBox _listBox;
        /// <summary>
        /// True once _listBox has been placed in a container; its position is computed only then
        /// and is not recomputed on later displays.
        /// </summary>
        private bool _isAdded;
        private String[] _values;
        /// <summary>
        /// Text seen at the last UpdateListBox run; keys that leave the text unchanged, such as
        /// arrows, leave the list and its selection as they are.
        /// </summary>
        private String _formerValue = String.Empty;
        /// <summary>
        /// Caret position captured each time the list is shown; InsertWord uses it to locate the
        /// word to replace.
        /// </summary>
        private int _oriSelStart;

        private bool _startOnly = true;
        private bool _ListboxInParent = true;
        private bool _spaceStop = true;

        public AutoCompleteWorldTextBox() {
            InitializeComponent();

            // The list starts hidden and is only added to a container when it is first needed.
            ResetListBox();
        }
        public bool StartOnly { get { return this._startOnly; } set { this._startOnly = value; } }
        public bool ListboxInParent { get { return this._ListboxInParent; } set { this._ListboxInParent = value; } }
        public bool SpaceStop { get { return this._spaceStop; } set { this._spaceStop = value; } }

        private void InitializeComponent() {
            // 
            // _listBox
            // 
            this._listBox = new System.Windows.Forms.ListBox();
            // 
            // AutoCompleteTextBox
            // 
            this.KeyDown += new KeyEventHandler(this_KeyDown);
            this.KeyUp += new KeyEventHandler(this_KeyUp);
            this.Leave += new System.EventHandler(this.this_Leave);

            _listBox.Click += new System.EventHandler(this._listBox_Click);
        }

        private void this_Leave(object sender, EventArgs e) {
            IContainerControl container = GetContainerControl();
            // Keeps the list when focus has moved into it, so a click on an item can still reach
            // _listBox_Click; any other loss of focus hides it.
            if (container == null || container.ActiveControl != this._listBox) {
                ResetListBox();    /* sometimes test leaves if you select from listbox, sometimes not */
            }
        }

        private void _listBox_Click(object sender, EventArgs e) {
            this.InsertWord(_listBox.SelectedItem as string);
            ResetListBox();
            // Matching _formerValue to the new text makes the next UpdateListBox return early
            // until the user changes the text again.
            this._formerValue = Text;
            this.Focus();
        }

        private void ShowListBox() {
            if (!this._isAdded) {
                // In parent mode the list shares the text box's container, so the text box's own
                // Left and Top are already in the right coordinates. Otherwise the text box
                // location is mapped through screen coordinates into the form's client area.
                if (this._ListboxInParent) {
                    this.Parent.Controls.Add(this._listBox);
                    _listBox.Left = this.Left;
                    _listBox.Top = this.Top + this.Height;
                } else {
                    Form parent = this.FindForm();
                    parent.Controls.Add(this._listBox);
                    Point p = parent.PointToClient(this.Parent.PointToScreen(this.Location));
                    _listBox.Left = p.X;
                    _listBox.Top = p.Y + this.Height;
                }
                this._isAdded = true;
            }
            _oriSelStart = this.SelectionStart;

            _listBox.Visible = true;
            _listBox.BringToFront();
        }

        public void ResetListBox() {
            _listBox.Visible = false;
        }

        private void this_KeyUp(object sender, KeyEventArgs e) {
            this.UpdateListBox();
        }

        // function to search and type data automatically in text fields 
        private void this_KeyDown(object sender, KeyEventArgs e) {
            // Keys are intercepted only while the list is visible; otherwise the text box handles
            // them normally.
            if (_listBox.Visible) {
                switch (e.KeyCode) {
                    case Keys.Tab:
                    // SuppressKeyPress keeps the Tab or Enter character out of the text, and
                    // setting _formerValue to the new text makes the following KeyUp a no-op.
                    case Keys.Enter: this.InsertWord(_listBox.SelectedItem as string);
                        ResetListBox();
                        this._formerValue = Text;
                        e.Handled = e.SuppressKeyPress = true;
                        break;

                    case Keys.Down:
                        // The selection stops at the last and first items rather than wrapping
                        // around.
                        if (_listBox.SelectedIndex < _listBox.Items.Count - 1) {
                            _listBox.SelectedIndex = _listBox.SelectedIndex + 1;
                        }
                        e.Handled = true;
                        break;
                    case Keys.Up:
                        if (_listBox.SelectedIndex > 0) {
                            _listBox.SelectedIndex = _listBox.SelectedIndex - 1;
                        }
                        e.Handled = true;
                        break;
                    // Escape leaves the text unchanged, so the KeyUp that follows returns early
                    // and the list stays hidden.
                    case Keys.Escape: ResetListBox();
                        e.Handled = e.SuppressKeyPress = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Tab counts as an input key only while suggestions are shown, so it completes a word then
        /// and moves focus to the next control otherwise.
        /// </summary>
        protected override bool IsInputKey(Keys keyData) {
            if (keyData == Keys.Tab)
                return _listBox.Visible;
            else
                return base.IsInputKey(keyData);
        }
        /**
          * Checks if values contains trailing text. If it does it lists words that are in array and shows them in listBox
          */
        private void UpdateListBox() {
            // Unchanged text means the key only navigated or was already handled; returning keeps
            // the current list and selection.
            if (this.Text == this._formerValue)
                return;
            this._formerValue = this.Text;
            string trailing = GetWord();
            if (_values != null) {
                if (trailing.Length > 0) {
                    string[] items;
                    // StartOnly matches words that begin with the typed text, ignoring case;
                    // otherwise any word containing it matches. Both keep the order of Values.
                    if (_startOnly) {
                        items = System.Array.FindAll(_values,
                                delegate (string x) {
                                    return x.StartsWith(trailing,
                                        System.StringComparison.OrdinalIgnoreCase);
                                });
                    } else {
                        items = System.Array.FindAll(_values,
                                  delegate (string x) { return x.ToLower().Contains(trailing.ToLower()); });
                    }
                    if (items.Length != 0) {
                        ShowListBox();
                        _listBox.BeginUpdate();
                        this._listBox.Items.Clear();
                        // setting the index so that best match gets selected
                        int index = 0;
                        // With substring matching, the first item that also starts with the typed
                        // text is preselected. For Values {"xab", "abc"} and the typed word "ab",
                        // both match and index 1 ("abc") is chosen; with no such item the first
                        // entry stays selected.
                        if (!_startOnly) {
                            foreach (string item in items) {
                                if (item.Length >= trailing.Length && String.Compare(trailing, item.Substring(0, trailing.Length), true) == 0) {
                                    // best match found, set index and break
                                    index = Array.IndexOf(items, item);
                                    break;
                                }
                            }
                        }
                        this._listBox.Items.AddRange(items);
                        _listBox.SelectedIndex = index;  // selects what user typed and updates listBox
                        // Height is the sum of at most 20 item heights, so longer lists scroll;
                        // width is that of the widest item, measured with an extra "_" as padding.
                        _listBox.Height = 0;
                        _listBox.Width = 0;
                        this.Focus();
                        using (Graphics g = _listBox.CreateGraphics()) {
                            for (int i = 0; i < _listBox.Items.Count; i++) {
                                if (i < 20) {
                                    _listBox.Height += _listBox.GetItemHeight(i);
                                }
                                // set proper width of textbox
                                int itemWidth = (int)g.MeasureString((string)_listBox.Items[i] + "_", _listBox.Font).Width;
                                _listBox.Width = (_listBox.Width < itemWidth) ? itemWidth : _listBox.Width;
                            }
                        }
                        _listBox.EndUpdate();
                    } else {
                        ResetListBox();
                    }
                } else {
                    ResetListBox();
                }
            } else {
                ResetListBox();
            }
        }
        /**
         * Gets the word that trails last space before cursor.
         * If SpaceStop is set to false it returns the whole text. 
         * It looks only for spaces! 
         */
        private String GetWord() {
            String text = this.Text;
            int pos = this.SelectionStart;
            int posStart;
            if (_spaceStop) {
                // The word runs from just after the last space before the caret to the first space
                // at or after it, so the whole word under the caret is returned. In "foo bar baz"
                // with the caret at 6 the start is 3 + 1 = 4 and the end is 7, giving "bar".
                posStart = text.LastIndexOf(' ', (pos < 1) ? 0 : pos - 1);
                posStart++;
            } else {
                posStart = 0;
            }
            int posEnd;
            if (_spaceStop) {
                posEnd = text.IndexOf(' ', pos);
                posEnd = (posEnd == -1) ? text.Length : posEnd;
            } else {
                posEnd = text.Length;
            }
            // Clamped because the end can fall before the start: text beginning with a space and
            // the caret at 0 gives start 0 + 1 = 1 and end 0.
            int length = ((posEnd - posStart) < 0) ? 0 : (posEnd - posStart);
            return text.Substring(posStart, length);
        }
        /**
         * Inserts the string from ListBox 
         */
        private void InsertWord(string newTag) {
            string text = this.Text;
            int pos = this._oriSelStart;
            // Example with StartOnly and SpaceStop: for text "foo ba", saved caret 6 and tag
            // "bar", the start is 3 + 1 = 4. No later space gives posEnd -1, and the text becomes
            // "foo bar" with the caret at 7.
            int posStart = text.LastIndexOf(' ', (pos < 1) ? 0 : pos - 1);
            // StartOnly without SpaceStop replaces from position 0, because the filter compared
            // the tag against the whole text.
            posStart = (posStart == -1 || (_startOnly && !_spaceStop)) ? 0 : posStart + 1;
            int posEnd = (_startOnly && !_spaceStop) ? -1 : text.IndexOf(' ', pos);
            // For substring matching over the whole text, the start moves left while the text from
            // one character earlier up to the current caret still occurs in the tag, ignoring
            // case. The typed fragment that overlaps the tag is then replaced, and a space landing
            // at the start is skipped.
            if (!_startOnly && !_spaceStop) {
                while (posStart > 0 && newTag.IndexOf(text.Substring(posStart - 1,
                    1 + this.SelectionStart - posStart), System.StringComparison.InvariantCultureIgnoreCase) != -1) {
                    posStart--;
                }
                if (posStart > 0) if (text[posStart] == ' ') posStart++;
            }
            string firstPart = text.Substring(0, posStart) + newTag;
            // Text after the next space past the caret is kept; with no later space, everything
            // after the word start is replaced. With StartOnly and no SpaceStop the whole text is
            // replaced.
            String tmp = firstPart + ((posEnd == -1) ? "" : text.Substring(posEnd, text.Length - posEnd));
            this.Text = tmp;
            this.SelectionStart = firstPart.Length;
        }

        /// <summary>
        /// Values may be null, which keeps the list hidden; assigning a new array does not refresh
        /// a list that is already open.
        /// </summary>
        public String[] Values {
            get {
                return _values;
            }
            set {
                this._values = value;
            }
        }
    }
}
