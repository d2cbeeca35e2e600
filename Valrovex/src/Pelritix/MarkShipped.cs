/*
 * Shows a shipping confirmation for a list of orders, with one rating panel for each order whose
 * Origin is not "EBAY". On validate, after a Yes/No prompt, each order gets a UTC shipping date
 * and the shipped flag, and each of its cards that is found is set to status "SHP". Outgoing
 * messages share one commDbMan transaction for the whole batch, while card updates use a new dbMan
 * transaction per order. An activity entry records the card count when at least one card changed
 * and StoreValid holds every bit of the mask. Validate sets DialogResult to OK even after a
 * failure; the other button sets Yes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.DB;
using Valrovex.PelritixUILib;
using System.Reflection;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Dialog that confirms shipment of a batch of orders, shows a rating panel per non-eBay order,
    /// then marks each order and its cards as shipped.
    /// </summary>
    public class MarkShipped : CustomFontBaseForm
    {
        /// <summary>
        /// Logger for this type, used only by the validate handler's catch block.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Application context that gives access to dbMan, commDbMan, wrt and seller; set once in
        /// the constructor.
        /// </summary>
        MCMain _mcMain;
        /// <summary>
        /// Holds the caller's list itself, so the default scores written in AddOrdersForFeedBack
        /// land on the same Order objects the validate handler reads.
        /// </summary>
        List<Order> _orders;

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel flowLayoutPanel1;
        private kFaButton btnCancel;
        private kFaButton btnValidate;
        private Label label1;
        private Label lbIcon;
        private Label lbRem1;
        private Label lbTitle;
        private Label label2;
        private Label lbMarkShipCnt;

        public MarkShipped(MCMain mcMain, List<Order> ordersToShip)
        {
            // Must run first so every label exists before SetControlsText and the count text are
            // applied.
            InitializeComponent();

            _mcMain = mcMain;
            _orders = ordersToShip;

            LanguageManager lm = LanguageManager.Instance;
            lm.SetControlsText(this);

            // The count covers the whole list, including eBay orders that get no rating panel.
            lbMarkShipCnt.Text = string.Format(lm.GetAppText("MarkShipCnt"), _orders.Count);

            AddOrdersForFeedBack();
        }
        /// <summary>
        /// An empty list adds no panels. Origin is compared with "EBAY" case-sensitively, so an
        /// order with Origin "ebay" would still get a panel.
        /// </summary>
        public void AddOrdersForFeedBack()
        {
            foreach (Order order in _orders)
            {
                if (order.Origin != "EBAY")
                {
                    // Unrated orders default both scores to 5 so the panel opens fully rated; an
                    // order with one nonzero score keeps both as they are.
                    if (order.RateEase == 0 && order.RateFast == 0)
                    {
                        order.RateEase = order.RateFast = 5;
                    }
                    // Each panel gets the context and its order; they stack in flowLayoutPanel1,
                    // which scrolls once they overflow because AutoScroll is on.
                    FeedbackValrovex fbk = new FeedbackValrovex();
                    fbk.SetOrder(_mcMain, order);
                    flowLayoutPanel1.Controls.Add(fbk);
                }

            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Uses Yes rather than Cancel, so the caller can tell this button from validate's OK;
            // nothing is written here.
            DialogResult = DialogResult.Yes;
        }
        private void btnValidate_Click(object sender, EventArgs e)
        {
            // Answering No leaves the dialog open with nothing written.
            if (ValrovexUIHelper.Confirmez(lbMarkShipCnt.Text, MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            // The busy window stays up until WorkDone below, which runs after success and after a
            // caught failure alike.
            ValrovexUIHelper.ShowWork();
            string failure = null;
            try
            {
                int cntUpd = 0;
                // Ended only once, after every order; if an exception is thrown first,
                // EndTransaction is skipped and the using block just disposes it.
                using (SqlCeTransaction trCom = _mcMain.commDbMan.GetTransaction())
                {
                    foreach (Order order in _orders)
                    {
                        // Taken per order, so orders in one batch can get slightly different
                        // timestamps.
                        order.wo.shippingDate = DateTimeOffset.UtcNow;
                        order.wo.isShipped = true;
                        // UpdateOrder is passed neither trCom nor tr.
                        _mcMain.dbMan.kdbOrders.UpdateOrder(order);

                        // Only VALROVEX orders queue an "OS" message, and their rating is posted
                        // only when both scores are nonzero.
                        if (order.Origin == "VALROVEX")
                        {
                            _mcMain.commDbMan.SaveOutComm(order.wo.orderId, "OS", trCom);

                            if (order.RateFast != 0 && order.RateEase != 0)
                            {
                                // PostRating takes no transaction argument.
                                _mcMain.wrt.PostRating(order.wo.orderId, order.RateFast, order.RateEase);
                            }
                        }


                        // Card status changes use a separate dbMan transaction, ended once per
                        // order after all its line items.
                        using (SqlCeTransaction tr = _mcMain.dbMan.GetTransaction())
                        {
                            // An order with no line items still opens and ends tr.
                            for (int i = 0; i < order.wo.lineItems.Length; i++)
                            {
                                Card card = _mcMain.dbMan.kdbCards.GetCardFromGuid(order.wo.lineItems[i].cardId.ToString(), false);
                                // Line items whose card is not found are skipped and not counted.
                                if (card != null)
                                {
                                    // storeBox and SaleStatus are passed back unchanged; only the
                                    // status becomes "SHP".
                                    _mcMain.dbMan.kdbCards.UpdateCardStatus(card.guid, "SHP", card.storeBox, card.SaleStatus, tr);
                                    // This checks IsOriginValrovex, not the Origin string tested
                                    // above; each found card queues a "UC" message when it is
                                    // false.
                                    if (!order.IsOriginValrovex)
                                    {
                                        _mcMain.commDbMan.SaveOutComm(card.guid, "UC", trCom);

                                    }
                                    // The count spans all orders, e.g. two orders with 3 and 2
                                    // found cards give 5.
                                    cntUpd++;
                                }
                            }
                            _mcMain.dbMan.EndTransaction(tr);
                        }
                    }
                    // Reached only when no order threw.
                    _mcMain.commDbMan.EndTransaction(trCom);
                }
                if (cntUpd > 0)
                {
                    // HasFlag is true only when every bit of the mask is also set in StoreValid.
                    if (_mcMain.seller.StoreValid.HasFlag((StepStoreValid)63))
                    {
                        // LogValue is the count as text, e.g. "5" for 5 cards; Details is left
                        // empty.
                        ActivityModel am = new ActivityModel()
                        {
                            LogKey = ActivityLogKeys.SHIPCARDS,
                            LogValue = cntUpd.ToString(),
                            Details = ""
                        };
                        _mcMain.commDbMan.AddActivity(am);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown once the busy window is closed; the dialog
                // still closes with OK below, so the list is reloaded with what was saved.
                log.Error("MarkShipped", ex);
                failure = ex.Message;
            }

            ValrovexUIHelper.WorkDone();
            if (failure != null) ValrovexUIHelper.MsgBoxError(failure);
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose; the base form is disposed
        /// in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a Gainsboro header band above y 216, a white rating panel below it, and two
        /// buttons at the bottom right. The panel is anchored on all sides and the buttons at the
        /// bottom right, so resizing the form widens the panel and moves the buttons with that
        /// corner.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnCancel = new kFaButton();
            this.btnValidate = new kFaButton();
            this.label1 = new Label();
            this.lbIcon = new Label();
            this.lbRem1 = new Label();
            this.lbTitle = new Label();
            this.label2 = new Label();
            this.lbMarkShipCnt = new Label();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = Color.White;
            this.flowLayoutPanel1.Location = new Point(1, 219);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(827, 259);
            this.flowLayoutPanel1.TabIndex = 19;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.FaText = "\uE603";
            this.btnCancel.Location = new Point(303, 484);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(253, 35);
            this.btnCancel.TabIndex = 21;
            this.btnCancel.Text = "@SCHUseShipper";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnValidate
            // 
            this.btnValidate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnValidate.FaText = "\uF058";
            this.btnValidate.Location = new Point(562, 484);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new Size(253, 35);
            this.btnValidate.TabIndex = 20;
            this.btnValidate.Text = "@SHCDone";
            this.btnValidate.Click += new EventHandler(this.btnValidate_Click);
            // 
            // label1
            // 
            this.label1.BackColor = Color.Gainsboro;
            this.label1.Font = this.CreateCustomFont(36F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.DarkOrange;
            this.label1.Location = new Point(1, -1);
            this.label1.Name = "label1";
            this.label1.Size = new Size(827, 87);
            this.label1.TabIndex = 23;
            this.label1.Text = "\uF0D1";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbIcon
            // 
            this.lbIcon.BackColor = Color.Gainsboro;
            this.lbIcon.Font = this.CreateCustomFont(36F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lbIcon.ForeColor = Color.DarkOrange;
            this.lbIcon.Location = new Point(1, 86);
            this.lbIcon.Name = "lbIcon";
            this.lbIcon.Size = new Size(827, 130);
            this.lbIcon.TabIndex = 22;
            this.lbIcon.Text = "\uE603";
            this.lbIcon.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lbRem1
            // 
            this.lbRem1.BackColor = Color.Gainsboro;
            this.lbRem1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lbRem1.ForeColor = Color.Black;
            this.lbRem1.Location = new Point(80, 111);
            this.lbRem1.Name = "lbRem1";
            this.lbRem1.Size = new Size(743, 105);
            this.lbRem1.TabIndex = 25;
            this.lbRem1.Text = "@ShouldShipper";
            // 
            // lbTitle
            // 
            this.lbTitle.AutoSize = true;
            this.lbTitle.BackColor = Color.Gainsboro;
            this.lbTitle.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lbTitle.ForeColor = Color.DimGray;
            this.lbTitle.Location = new Point(61, 86);
            this.lbTitle.Name = "lbTitle";
            this.lbTitle.Size = new Size(162, 25);
            this.lbTitle.TabIndex = 24;
            this.lbTitle.Text = "@ShipperBest";
            // 
            // label2
            // 
            this.label2.BackColor = Color.Gainsboro;
            this.label2.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(80, 34);
            this.label2.Name = "label2";
            this.label2.Size = new Size(743, 52);
            this.label2.TabIndex = 27;
            this.label2.Text = "@MarkShipDet";
            // 
            // lbMarkShipCnt
            // 
            this.lbMarkShipCnt.AutoSize = true;
            this.lbMarkShipCnt.BackColor = Color.Gainsboro;
            this.lbMarkShipCnt.Font = new Font("Microsoft Sans Serif", 15.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lbMarkShipCnt.ForeColor = Color.DimGray;
            this.lbMarkShipCnt.Location = new Point(61, 9);
            this.lbMarkShipCnt.Name = "lbMarkShipCnt";
            this.lbMarkShipCnt.Size = new Size(147, 25);
            this.lbMarkShipCnt.TabIndex = 26;
            this.lbMarkShipCnt.Text = "MarkShipCnt";
            // 
            // MarkShipped
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(827, 531);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lbMarkShipCnt);
            this.Controls.Add(this.lbRem1);
            this.Controls.Add(this.lbTitle);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lbIcon);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnValidate);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "MarkShipped";
            this.Text = "@MarkShip";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
