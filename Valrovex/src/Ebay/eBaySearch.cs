using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixService
{
    /// <summary>
    /// Asks what to look for in the eBay listings: words of the title (first line) or eBay item
    /// numbers (one a line).
    /// </summary>
    public partial class eBaySearch : Form
    {
        public List<string> QueryTextItems = new List<string>();
        public bool SearchEbayId;

        public eBaySearch()
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            QueryTextItems = txtQuery.Lines.Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            SearchEbayId = rbEbayId.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
