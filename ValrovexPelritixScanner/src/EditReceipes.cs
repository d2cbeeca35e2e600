using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// Debug dialog: the cropping recipes for black and white backgrounds, one recipe a line.
    /// </summary>
    public class EditReceipes : Form
    {
        private TextBox txtBlack;
        private TextBox txtWhite;

        public EditReceipes()
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
        }

        /// <summary>
        /// The recipe texts are newline-separated; the boxes show them one a line.
        /// </summary>
        public void SetBlackWhite(string black, string white)
        {
            txtBlack.Text = black.Replace("\n", "\r\n");
            txtWhite.Text = white.Replace("\n", "\r\n");
        }

        public string GetBlack()
        {
            return txtBlack.Text.Replace("\r", "");
        }

        public string GetWhite()
        {
            return txtWhite.Text.Replace("\r", "");
        }

        private void InitializeComponent()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.Controls.Add(new Label { Name = "lbBlack", Text = "Black", Dock = DockStyle.Fill }, 0, 0);
            table.Controls.Add(new Label { Name = "lbWhite", Text = "White", Dock = DockStyle.Fill }, 1, 0);
            txtBlack = new TextBox { Name = "txtBlack", Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9F) };
            txtWhite = new TextBox { Name = "txtWhite", Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9F) };
            table.Controls.Add(txtBlack, 0, 1);
            table.Controls.Add(txtWhite, 1, 1);

            Button btnOk = new Button { Name = "btnOk", Text = "#OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Name = "btnCancel", Text = "#Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);

            Controls.Add(table);
            Controls.Add(buttons);
            CancelButton = btnCancel;
            ClientSize = new Size(560, 320);
            StartPosition = FormStartPosition.CenterParent;
            Name = "EditReceipes";
            Text = "Receipes";
        }
    }
}
