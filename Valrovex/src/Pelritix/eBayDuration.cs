/*
 * Builds the duration dialog from the counts of fixed-price and auction cards, and exposes the
 * chosen days through two properties. Each property maps its combo box's selected index into a
 * parallel day array. The auction default comes from the eBay ini setting, with 7 as the default
 * passed to ReadInt.
 */
using System;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Picks the listing duration (days) of the fixed-price cards and of the auction cards chosen;
    /// -1 is good till cancelled (GTC).
    /// </summary>
    public partial class eBayDuration : Form
    {
        /// <summary>
        /// Parallel to cbFixed's designer items, index for index, so adding a choice to only one
        /// side shifts every mapping.
        /// </summary>
        private static readonly int[] FixedDays = { -1, 3, 5, 7, 10, 30 };
        private static readonly int[] AuctionDays = { 1, 3, 5, 7, 10 };

        /// <summary>
        /// A selection must exist, since index -1 would throw here; the constructor selects an item
        /// in both boxes.
        /// </summary>
        public int FixedDuration { get { return FixedDays[cbFixed.SelectedIndex]; } }
        public int AuctionDuration { get { return AuctionDays[cbAuction.SelectedIndex]; } }

        public eBayDuration(MCMain mcMain, int cntFixed, int cntAuction)
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);

            labelFixed.Text = "Fixed price (" + cntFixed + ")";
            labelAuction.Text = "Auction (" + cntAuction + ")";
            cbFixed.SelectedIndex = 0;
            // Example: a stored 10 gives index 4, while a stored 2 is not in AuctionDays, so
            // IndexOf returns -1 and index 3 (7 days) is selected.
            int days = Array.IndexOf(AuctionDays, mcMain.KE.iniEbay.ReadInt(ResNames.I_SETUP, "AuctionDays", 7));
            cbAuction.SelectedIndex = days < 0 ? 3 : days;
            // A disabled box keeps its selection, so its property still returns days.
            cbFixed.Enabled = cntFixed > 0;
            cbAuction.Enabled = cntAuction > 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }
    }
}
