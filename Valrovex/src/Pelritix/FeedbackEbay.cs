/*
 * Binds one order to the controls. SetOrder keeps the order and fills the controls from its wo and
 * esc. ReadValues writes the controls back into the esc of that same order and returns it, so
 * SetOrder must run first. Each SetOrder checks Shipped and unchecks Feedback, whatever the esc
 * held before. Carrier, tracking and comment are copied from the esc, and their text is trimmed on
 * the way back.
 */
using System;
using System.Windows.Forms;

using Valrovex.DB;

using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Shows one sold eBay order's buyer, invoice and totals, and writes into that order's esc what
    /// the eBay SHIPPED task sends: marked shipped with its carrier and tracking number, and a
    /// positive feedback with its comment (rating int.MinValue: no feedback).
    /// </summary>
    public class FeedbackEbay : UserControl
    {
        Order _o;

        private System.ComponentModel.IContainer components;
        private kRatedUser kRatedUser1;
        private Label lbInvoice;
        private Label lbDetails;
        private GroupBox groupBox1;
        private CheckBox chkShipped;
        private Label lbCarrier;
        private TextBox txtCarrier;
        private Label lbTracking;
        private TextBox txtTracking;
        private CheckBox chkFeedback;
        private TextBox txtComment;

        public FeedbackEbay()
        {
            InitializeComponent();
            LanguageManager.Instance.SetControlsText(this);
        }

        #region Internal

        internal void SetOrder(MCMain mcMain, Order o)
        {
            _o = o;

            kRatedUser1.UserId = o.wo.buyerUsername;
            kRatedUser1.eBayClient();
            lbInvoice.Text = "Invoice " + o.wo.invoiceNumber;
            // For example, an order with 3 cards for 12.5 shows "3 cards : $ 12.5".
            lbDetails.Text = String.Format("{0} cards : $ {1}", o.vNbCards, o.vAmount);
            chkShipped.Checked = true;
            txtCarrier.Text = o.esc.ShippingCarrier;
            txtTracking.Text = o.esc.TrackingNumber;
            chkFeedback.Checked = false;
            txtComment.Text = o.esc.comment;
        }

        internal Order ReadValues()
        {
            _o.esc.MarkAsShipped = chkShipped.Checked;
            _o.esc.ShippingCarrier = txtCarrier.Text.Trim();
            _o.esc.TrackingNumber = txtTracking.Text.Trim();
            // The rating is either 1 or int.MinValue, and the comment is stored even when no
            // feedback is given.
            _o.esc.rating = chkFeedback.Checked ? 1 : int.MinValue;
            _o.esc.comment = txtComment.Text.Trim();

            return _o;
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

        /// <summary>
        /// The feedback comment is capped at 80 characters by MaxLength on txtComment.
        /// </summary>
        private void InitializeComponent()
        {
            this.kRatedUser1 = new Valrovex.Pelritix.kRatedUser();
            this.lbInvoice = new System.Windows.Forms.Label();
            this.lbDetails = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkShipped = new System.Windows.Forms.CheckBox();
            this.lbCarrier = new System.Windows.Forms.Label();
            this.txtCarrier = new System.Windows.Forms.TextBox();
            this.lbTracking = new System.Windows.Forms.Label();
            this.txtTracking = new System.Windows.Forms.TextBox();
            this.chkFeedback = new System.Windows.Forms.CheckBox();
            this.txtComment = new System.Windows.Forms.TextBox();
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
            // 
            // lbInvoice
            // 
            this.lbInvoice.AutoSize = true;
            this.lbInvoice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbInvoice.Location = new System.Drawing.Point(179, 8);
            this.lbInvoice.Name = "lbInvoice";
            this.lbInvoice.Size = new System.Drawing.Size(236, 16);
            this.lbInvoice.TabIndex = 53;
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
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkShipped);
            this.groupBox1.Controls.Add(this.lbCarrier);
            this.groupBox1.Controls.Add(this.txtCarrier);
            this.groupBox1.Controls.Add(this.lbTracking);
            this.groupBox1.Controls.Add(this.txtTracking);
            this.groupBox1.Controls.Add(this.chkFeedback);
            this.groupBox1.Controls.Add(this.txtComment);
            this.groupBox1.Location = new System.Drawing.Point(4, 31);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(793, 72);
            this.groupBox1.TabIndex = 55;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "eBay";
            // 
            // chkShipped
            // 
            this.chkShipped.Location = new System.Drawing.Point(10, 17);
            this.chkShipped.Name = "chkShipped";
            this.chkShipped.Size = new System.Drawing.Size(150, 20);
            this.chkShipped.TabIndex = 0;
            this.chkShipped.Text = "@MarkShip";
            // 
            // lbCarrier
            // 
            this.lbCarrier.Location = new System.Drawing.Point(170, 19);
            this.lbCarrier.Name = "lbCarrier";
            this.lbCarrier.Size = new System.Drawing.Size(70, 16);
            this.lbCarrier.TabIndex = 1;
            this.lbCarrier.Text = "@Carrier";
            // 
            // txtCarrier
            // 
            this.txtCarrier.Location = new System.Drawing.Point(245, 16);
            this.txtCarrier.Name = "txtCarrier";
            this.txtCarrier.Size = new System.Drawing.Size(150, 20);
            this.txtCarrier.TabIndex = 2;
            // 
            // lbTracking
            // 
            this.lbTracking.Location = new System.Drawing.Point(410, 19);
            this.lbTracking.Name = "lbTracking";
            this.lbTracking.Size = new System.Drawing.Size(90, 16);
            this.lbTracking.TabIndex = 3;
            this.lbTracking.Text = "@TrackNo";
            // 
            // txtTracking
            // 
            this.txtTracking.Location = new System.Drawing.Point(505, 16);
            this.txtTracking.Name = "txtTracking";
            this.txtTracking.Size = new System.Drawing.Size(275, 20);
            this.txtTracking.TabIndex = 4;
            // 
            // chkFeedback
            // 
            this.chkFeedback.Location = new System.Drawing.Point(10, 43);
            this.chkFeedback.Name = "chkFeedback";
            this.chkFeedback.Size = new System.Drawing.Size(230, 20);
            this.chkFeedback.TabIndex = 5;
            this.chkFeedback.Text = "@PosFeedback";
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(245, 42);
            this.txtComment.MaxLength = 80;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(535, 20);
            this.txtComment.TabIndex = 6;
            // 
            // FeedbackEbay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lbDetails);
            this.Controls.Add(this.lbInvoice);
            this.Controls.Add(this.kRatedUser1);
            this.Name = "FeedbackEbay";
            this.Size = new System.Drawing.Size(800, 106);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
