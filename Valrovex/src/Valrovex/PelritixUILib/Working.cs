using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
    /// <summary>
    /// The busy window that ValrovexUIHelper.ShowWork opens on its own thread: an hourglass glyph
    /// and the current message.
    /// </summary>
    public class Working : CustomFontBaseForm
    {
        private Label _labelFa;
        private Label _labelMessage;

        public Working()
        {
            _labelMessage = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Text = "Working..." };
            _labelFa = new Label { Dock = DockStyle.Left, Width = 60, TextAlign = ContentAlignment.MiddleCenter, Font = CreateCustomFont(24), Text = "\uf254", ForeColor = Color.DarkOrange };
            Controls.Add(_labelMessage);
            Controls.Add(_labelFa);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            TopMost = true;
            ClientSize = new Size(320, 70);
            Text = "Valrovex";
        }

        public string Message
        {
            get { return _labelMessage.Text; }
            set { _labelMessage.Text = value; }
        }
    }
}
