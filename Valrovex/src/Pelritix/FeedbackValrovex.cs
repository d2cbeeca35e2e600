/*
 * Shows one order's buyer, invoice number and card count and amount, with two star widgets for
 * rating prompt payment and transaction ease. SetOrder must be called first. It stores the order
 * in _o and loads both star widgets from its RateFast and RateEase. After that, each star click
 * and ReadValues copy the star counts back into that stored order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Valrovex.DB;

using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    public class FeedbackValrovex : UserControl
    {
        /// <summary>
        /// Must be set by SetOrder before any star click or ReadValues, since both write through
        /// it.
        /// </summary>
        Order _o;

        private System.ComponentModel.IContainer components;
        private kRatedUser kRatedUser1;
        private Label lbInvoice;
        private Label lbDetails;
        private GroupBox groupBox1;
        private Label lbFast;
        private Label lbEase;
        private kStar kStarEase;
        private kStar kStarFast;

        public FeedbackValrovex()
        {
            InitializeComponent();
        }

        #region Internal 

        internal void SetOrder(MCMain mcMain, Order o)
        {
            _o = o;

            kRatedUser1.UserId = o.wo.buyerUsername;
            kRatedUser1.GetBuyerRating(o.wo.buyerAccountId, mcMain.wrt);
            lbInvoice.Text = "Invoice " + o.wo.invoiceNumber;
            // For vNbCards 12 and vAmount 250.50 this gives "12 cards : $ 250.50".
            lbDetails.Text = String.Format("{0} cards : $ {1}", o.vNbCards, o.vAmount);
            kStarFast.Stars = _o.RateFast;
            kStarEase.Stars = _o.RateEase;
        }

        internal Order ReadValues()
        {
            // Both stars are read again here, so the order matches the widgets even if Stars
            // changed without a StarClick.
            _o.RateFast = kStarFast.Stars;
            _o.RateEase = kStarEase.Stars;

            return _o;
        }

        #endregion

        #region Events

        /// <summary>
        /// Wired to kStarFast.StarClick in InitializeComponent, so the order changes as soon as a
        /// star is clicked.
        /// </summary>
        private void kStarFast_Click(object sender, EventArgs e)
        {
            _o.RateFast = kStarFast.Stars;
        }

        private void kStarEase_Click(object sender, EventArgs e)
        {
            _o.RateEase = kStarEase.Stars;
        }

        #endregion

        #region Designer generated Code

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.kRatedUser1 = new Valrovex.Pelritix.kRatedUser();
            this.lbInvoice = new System.Windows.Forms.Label();
            this.lbDetails = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbFast = new System.Windows.Forms.Label();
            this.lbEase = new System.Windows.Forms.Label();
            this.kStarEase = new Valrovex.Pelritix.kStar();
            this.kStarFast = new Valrovex.Pelritix.kStar();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kRatedUser1
            // 
            this.kRatedUser1.BackColor = System.Drawing.Color.Transparent;
            this.kRatedUser1.Linkable = false;
            this.kRatedUser1.Location = new System.Drawing.Point(3, 3);
            this.kRatedUser1.Name = "kRatedUser1";
            this.kRatedUser1.Size = new System.Drawing.Size(142, 21);
            this.kRatedUser1.TabIndex = 52;
            this.kRatedUser1.UserId = "Client Id";
            // 
            // lbInvoice
            // 
            this.lbInvoice.AutoSize = true;
            this.lbInvoice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbInvoice.Location = new System.Drawing.Point(179, 8);
            this.lbInvoice.Name = "lbInvoice";
            this.lbInvoice.Size = new System.Drawing.Size(236, 16);
            this.lbInvoice.TabIndex = 53;
            this.lbInvoice.Text = "Invoice EB-543513845-435431543";
            // 
            // lbDetails
            // 
            this.lbDetails.AutoSize = true;
            this.lbDetails.BackColor = System.Drawing.Color.Gainsboro;
            this.lbDetails.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDetails.Location = new System.Drawing.Point(626, 8);
            this.lbDetails.Name = "lbDetails";
            this.lbDetails.Size = new System.Drawing.Size(136, 16);
            this.lbDetails.TabIndex = 54;
            this.lbDetails.Text = "999 Cards  $ 12500.97";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbFast);
            this.groupBox1.Controls.Add(this.lbEase);
            this.groupBox1.Controls.Add(this.kStarEase);
            this.groupBox1.Controls.Add(this.kStarFast);
            this.groupBox1.Location = new System.Drawing.Point(4, 31);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(793, 46);
            this.groupBox1.TabIndex = 55;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Valrovex";
            // 
            // lbFast
            // 
            this.lbFast.AutoSize = true;
            this.lbFast.BackColor = System.Drawing.Color.Gainsboro;
            this.lbFast.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbFast.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbFast.Location = new System.Drawing.Point(25, 17);
            this.lbFast.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.lbFast.Name = "lbFast";
            this.lbFast.Size = new System.Drawing.Size(188, 20);
            this.lbFast.TabIndex = 53;
            this.lbFast.Text = "Assess prompt payment :";
            // 
            // lbEase
            // 
            this.lbEase.AutoSize = true;
            this.lbEase.BackColor = System.Drawing.Color.Gainsboro;
            this.lbEase.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbEase.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lbEase.Location = new System.Drawing.Point(406, 17);
            this.lbEase.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
            this.lbEase.Name = "lbEase";
            this.lbEase.Size = new System.Drawing.Size(191, 20);
            this.lbEase.TabIndex = 52;
            this.lbEase.Text = "Assess transaction ease :";
            // 
            // kStarEase
            // 
            this.kStarEase.BackColor = System.Drawing.SystemColors.Control;
            this.kStarEase.ForeColor = System.Drawing.SystemColors.ControlText;
            this.kStarEase.Location = new System.Drawing.Point(600, 15);
            this.kStarEase.Margin = new System.Windows.Forms.Padding(0);
            this.kStarEase.Name = "kStarEase";
            this.kStarEase.Size = new System.Drawing.Size(140, 25);
            this.kStarEase.StarFontSize = 16F;
            this.kStarEase.Stars = 0;
            this.kStarEase.TabIndex = 51;
            this.kStarEase.StarClick += new System.EventHandler(this.kStarEase_Click);
            // 
            // kStarFast
            // 
            this.kStarFast.BackColor = System.Drawing.SystemColors.Control;
            this.kStarFast.ForeColor = System.Drawing.SystemColors.ControlText;
            this.kStarFast.Location = new System.Drawing.Point(216, 15);
            this.kStarFast.Margin = new System.Windows.Forms.Padding(0);
            this.kStarFast.Name = "kStarFast";
            this.kStarFast.Size = new System.Drawing.Size(140, 25);
            this.kStarFast.StarFontSize = 16F;
            this.kStarFast.Stars = 0;
            this.kStarFast.TabIndex = 50;
            this.kStarFast.StarClick += new System.EventHandler(this.kStarFast_Click);
            // 
            // FeedbackValrovex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lbDetails);
            this.Controls.Add(this.lbInvoice);
            this.Controls.Add(this.kRatedUser1);
            this.Name = "FeedbackValrovex";
            this.Size = new System.Drawing.Size(800, 80);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
