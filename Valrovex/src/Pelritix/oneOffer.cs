using System;
using System.Windows.Forms;
using System.Drawing;
using Valrovex.PelritixUILib;
using Valrovex.PelritixLib;
using Valrovex.CommLib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// One row of an offer list showing buyer, amount, and accept, decline and counter buttons.
    /// </summary>
    public class OneOffer : UserControl
    {
        Guid _BuyerAccount;

        private System.ComponentModel.IContainer components;
        private Label lbDateTime;
        private Label label1;
        private Label lbAmount;
        private kFaButton btnAccept;
        private kFaButton btnDecline;
        private kRatedUser kRatedUser1;
        private kFaButton btnCounter;

        public event EventHandler UserClicked;
        public OneOffer()
        {
            InitializeComponent();
            // Set after InitializeComponent so it replaces the designer colour.
            btnDecline.BackColor = Color.DarkRed;

            LanguageManager.Instance.SetControlsText(this);
            kRatedUser1.UserClicked += kRatedUser1_UserClicked;
        }
        void kRatedUser1_UserClicked(object sender, EventArgs e)
        {
            // Re-raised with this row as sender so listeners can read BuyerName and BuyerAccount.
            if (UserClicked != null)
            {
                UserClicked.Invoke(this, e);
            }
        }
        internal void SetOffer(WebAccount wa, WebOffer wo, WebRealTime wrt)
        {
            lbDateTime.Text = "";
            // Two decimals, e.g. 12.5 shows as "$ 12.50".
            lbAmount.Text = "$ " + wo.amount.ToString("F2");

            kRatedUser1.UserId = wa.accountName;
            _BuyerAccount = wo.buyerAccountId;
            kRatedUser1.GetBuyerRating(_BuyerAccount, wrt);
            // Counter stays visible only when offerId is Guid.Empty.
            if (wo.offerId != Guid.Empty)
            {
                btnCounter.Visible = false;
            }
        }
        /// <summary>
        /// This overload never sets BuyerAccount, so it stays Guid.Empty on a new row.
        /// </summary>
        internal void SetOffer(eBayOffer ebo)
        {
            lbDateTime.Text = "";
            lbAmount.Text = "$ " + ebo.amount.ToString("F2");

            kRatedUser1.UserId = ebo.UserID;
            kRatedUser1.eBayClient();
            kRatedUser1.SeteBayScore(ebo.feedbackScore);

        }
        public string BuyerName
        {
            get
            {
                return kRatedUser1.UserId;
            }
        }
        public Guid BuyerAccount
        {
            get
            {
                return _BuyerAccount;
            }
        }
        /// <summary>
        /// Returns the shown text with its "$ " prefix, not a number.
        /// </summary>
        public string Amount
        {
            get
            {
                return lbAmount.Text;
            }
        }
        /// <summary>
        /// Handlers go straight onto the buttons, so sender is the button, not this row.
        /// </summary>
        public event EventHandler ClickAccept
        {
            add
            {
                btnAccept.Click += value;
            }
            remove
            {
                btnAccept.Click -= value;
            }
        }
        public event EventHandler ClickDecline
        {
            add
            {
                btnDecline.Click += value;
            }
            remove
            {
                btnDecline.Click -= value;
            }
        }
        public event EventHandler ClickCounter
        {
            add
            {
                btnCounter.Click += value;
            }
            remove
            {
                btnCounter.Click -= value;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lbDateTime = new Label();
            this.label1 = new Label();
            this.lbAmount = new Label();
            this.btnAccept = new kFaButton();
            this.btnDecline = new kFaButton();
            this.btnCounter = new kFaButton();
            this.kRatedUser1 = new kRatedUser();
            this.SuspendLayout();
            // 
            // lbDateTime
            // 
            this.lbDateTime.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.lbDateTime.Location = new Point(140, 6);
            this.lbDateTime.Name = "lbDateTime";
            this.lbDateTime.Size = new Size(63, 30);
            this.lbDateTime.TabIndex = 0;
            this.lbDateTime.Text = "2015-07-30 14:28";
            this.lbDateTime.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 27);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "@Offer";
            // 
            // lbAmount
            // 
            this.lbAmount.AutoSize = true;
            this.lbAmount.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lbAmount.Location = new Point(58, 23);
            this.lbAmount.Name = "lbAmount";
            this.lbAmount.Size = new Size(99, 20);
            this.lbAmount.TabIndex = 3;
            this.lbAmount.Text = "$ 15988.74";
            // 
            // btnAccept
            // 
            this.btnAccept.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnAccept.FaText = "\uF058";
            this.btnAccept.Location = new Point(202, 4);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new Size(127, 35);
            this.btnAccept.TabIndex = 4;
            this.btnAccept.Text = "@Accept";
            // 
            // btnDecline
            // 
            this.btnDecline.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDecline.FaText = "\uF057";
            this.btnDecline.Location = new Point(332, 4);
            this.btnDecline.Name = "btnDecline";
            this.btnDecline.Size = new Size(131, 35);
            this.btnDecline.TabIndex = 5;
            this.btnDecline.Text = "@Decline";
            // 
            // btnCounter
            // 
            this.btnCounter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCounter.FaText = "\uF06A";
            this.btnCounter.Location = new Point(469, 4);
            this.btnCounter.Name = "btnCounter";
            this.btnCounter.Size = new Size(131, 35);
            this.btnCounter.TabIndex = 7;
            this.btnCounter.Text = "@Counter";
            // 
            // kRatedUser1
            // 
            this.kRatedUser1.BackColor = Color.Transparent;
            this.kRatedUser1.Linkable = true;
            this.kRatedUser1.Location = new Point(0, 0);
            this.kRatedUser1.Name = "kRatedUser1";
            this.kRatedUser1.Size = new Size(142, 21);
            this.kRatedUser1.TabIndex = 6;
            this.kRatedUser1.UserId = "Client Id";
            // 
            // OneOffer
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.btnCounter);
            this.Controls.Add(this.kRatedUser1);
            this.Controls.Add(this.btnDecline);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.lbAmount);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbDateTime);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = "OneOffer";
            this.Size = new Size(605, 42);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
