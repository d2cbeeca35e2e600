using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// The field editor beside CardEdit's grid: one row per field of the current card, each
    /// input's Tag being a letter and the grid column it edits ("t5": the product, column 5).
    /// Leaving an edited field raises FieldChanged with the input as sender; ReadFieldsUpdateCard
    /// writes all the fields into the card, UpdateSpecificField shows one again from the card.
    /// In DocumenterMode the prices and subtitle are hidden and the fields the documenter does not
    /// fill are read-only.
    /// </summary>
    public class kEditDetails : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // Grid column, card property, label text key, the autocomplete list ("" none, "P"/"T"
        // the category's products or teams).
        private static readonly object[,] Fields =
        {
            { 4, "yearTxt", "Year", "" },
            { 5, "product", "Product", "P" },
            { 6, "serie", "Set", ResNames.A_SETWORDS },
            { 7, "Team", "Team", "T" },
            { 8, "cardNumber", "No.", "" },
            { 9, "description", "PlayDesc", ResNames.A_NAMES },
            { 11, "txtPriceBuyNow", "SaleP", "" },
            { 12, "txtPriceAuction", "AuctP", "" },
            { 13, "txtPriceSuggested", "Value$", "" },
            { 14, "rookie", "RC", "" },
            { 15, "handSigned", "AUT", "" },
            { 16, "memorabilia", "Memor", ResNames.A_MEMORABILIA },
            { 17, "serialNumbered", "Serialn", "" },
            { 18, "special", "Special", ResNames.A_SPECIALFEATURE },
            { 19, "txtGrade", "Grd", "" },
            { 20, "Grader", "GrdCie", "" },
            { 21, "subTitle", "SubTitle", ResNames.A_SUBTITLES },
            { 22, "CSKU", "SKU", "" },
            { 23, "SoldPrice", "Sold Price", "" }
        };
        private static readonly int[] DocumenterHidden = { 11, 12, 13, 21 };
        private static readonly int[] DocumenterReadOnly = { 14, 15, 16, 17, 18, 19, 20 };

        private readonly Dictionary<int, Control> _inputs = new Dictionary<int, Control>();
        private readonly Dictionary<int, Label> _labels = new Dictionary<int, Label>();
        private readonly Dictionary<int, string> _shown = new Dictionary<int, string>();
        private Label _category;
        private Label _status;
        private Button _statusButton;
        private LinkLabel _location;
        private Card _card;
        private bool _documenterMode;
        private bool _editEnabled = true;
        private bool _showing;
        private ValrovexMain _km;
        private AutoCompleteManager _acm;

        public event EventHandler FieldChanged;
        public event EventHandler StatusButtonClicked;
        public event EventHandler LocationClicked;

        public kEditDetails()
        {
            LanguageManager lm = LanguageManager.Instance;
            int y = 4;
            _category = new Label { Location = new Point(4, y), Size = new Size(260, 20), Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
            Controls.Add(_category);
            y += 24;
            for (int i = 0; i < Fields.GetLength(0); i++)
            {
                int col = (int)Fields[i, 0];
                string prop = (string)Fields[i, 1];
                var label = new Label { Text = lm.GetCommonText((string)Fields[i, 2]), Location = new Point(4, y + 3), Size = new Size(90, 18) };
                Control input;
                if (typeof(Card).GetProperty(prop).PropertyType == typeof(bool))
                {
                    var chk = new CheckBox { Tag = "c" + col, Location = new Point(98, y), AutoSize = true };
                    chk.CheckedChanged += (s, e) => { if (!_showing) FieldChanged?.Invoke(s, e); };
                    input = chk;
                }
                else
                {
                    var txt = (string)Fields[i, 3] == "" ? new TextBox() : new AutoCompleteWorldTextBox { StartOnly = false };
                    txt.Tag = "t" + col;
                    txt.Location = new Point(98, y);
                    txt.Width = 170;
                    txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    txt.Leave += Text_Leave;
                    input = txt;
                }
                _labels[col] = label;
                _inputs[col] = input;
                Controls.Add(label);
                Controls.Add(input);
                y += 26;
                if (col == 9)
                {
                    // The status, changed through its own dialog, comes after the description.
                    _status = new Label { Location = new Point(4, y + 5), Size = new Size(90, 18) };
                    _statusButton = new Button { Text = lm.GetCommonText("Status"), Location = new Point(98, y), Size = new Size(170, 24), Tag = "b10" };
                    _statusButton.Click += (s, e) => StatusButtonClicked?.Invoke(this, e);
                    Controls.Add(_status);
                    Controls.Add(_statusButton);
                    y += 28;
                }
            }
            _location = new LinkLabel { Location = new Point(4, y + 4), AutoSize = true };
            _location.LinkClicked += (s, e) => LocationClicked?.Invoke(this, EventArgs.Empty);
            Controls.Add(_location);
            AutoScroll = true;
        }

        public Card card
        {
            get { return _card; }
            set { _card = value; ShowCard(); }
        }

        public bool DocumenterMode
        {
            get { return _documenterMode; }
            set
            {
                _documenterMode = value;
                foreach (int col in DocumenterHidden) _inputs[col].Visible = _labels[col].Visible = !value;
                ApplyEnabled();
            }
        }

        public bool EditEnabled
        {
            get { return _editEnabled; }
            set { _editEnabled = value; ApplyEnabled(); }
        }

        public void SetACM(AutoCompleteManager acm)
        {
            _acm = acm;
            for (int i = 0; i < Fields.GetLength(0); i++)
            {
                string list = (string)Fields[i, 3];
                if (list.Length > 1 && _inputs[(int)Fields[i, 0]] is AutoCompleteWorldTextBox t) t.Values = acm.GetArray(list);
            }
        }

        public void CompleteInitialisation(ValrovexMain km, DictionnaryManager dm, AutoCompleteManager acm, ProductManagerV2 pm)
        {
            _km = km;
            SetACM(acm);
        }

        /// <summary>
        /// Writes every field into the card; a field that changed marks the card modified. False
        /// when there is no card or a value does not fit its field (that field is left as it was).
        /// </summary>
        public bool ReadFieldsUpdateCard()
        {
            if (_card == null) return false;
            bool ok = true;
            for (int i = 0; i < Fields.GetLength(0); i++)
            {
                int col = (int)Fields[i, 0];
                PropertyInfo p = typeof(Card).GetProperty((string)Fields[i, 1]);
                string text = InputText(_inputs[col]);
                if (text == Shown(p)) continue;
                try
                {
                    p.SetValue(_card, ToValue(text, p.PropertyType));
                    _card.modified = true;
                }
                catch (Exception e)
                {
                    log.Warn("ReadFieldsUpdateCard " + p.Name + ": " + text, e);
                    ok = false;
                }
            }
            return ok;
        }

        /// <summary>Shows again the field of that grid column from the card.</summary>
        public void UpdateSpecificField(int col)
        {
            if (_card == null) return;
            _showing = true;
            if (col == 10)
            {
                _status.Text = _card.SaleStatus;
            }
            else if (_inputs.TryGetValue(col, out Control input))
            {
                for (int i = 0; i < Fields.GetLength(0); i++)
                {
                    if ((int)Fields[i, 0] == col) SetInput(input, Shown(typeof(Card).GetProperty((string)Fields[i, 1])));
                }
            }
            _showing = false;
        }

        private void ShowCard()
        {
            _showing = true;
            for (int i = 0; i < Fields.GetLength(0); i++)
            {
                int col = (int)Fields[i, 0];
                SetInput(_inputs[col], _card == null ? "" : Shown(typeof(Card).GetProperty((string)Fields[i, 1])));
            }
            _category.Text = _card == null ? "" : _card.category + " " + _card.quality;
            _status.Text = _card?.SaleStatus;
            _location.Text = _card?.storeBox == null ? "" : _card.storeBox.ToStringNiceP();
            if (_card != null && _km != null && _acm != null && !string.IsNullOrEmpty(_card.category))
            {
                // Products and teams are listed per category.
                string categ = _km.Categs.GetKListCateg(_card.category).ToLowerInvariant();
                ((AutoCompleteWorldTextBox)_inputs[5]).Values = _acm.GetArray("P" + categ);
                ((AutoCompleteWorldTextBox)_inputs[7]).Values = _acm.GetArray("T" + categ);
            }
            _showing = false;
        }

        private void Text_Leave(object sender, EventArgs e)
        {
            var t = (TextBox)sender;
            int col = int.Parse(((string)t.Tag).Substring(1));
            if (_card == null || !_shown.TryGetValue(col, out string before) || t.Text == before) return;
            _shown[col] = t.Text;
            // The serial number is read back from the card by the grid.
            if (col == 17) _card.serialNumbered = t.Text;
            FieldChanged?.Invoke(t, EventArgs.Empty);
        }

        private void SetInput(Control input, string value)
        {
            int col = int.Parse(((string)input.Tag).Substring(1));
            _shown[col] = value;
            if (input is CheckBox chk) chk.Checked = value == bool.TrueString;
            else input.Text = value;
        }

        private string Shown(PropertyInfo p)
        {
            object v = p.GetValue(_card);
            return v is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : v?.ToString() ?? "";
        }

        private static string InputText(Control input)
        {
            return input is CheckBox chk ? chk.Checked.ToString() : input.Text;
        }

        private static object ToValue(string text, Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(string)) return text;
            if (text.Trim().Length == 0 && t != type) return null;
            return Convert.ChangeType(text, t, CultureInfo.CurrentCulture);
        }

        private void ApplyEnabled()
        {
            foreach (var kv in _inputs)
            {
                bool ro = !_editEnabled || (_documenterMode && Array.IndexOf(DocumenterReadOnly, kv.Key) >= 0);
                if (kv.Value is TextBox t) t.ReadOnly = ro;
                else kv.Value.Enabled = !ro;
            }
            _statusButton.Enabled = _editEnabled;
        }
    }
}
