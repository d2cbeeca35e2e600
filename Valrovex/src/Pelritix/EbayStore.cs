/*
 * Shows the seller's eBay plan, read once in the constructor, and the authentication state of
 * MCMain's KE client. The status label shows "eBay OK" or the client's lastError. A click on
 * Authorize asks KE to authenticate only when the client is not authenticated yet. It then
 * refreshes the status, enables the button again and raises Autorized, whatever the outcome of the
 * attempt.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.CommLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's eBay panel: the seller's eBay plan and the connection of the program to the
    /// seller's eBay account. Authorize has KE fetch the eBay token the account holds on the web
    /// server; Autorized is raised after each attempt, KE.Active then tells the result.
    /// </summary>
    public class EbayStore : UserControl
    {
        private MCMain _mcMain;
        private Label lbPlan;
        private Label lbStatus;
        private Button btnAuthorize;

        public event EventHandler Autorized;

        public EbayStore(MCMain mcMain)
        {
            _mcMain = mcMain;
            InitializeComponent();
            lbPlan.Text = _mcMain.seller.webProducts.GetEbayPlanDesc();
            ShowStatus();
        }

        private void ShowStatus()
        {
            BelvonoEbay ke = _mcMain.KE;
            lbStatus.Text = ke.ClientIsAuthenticate() ? "eBay OK" : ke.lastError;
        }

        private void btnAuthorize_Click(object sender, EventArgs e)
        {
            // The button stays disabled for the whole attempt, because TryToAuthenticate runs on
            // the UI thread.
            btnAuthorize.Enabled = false;
            BelvonoEbay ke = _mcMain.KE;
            if (!ke.ClientIsAuthenticate())
            {
                ke.TryToAuthenticate();
            }
            ShowStatus();
            btnAuthorize.Enabled = true;
            // Autorized is also raised when the client was already authenticated or when the
            // attempt failed, so handlers have to read KE themselves.
            if (Autorized != null)
            {
                Autorized(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.lbPlan = new Label();
            this.lbStatus = new Label();
            this.btnAuthorize = new Button();
            this.SuspendLayout();
            // 
            // lbPlan
            // 
            this.lbPlan.AutoSize = true;
            this.lbPlan.Location = new Point(20, 15);
            this.lbPlan.Name = "lbPlan";
            // 
            // btnAuthorize
            // 
            this.btnAuthorize.Location = new Point(20, 45);
            this.btnAuthorize.Name = "btnAuthorize";
            this.btnAuthorize.Size = new Size(200, 30);
            this.btnAuthorize.TabIndex = 0;
            this.btnAuthorize.Text = "@EbAuthorize";
            this.btnAuthorize.Click += new EventHandler(this.btnAuthorize_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.ForeColor = Color.DarkRed;
            this.lbStatus.Location = new Point(240, 53);
            this.lbStatus.Name = "lbStatus";
            // 
            // EbayStore
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbPlan);
            this.Controls.Add(this.btnAuthorize);
            this.Controls.Add(this.lbStatus);
            this.Name = "EbayStore";
            this.Size = new Size(700, 100);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
