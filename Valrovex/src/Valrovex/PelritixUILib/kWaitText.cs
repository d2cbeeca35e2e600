using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// A line of text shown while a long task runs, after an hourglass glyph in the icon font.
    /// </summary>
    public class kWaitText : CustomFontBaseUserControl
    {
        private Label _labelFa;
        private Label _label;

        public kWaitText()
        {
            _label = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
            _labelFa = new Label { Dock = DockStyle.Left, Width = 32, TextAlign = ContentAlignment.MiddleCenter, Font = CreateCustomFont(14), Text = "\uf254" };
            Controls.Add(_label);
            Controls.Add(_labelFa);
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _label.Text; }
            set { _label.Text = value; _label.Refresh(); }
        }
    }
}
