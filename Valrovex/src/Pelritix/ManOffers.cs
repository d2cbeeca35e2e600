/*
 * Loads the unpaid local orders into the lower grid, then the buyers' open offers from the web
 * server into the upper panel. It does both again whenever the main window raises OffersReceived,
 * a subscription made on Load and dropped on FormClosed. Offers are grouped per card into
 * CardOffers panels, whose Accept and Decline events both lead to Answer. Answer reports to the
 * server before touching the panels. Buyer accounts are fetched once and kept in _knowAccounts for
 * the form's life.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// The sales screen (toolbar "Sales"): the open offers of buyers on the seller's cards, read
    /// from the web server, one CardOffers per card, to accept or decline; and the sales not paid
    /// yet (local orders neither paid nor cancelled), whose details open on a double click. It
    /// reloads when the main window reports received offers.
    /// </summary>
    public class ManOffers : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain;
        /// <summary>
        /// Buyer accounts already fetched, by account id. A failed lookup is kept too, as a
        /// placeholder named by the id, so it is not asked again while this form lives.
        /// </summary>
        private Dictionary<Guid, WebAccount> _knowAccounts = new Dictionary<Guid, WebAccount>();
        /// <summary>
        /// Same array as the grid's data source, so a grid row index picks its order here.
        /// </summary>
        private Order[] _unpaid = new Order[0];

        private IContainer components;
        private SplitContainer splitContainer1;
        private KActionPanel kapOffers;
        private FlowLayoutPanel flpOffers;
        private KActionPanel kapUnpaid;
        private DataGridView grdUnpaid;
        private Label lbError;
        private ToolTip toolTip1;

        public ManOffers(MCMain mcMain)
        {
            _mcMain = mcMain;
            InitializeComponent();
            LanguageManager lang = LanguageManager.Instance;
            kapOffers.Text = lang.GetAppText("Offers");
            kapUnpaid.Text = lang.GetAppText("NotPaid");
            ValrovexUiUtil kUtil = new ValrovexUiUtil();
            Button btn = kUtil.ValrovexButton("Refresh", "\uF021", 26, 14);
            toolTip1.SetToolTip(btn, lang.GetCommonText("RefreshLst"));
            // Reloads only the offers, not the unpaid grid; the count returned is not used.
            btn.Click += async (s, e) => await LoadOffers();
            kapOffers.innerActionsPanel.Controls.Add(btn);

            grdUnpaid.AutoGenerateColumns = false;
            // One row per column: bound Order property, header text, then the settings
            // InitializeGridColunms reads. With AutoGenerateColumns off, only these columns
            // appear.
            string[,] cols = {
                { "vOrderDate", lang.GetCommonText("Date"), "t", "120", "" },
                { "vBuyerName", lang.GetAppText("Buyer"), "t", "150", "" },
                { "vFullName", lang.GetAppText("Name"), "t", "200", "" },
                { "vNbCards", lang.GetCommonText("Cards"), "t", "80", "c" },
                { "vAmount", lang.GetAppText("Amount"), "t", "100", "r" },
                { "vExtRef", "Ref", "t", "150", "" } };
            ValrovexUIHelper.InitializeGridColunms(grdUnpaid, cols);
        }

        private async void ManOffers_Load(object sender, EventArgs e)
        {
            // When kmf is null the form never reloads by itself; only the Refresh button reloads
            // the offers.
            if (_mcMain.kmf != null)
            {
                _mcMain.kmf.OffersReceived += Offers_Received;
            }
            LoadUnpaid();
            await LoadOffers();
        }

        private async void Offers_Received(object sender, EventArgs e)
        {
            LoadUnpaid();
            await LoadOffers();
        }

        internal void LoadUnpaid()
        {
            // Only orders neither paid nor cancelled are kept; _unpaid and the grid's data source
            // are replaced together so their indexes stay matched.
            _unpaid = _mcMain.dbMan.kdbOrders.GetOrders(new GetOrdersFilter { IsPaid = false, IsCancelled = false });
            grdUnpaid.DataSource = _unpaid;
        }

        /// <summary>
        /// Reads the open offers again; the offers on cards that are not in the local database are
        /// left out. Returns the number of offers shown.
        /// </summary>
        internal async Task<int> LoadOffers()
        {
            int cnt = 0;
            lbError.Visible = false;
            WebOffers wos = await _mcMain.wrt.GetOffers();
            flpOffers.SuspendLayout();
            // Disposing a control takes it out of Controls, so the loop runs from the end to keep
            // indexes valid. The old panels go even when the read failed.
            for (int i = flpOffers.Controls.Count - 1; i >= 0; i--)
            {
                flpOffers.Controls[i].Dispose();
            }
            if (wos == null)
            {
                // A null result means the request failed, and the server's last error is shown in
                // place of the panels.
                lbError.Text = _mcMain.wrt.GetLastError;
                lbError.Visible = true;
            }
            else
            {
                // Offers are grouped by card id, and each known card becomes one panel holding all
                // its offers in the order they came.
                foreach (var cardOffers in wos.offers.GroupBy(o => o.cardId))
                {
                    Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(cardOffers.Key.ToString(), false);
                    if (c == null)
                    {
                        log.Warn("Offer on unknown card " + cardOffers.Key);
                        continue;
                    }
                    CardOffers co = new CardOffers(c, null);
                    co.ClickAccept += CardOffers_ClickAccept;
                    co.ClickDecline += CardOffers_ClickDecline;
                    foreach (WebOffer wo in cardOffers)
                    {
                        WebAccount wa;
                        if (!_knowAccounts.TryGetValue(wo.buyerAccountId, out wa))
                        {
                            // A null answer from GetAccountDetails is replaced by an account named
                            // with the buyer id, so the offer still shows.
                            wa = await _mcMain.wrt.GetAccountDetails(wo.buyerAccountId) ?? new WebAccount { accountName = wo.buyerAccountId.ToString() };
                            _knowAccounts[wo.buyerAccountId] = wa;
                        }
                        co.AddOffer(wa, wo, _mcMain.wrt);
                        cnt++;
                    }
                    flpOffers.Controls.Add(co);
                }
            }
            flpOffers.ResumeLayout();
            return cnt;
        }

        /// <summary>
        /// The offer answered: the one holding the focus (the clicked button's row), else the
        /// card's only offer.
        /// </summary>
        private static OneOffer AnsweredOffer(CardOffers co)
        {
            return (co.ActiveControl as OneOffer) ?? co.getFirstOffer();
        }

        private async void CardOffers_ClickAccept(object sender, EventArgs e)
        {
            CardOffers co = (CardOffers)sender;
            await Answer(co, AnsweredOffer(co), true);
        }

        private async void CardOffers_ClickDecline(object sender, EventArgs e)
        {
            CardOffers co = (CardOffers)sender;
            await Answer(co, AnsweredOffer(co), false);
        }

        /// <summary>
        /// Sends the answer to the web server. An accepted offer sells the card: its whole panel
        /// goes; a declined one leaves the card's other offers.
        /// </summary>
        internal async Task<bool> Answer(CardOffers co, OneOffer oo, bool isAccepted)
        {
            // The offer sent is read back from the row's Tag.
            WebOffer wo = (WebOffer)oo.Tag;
            bool ok = await _mcMain.wrt.OfferResponse(wo, isAccepted);
            if (!ok)
            {
                // On failure nothing on screen changes, so the user can answer again.
                ValrovexUIHelper.MsgBoxWarn(_mcMain.wrt.GetLastError);
                return false;
            }
            if (isAccepted)
            {
                flpOffers.Controls.Remove(co);
                co.Dispose();
            }
            else
            {
                co.removeOffer(oo);
                oo.Dispose();
                // A card whose last offer is declined loses its panel too.
                if (co.OffersCnt == 0)
                {
                    flpOffers.Controls.Remove(co);
                    co.Dispose();
                }
            }
            return true;
        }

        internal IEnumerable<CardOffers> CardOffersShown
        {
            // Lists the card panels still on screen.
            get { return flpOffers.Controls.OfType<CardOffers>(); }
        }

        private void grdUnpaid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // The header row gives -1, hence the lower bound. The cast needs this form to be an
            // MDI child of KMainForm.
            if (e.RowIndex >= 0 && e.RowIndex < _unpaid.Length)
            {
                ((KMainForm)MdiParent).EditOrderDetails(_unpaid[e.RowIndex]);
            }
        }

        private void ManOffers_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_mcMain.kmf != null)
            {
                // Unsubscribing keeps the main window from calling into this closed form on the
                // next OffersReceived.
                _mcMain.kmf.OffersReceived -= Offers_Received;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components holds toolTip1.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            splitContainer1 = new SplitContainer();
            kapOffers = new KActionPanel();
            flpOffers = new FlowLayoutPanel();
            kapUnpaid = new KActionPanel();
            grdUnpaid = new DataGridView();
            lbError = new Label();
            toolTip1 = new ToolTip(components);
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            kapOffers.SuspendLayout();
            kapUnpaid.SuspendLayout();
            ((ISupportInitialize)grdUnpaid).BeginInit();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(kapOffers);
            splitContainer1.Panel2.Controls.Add(kapUnpaid);
            splitContainer1.Size = new Size(1040, 612);
            splitContainer1.SplitterDistance = 400;
            splitContainer1.TabIndex = 0;
            // 
            // kapOffers
            // 
            kapOffers.Controls.Add(lbError);
            kapOffers.Controls.Add(flpOffers);
            kapOffers.Dock = DockStyle.Fill;
            kapOffers.LabelHeight = 28;
            kapOffers.Location = new Point(0, 0);
            kapOffers.Name = "kapOffers";
            kapOffers.Size = new Size(1040, 400);
            kapOffers.TabIndex = 0;
            // 
            // flpOffers
            // 
            flpOffers.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flpOffers.AutoScroll = true;
            flpOffers.FlowDirection = FlowDirection.TopDown;
            flpOffers.Location = new Point(0, 28);
            flpOffers.Name = "flpOffers";
            flpOffers.Size = new Size(1040, 370);
            flpOffers.TabIndex = 1;
            flpOffers.WrapContents = false;
            // 
            // lbError
            // 
            lbError.AutoSize = true;
            lbError.ForeColor = Color.DarkRed;
            lbError.Location = new Point(10, 35);
            lbError.Name = "lbError";
            lbError.Visible = false;
            // 
            // kapUnpaid
            // 
            kapUnpaid.Controls.Add(grdUnpaid);
            kapUnpaid.Dock = DockStyle.Fill;
            kapUnpaid.LabelHeight = 28;
            kapUnpaid.Location = new Point(0, 0);
            kapUnpaid.Name = "kapUnpaid";
            kapUnpaid.Size = new Size(1040, 208);
            kapUnpaid.TabIndex = 0;
            // 
            // grdUnpaid
            // 
            grdUnpaid.AllowUserToAddRows = false;
            grdUnpaid.AllowUserToDeleteRows = false;
            grdUnpaid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdUnpaid.BorderStyle = BorderStyle.None;
            grdUnpaid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grdUnpaid.Location = new Point(0, 28);
            grdUnpaid.Name = "grdUnpaid";
            grdUnpaid.ReadOnly = true;
            grdUnpaid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdUnpaid.Size = new Size(1040, 178);
            grdUnpaid.TabIndex = 2;
            grdUnpaid.CellDoubleClick += new DataGridViewCellEventHandler(grdUnpaid_CellDoubleClick);
            // 
            // ManOffers
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1040, 612);
            ControlBox = false;
            Controls.Add(splitContainer1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "ManOffers";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "ManOffers";
            Load += new EventHandler(ManOffers_Load);
            FormClosed += new FormClosedEventHandler(ManOffers_FormClosed);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            kapOffers.ResumeLayout(false);
            kapOffers.PerformLayout();
            kapUnpaid.ResumeLayout(false);
            ((ISupportInitialize)grdUnpaid).EndInit();
            ResumeLayout(false);
        }
    }
}
