using System;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Confirms an action on an invoice (mark paid, cancel): its icon, title and two lines telling
    /// what follows, and a note to keep with the invoice. A one-character detail is an icon.
    /// </summary>
    public partial class ActionDetails : CustomFontBaseForm
    {
        public ActionDetails(string faIcon, string title, string details1, string details2, string notePrompt)
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            lbIcon.Text = faIcon;
            lbTitle.Text = Text = title;
            lbDetails1.Text = details1;
            if (details2.Length == 1)
            {
                lbDetails2.Font = CreateCustomFont(24F);
            }
            lbDetails2.Text = details2;
            lbNote.Text = notePrompt;
        }

        public string GetNote()
        {
            return txtNote.Text.Trim();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
