using System;
using System.Linq;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Picks the destinations (descriptions of the site's shipping locations) of one international
    /// shipping service; selectedDest holds those checked on OK.
    /// </summary>
    public partial class eBayDest : Form
    {
        public string[] selectedDest = new string[0];

        /// <param name="checkedAtStart">whether the first and the second destination start checked</param>
        public eBayDest(string[] destinations, bool[] checkedAtStart, string serviceName)
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
            labelService.Text = serviceName;
            clbDest.Items.AddRange(destinations);
            for (int i = 0; i < checkedAtStart.Length && i < clbDest.Items.Count; i++)
            {
                clbDest.SetItemChecked(i, checkedAtStart[i]);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            selectedDest = clbDest.CheckedItems.OfType<string>().ToArray();
            DialogResult = DialogResult.OK;
        }
    }
}
