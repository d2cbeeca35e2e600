/*
 * Loads the seller's payment settings into the boxes and returns the edited values through the
 * getters. Nothing here writes back to the Seller, so the caller reads the getters and stores
 * them.
 */
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// StartSetup's payments panel: the PayPal account, typed twice, and whether other payment
    /// methods are accepted, with their details.
    /// </summary>
    public class Payments : UserControl
    {
        private Label lbPaypal;
        private Label lbPaypal2;
        private TextBox txtPaypal;
        private TextBox txtPaypal2;
        private CheckBox chkOther;
        private TextBox txtDetails;

        public Payments(Seller seller)
        {
            InitializeComponent();
            // Both boxes start with the stored account, so an unchanged account passes
            // SamePayPalAccount.
            txtPaypal.Text = txtPaypal2.Text = seller.PayPayPalAccount;
            chkOther.Checked = seller.PayOther;
            txtDetails.Text = seller.PayDetails;
        }

        public string GetPaypalAccount()
        {
            return txtPaypal.Text.Trim();
        }

        public bool SamePayPalAccount()
        {
            // Both sides are trimmed before the ordinal, case-sensitive comparison, so "a@b "
            // matches "a@b" but "A@b" does not.
            return txtPaypal.Text.Trim() == txtPaypal2.Text.Trim();
        }

        public bool GetAcceptOther()
        {
            return chkOther.Checked;
        }

        public string GetPayDetails()
        {
            return txtDetails.Text;
        }

        private void InitializeComponent()
        {
            this.lbPaypal = new Label();
            this.lbPaypal2 = new Label();
            this.txtPaypal = new TextBox();
            this.txtPaypal2 = new TextBox();
            this.chkOther = new CheckBox();
            this.txtDetails = new TextBox();
            this.SuspendLayout();
            // 
            // lbPaypal
            // 
            this.lbPaypal.AutoSize = true;
            this.lbPaypal.Location = new Point(20, 13);
            this.lbPaypal.Name = "lbPaypal";
            this.lbPaypal.Text = "@PPAccount";
            // 
            // txtPaypal
            // 
            this.txtPaypal.Location = new Point(200, 10);
            this.txtPaypal.Name = "txtPaypal";
            this.txtPaypal.Size = new Size(300, 20);
            this.txtPaypal.TabIndex = 0;
            // 
            // lbPaypal2
            // 
            this.lbPaypal2.AutoSize = true;
            this.lbPaypal2.Location = new Point(20, 43);
            this.lbPaypal2.Name = "lbPaypal2";
            this.lbPaypal2.Text = "@PPConfirm";
            // 
            // txtPaypal2
            // 
            this.txtPaypal2.Location = new Point(200, 40);
            this.txtPaypal2.Name = "txtPaypal2";
            this.txtPaypal2.Size = new Size(300, 20);
            this.txtPaypal2.TabIndex = 1;
            // 
            // chkOther
            // 
            this.chkOther.AutoSize = true;
            this.chkOther.Location = new Point(20, 75);
            this.chkOther.Name = "chkOther";
            this.chkOther.TabIndex = 2;
            this.chkOther.Text = "@PayOther";
            // 
            // txtDetails
            // 
            this.txtDetails.Location = new Point(200, 75);
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.Size = new Size(600, 120);
            this.txtDetails.TabIndex = 3;
            // 
            // Payments
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbPaypal);
            this.Controls.Add(this.txtPaypal);
            this.Controls.Add(this.lbPaypal2);
            this.Controls.Add(this.txtPaypal2);
            this.Controls.Add(this.chkOther);
            this.Controls.Add(this.txtDetails);
            this.Name = "Payments";
            this.Size = new Size(820, 210);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
