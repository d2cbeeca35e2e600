/*
 * Seven label and text box pairs are built in code, and each address property reads or writes one
 * box by index. Setting a property also records the value as that box's initial one. On OK, the
 * handler compares every trimmed box with its recorded value and sets modified when one differs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelritixLib.UI
{
    /// <summary>
    /// A dialog to edit a name and postal address; on OK, modified tells whether any field was
    /// changed.
    /// </summary>
    public class EditAddress : Form
    {
        /// <summary>
        /// Index order: 0 name, 1 and 2 address lines, 3 city, 4 state, 5 country, 6 postal code,
        /// matching labels and the properties below.
        /// </summary>
        private readonly TextBox[] _fields = new TextBox[7];
        /// <summary>
        /// A slot stays null for a field never set, and the OK check compares it as an empty
        /// string.
        /// </summary>
        private readonly string[] _initial = new string[7];

        public bool modified;

        public EditAddress()
        {
            // The empty caption belongs to the second address line, under Address.
            string[] labels = { "Name", "Address", "", "City", "State", "Country", "Postal code" };
            for (int i = 0; i < _fields.Length; i++)
            {
                // Example: row 3 (City) puts its label at y 15 + 84 = 99 and its box at y 12 + 84
                // = 96.
                Controls.Add(new Label { Text = labels[i], Location = new Point(12, 15 + 28 * i), Size = new Size(90, 20) });
                _fields[i] = new TextBox { Location = new Point(108, 12 + 28 * i), Width = 264 };
                Controls.Add(_fields[i]);
            }
            var ok = new Button { Text = "OK", Location = new Point(216, 212) };
            ok.Click += (s, e) =>
            {
                for (int i = 0; i < _fields.Length; i++)
                    modified |= _fields[i].Text.Trim() != (_initial[i] ?? "");
                DialogResult = DialogResult.OK;
            };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(297, 212) };
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Address";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(384, 246);
        }

        private string Get(int i)
        {
            // Getters return trimmed text, so callers never get the spaces a user typed around a
            // value.
            return _fields[i].Text.Trim();
        }

        private void Set(int i, string value)
        {
            // Kept untrimmed as the reference for the OK comparison.
            _initial[i] = value;
            _fields[i].Text = value;
        }

        public string AddrName { get { return Get(0); } set { Set(0, value); } }
        public string AddrLn1 { get { return Get(1); } set { Set(1, value); } }
        public string AddrLn2 { get { return Get(2); } set { Set(2, value); } }
        public string AddrCity { get { return Get(3); } set { Set(3, value); } }
        public string AddrState { get { return Get(4); } set { Set(4, value); } }
        public string AddrCountry { get { return Get(5); } set { Set(5, value); } }
        public string AddrPostal { get { return Get(6); } set { Set(6, value); } }
    }
}
