/*
 * Prepares a batch of cards for listing on eBay and confirms them against the monthly allowance.
 * The constructor connects the settings panels to a shared EBCommon, adds action buttons that
 * Actions_Click routes by control Name, and fills the card grid. The grid's row i always shows
 * _cards[i], and the form changes those eBayCard objects in place: site code, currency, duration,
 * scheduled start, possibleDuplicate and SaleStatus. A site change recomputes the site, currency
 * and prices for every row. The listing button returns OK only after the screen, category codes
 * and allowance checks pass; cards that will not be listed are set back to BUY or RDY.
 */
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.Ebay;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.Properties;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    public partial class eBayOptions : Form
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private BelvonoEbay _KE;
        private eBayCard[] _cards;
        private MCMain _mcMain;
        private KollapseHelper _kf;
        /// <summary>
        /// _newListings is the value PopulateCardsGrid returns. _CntNonUniqueTitle counts the rows
        /// it paints red. _LstCntLastMonth is _lstLastMonth plus _lstPending, so pending add tasks
        /// count as allowance already used.
        /// </summary>
        private int _LstCntLastMonth, _newListings, _CntNonUniqueTitle, _lstLastMonth, _lstPending;
        private int _eBayAllowance;
        /// <summary>
        /// Never reassigned in this class, so DoHTMLPreview always wraps the description in a
        /// complete UTF-8 HTML page.
        /// </summary>
        private bool _preview = true;
        private LanguageManager lm = LanguageManager.Instance;
        /// <summary>
        /// Centres the row numbers that gridCards_RowPostPaint draws in the row headers.
        /// </summary>
        private StringFormat _centerFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        private EBTitleManager _EBTM;
        private EBCommon _ebCommon;
        /// <summary>
        /// Set only as the constructor's last step, so txtCanUS_TextChanged ignores text changes
        /// made while the panels are still being set up.
        /// </summary>
        private bool _loaded;

        /// <summary>
        /// The order of steps matters: the panels are initialised before EBCommon receives them,
        /// the grid columns exist before PopulateCardsGrid writes cells, and PopulateCardsGrid sets
        /// each card's currency before UpdateAmountForCards reads it.
        /// </summary>
        public eBayOptions(MCMain mcMain, eBayCard[] cards)
        {
            InitializeComponent();
            ebStore.CategMap.Font = gridCards.Font = this.Font;
            lm.SetControlsText(this);
            // The EBCListMod text is a format string that receives the number of cards in the
            // batch.
            kapCards.Text = string.Format(lm.GetAppText("EBCListMod"), cards.Length);
            _mcMain = mcMain;
            _KE = mcMain.KE;
            _cards = cards;
            _EBTM = new EBTitleManager(_KE.iniEbay);
            _eBayAllowance = _KE.AllowedCardsOnBayPerMonth();
            this.Text = _mcMain.seller.webProducts.GetEbayPlanDesc();
            // Falls back to a title built from the monthly allowance when the plan description is
            // null or empty.
            if (string.IsNullOrEmpty(this.Text)) { this.Text = "eBay connector " + _eBayAllowance.ToString() + " per month"; }

            ebSpecInf.Init(_KE);
            ebStore.Init(_KE);
            ebDescTmpl.Init(_KE);
            ebShpDom.Init(_KE);
            ebShpInt.Init(_KE);

            _ebCommon = new EBCommon(_mcMain, _KE);
            _ebCommon.ebSpecInf = this.ebSpecInf;
            _ebCommon.ebStore = this.ebStore;
            _ebCommon.ebDescTmpl = this.ebDescTmpl;
            _ebCommon.ebShpDom = this.ebShpDom;
            _ebCommon.ebShpInt = this.ebShpInt;
            _ebCommon.CreateSectionButtons(toolTip1);
            ebShpInt.FinalizeInit();

            ValrovexUiUtil kui = new ValrovexUiUtil();
            // The first argument becomes the button's Name, which Actions_Click switches on, so
            // both must stay spelled the same.
            Button b = kui.ValrovexButton("Preview", "\uF0F6", 26, 13);
            b.Click += new System.EventHandler(this.Actions_Click);
            ebDescTmpl.kap.innerActionsPanel.Controls.Add(b);
            toolTip1.SetToolTip(b, lm.GetAppText("EBViewTempl"));

            b = kui.ValrovexButton("Validate", "\uF14A", 28, 14);
            b.Click += new System.EventHandler(this.Actions_Click);
            toolTip1.SetToolTip(b, lm.GetAppText("EBTestList"));
            kapCards.innerActionsPanel.Controls.Add(b);

            // The Schedule and Duration buttons are added only when the allowance for eBay cards
            // is 100 or more; otherwise those actions cannot be reached from this form.
            if (_mcMain.seller.webProducts.AllowedEbayCards() >= 100)
            {
                b = kui.ValrovexButton("Schedule", "\uF275", 28, 14);
                b.Click += new System.EventHandler(this.Actions_Click);
                toolTip1.SetToolTip(b, lm.GetAppText("Schedule"));
                kapCards.innerActionsPanel.Controls.Add(b);

                b = kui.ValrovexButton("Duration", "\uF017", 28, 14);
                b.Click += new System.EventHandler(this.Actions_Click);
                toolTip1.SetToolTip(b, lm.GetAppText("DuraBtn"));
                kapCards.innerActionsPanel.Controls.Add(b);
            }

            InitializeGrids();
            ebStore.setStoreCategDataSource(_mcMain);
            _ebCommon.PopulateShipppingGrids();

            // Must run before UpdateAmountForCards, because it sets each card's _eB_Currency,
            // which the price conversion reads.
            _newListings = PopulateCardsGrid();
            UpdateAmountForCards();

            _lstLastMonth = _mcMain.EBayDB.ListingCntLastMonth();
            _lstPending = _mcMain.EBayDB.CountPendingAddTask();
            // Example: 40 listings last month plus 5 pending add tasks gives 45 counted against
            // the allowance.
            _LstCntLastMonth = _lstLastMonth + _lstPending;
            UpdateListingStats();
            log.Info(lbStats.Text);

            ebStore.PopulateStoreCategsMap();

            _kf = new KollapseHelper(flowLayoutPanel1);
            _kf.AddKap(ebSpecInf.kap);
            _kf.AddKap(ebShpDom.kap);
            _kf.AddKap(ebShpInt.kap);
            _kf.AddKap(ebDescTmpl.kap);
            _kf.AddKap(ebStore.kap);
            ebSpecInf.UpdateEbayKapTitle();

            // These handlers are attached after the panels are filled, so the setup itself raises
            // no TextChanged or Click through them.
            ebSpecInf.CanUS.TextChanged += new System.EventHandler(this.txtCanUS_TextChanged);
            ebSpecInf.bEbaySite.Click += new System.EventHandler(this.btnEbaySite_Click);
            _loaded = true;
        }

        /// <summary>
        /// A sender whose Name matches no case is ignored.
        /// </summary>
        private void Actions_Click(object sender, EventArgs e)
        {
            // The case labels must match the first argument given to ValrovexButton in the
            // constructor.
            switch ((sender as Control).Name)
            {
                case "Validate":
                    DoValidate();
                    break;
                case "Schedule":
                    Schedule();
                    break;
                case "Duration":
                    Duration();
                    break;
                case "Preview":
                    DoHTMLPreview();
                    break;
            }
        }

        private void InitializeGrids()
        {
            ebShpDom.InitGrids();
            ebShpInt.InitGrids();

            // Each row gives a column key, header text, a type flag, a width in pixels and option
            // letters. Row order fixes the column indexes used in the rest of the file: 0 title, 1
            // price, 2 auction price, 3 status, 4 eBay ID, 5 start, 6 end, 7 site, 8 duration.
            string[,] quickRef = { 
                                      {"Title", lm.GetCommonText("Card"), "t", "380", "o"},
                                      {"Price", lm.GetCommonText("Price"), "t", "70", "or"},
                                      {"Auction", lm.GetCommonText("AuctP"), "t", "75", "or"},
                                      {"Status", lm.GetCommonText("Status"), "t", "100", "o"},
                                      {"eBay ID", "eBay ID", "t", "90", "o"},
                                      {"Start", lm.GetCommonText("Start"), "t", "115", "o"},
                                      { "End", lm.GetCommonText("End"), "t", "115", "o" },
                                      {"Site", "Site", "t", "60", "oc"},
                                      {"Duration", "Duration", "t", "60", "cof"}
                                 };
            ValrovexUIHelper.InitializeGridColunms(this.gridCards, quickRef);
            gridCards.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            gridCards.ColumnHeadersHeight = 20;

            // Leaves room in the row header for the numbers drawn by gridCards_RowPostPaint.
            gridCards.RowHeadersWidth = 60;

            ebStore.InitGrids();
        }

        /// <summary>
        /// Returns the number of cards not yet in the recent SOON status, which is the count of new
        /// listings. Along the way it sets each card's site, currency and default duration, and
        /// flags title duplicates.
        /// </summary>
        private int PopulateCardsGrid()
        {
            // -1 stands for a fixed-price card with no end; column 8 shows it as GTC.
            int fixedPriceDuration = -1;
            // Defaults to 7 days when the setting is absent.
            int eBayCardDuration = _KE.iniEbay.ReadInt(ResNames.I_SETUP, "AuctionDays", 7);
            _CntNonUniqueTitle = 0;
            int cnt = 0;

            // Sizing the grid to the array keeps row i tied to _cards[i], which every handler
            // relies on.
            gridCards.RowCount = _cards.Length;
            for (int i = 0; i < _cards.Length; i++)
            {
                DateTime dtModif = Util.ParseDTO(_cards[i].DtModif);
                if (!eBayStatus.IsEbaySoonFixedAuctionStatus(_cards[i].status, dtModif))
                {
                    cnt++;
                }
                string titleLong = _EBTM.eBayTitle(_cards[i].card);
                gridCards[0, i].Value = titleLong;
                gridCards[3, i].Value = _cards[i].txtStatus;
                gridCards[4, i].Value = _cards[i]._eB_Id;
                // A card that has started keeps its site only while it is active and its end is
                // still in the future; otherwise it takes the current site.
                if (_cards[i]._eB_Start > DateTime.MinValue)
                {
                    gridCards[5, i].Value = _cards[i].DtStart;
                    gridCards[6, i].Value = _cards[i].DtEnd;
                    if (!eBayStatus.IsEbayActive(_cards[i].status) || !(_cards[i]._eB_End > DateTime.UtcNow))
                    {
                        if (_KE.eBayKmc.GetSiteCode != _cards[i]._eB_OriSiteCode)
                        {
                            // The modulo removes a SITECHANGED offset from the original code. If
                            // the current site equals the result, the card gets the plain code;
                            // otherwise it gets the current code plus SITECHANGED, which marks a
                            // site that differs from the original.
                            if (_KE.eBayKmc.GetSiteCode == (_cards[i]._eB_OriSiteCode % eBayCard.SITECHANGED))
                            { // site setting was changed back from another site to its original one
                                _cards[i]._eB_SiteCode = _KE.eBayKmc.GetSiteCode;
                            }
                            else
                            {
                                _cards[i]._eB_SiteCode = _KE.eBayKmc.GetSiteCode;
                                _cards[i]._eB_SiteCode += eBayCard.SITECHANGED;
                            }
                        }
                        _cards[i]._eB_Currency = _KE.ebInt.GetCurrencyCode(_KE.eBayKmc.GetSiteCode);
                    }
                }
                else
                {
                    _cards[i]._eB_SiteCode = _KE.eBayKmc.GetSiteCode;
                    _cards[i]._eB_Currency = _KE.ebInt.GetCurrencyCode(_KE.eBayKmc.GetSiteCode);
                }
                gridCards[7, i].Value = eBayKmc.GetStringForSiteCode(_cards[i]._eB_SiteCode);
                // Only an inactive card with a scheduled start shows the schedule, suffixed " sch"
                // on a light-blue cell; this replaces any start date written above.
                if (!eBayStatus.IsEbayActive(_cards[i].status) && _cards[i]._ScheduledStart > DateTime.MinValue)
                { // Scheduled
                    gridCards[5, i].Value = _cards[i].DtScheduled + " sch";
                    gridCards[5, i].Style.BackColor = Color.LightBlue;
                }
                else
                {
                    if (gridCards[5, i].Style.BackColor != Color.White)
                    {
                        gridCards[5, i].Style.BackColor = Color.White;
                    }
                }
                // A duration of 0 means unset and gets the default for the sale type. The else
                // branch also resets the duration, even for an active card, when SaleStatus
                // differs from ActualSaleStatus.
                if (!eBayStatus.IsEbayActive(_cards[i].status) && (_cards[i].Duration == 0))
                { // no duration => assign the default one
                    _cards[i].Duration = _cards[i].card.SaleStatus == "EBF" ? fixedPriceDuration : eBayCardDuration;
                }
                else if (_cards[i].card.SaleStatus != _cards[i].card.ActualSaleStatus)
                {
                    _cards[i].Duration = _cards[i].card.SaleStatus == "EBF" ? fixedPriceDuration : eBayCardDuration;
                }
                // 0 is shown blank, -1 as GTC, and any other value as the number of days.
                gridCards[8, i].Value = _cards[i].Duration == 0 ? "" : _cards[i].Duration == -1 ? "GTC" : _cards[i].Duration.ToString();

                // The local flag starts true and is cleared once a duplicate is confirmed; a
                // cleared flag turns the row red and sets the card's possibleDuplicate to true.
                if (!CardStatuses.IsEBay(_cards[i].card.ActualSaleStatus))
                { // title is being used for an eBay card but this card has changed status : this title is no more used by eBay
                    bool possibleDuplicate = true;
                    // An earlier row with the same title, compared case-insensitively, confirms a
                    // duplicate without querying the database.
                    for (int cmp = 0; cmp < i; ++cmp)
                    {
                        if (string.Compare((string)gridCards[0, cmp].Value, titleLong, true) == 0)
                        {
                            possibleDuplicate = false;
                            break;
                        }
                    }
                    if (possibleDuplicate)
                    {
                        // Examples: a result of just this card is not a duplicate; a result
                        // holding another card, or this card plus others, is a duplicate; null is
                        // not a duplicate.
                        Guid[] guidList = _mcMain.EBayDB.GetCardGuidWithSameTitle(titleLong);
                        if (guidList != null)
                        {
                            bool samecard = guidList.Contains(_cards[i].card.guid);
                            if (!samecard || (samecard && guidList.Length > 1))
                            { // real duplicate or same title as an eBay card
                                possibleDuplicate = false;
                            }
                        }
                    }
                    if (!possibleDuplicate)
                    {
                        gridCards.Rows[i].DefaultCellStyle.ForeColor = Color.Red;
                        _CntNonUniqueTitle++;
                        _cards[i].possibleDuplicate = true;
                    }
                }
            }
            // With no duplicates, the exclusion checkbox and the warning label are hidden, because
            // neither has anything to act on.
            if (_CntNonUniqueTitle != 0)
            {
                lbTitleNonUnique.Text = string.Format(LanguageManager.Instance.GetAppText("EBTitleDbl2"), _CntNonUniqueTitle);
            }
            else
            {
                chkExclDups.Visible = false;
                lbTitleNonUnique.Visible = false;
            }

            return cnt;
        }
        /// <summary>
        /// Applies the same site and currency rule as PopulateCardsGrid after a site change,
        /// refreshing only column 7; durations and duplicate flags are left as they are.
        /// </summary>
        private void UpdateSiteForCards()
        {
            for (int i = 0; i < _cards.Length; i++)
            {
                if (_cards[i]._eB_Start > DateTime.MinValue)
                {
                    if (!eBayStatus.IsEbayActive(_cards[i].status) || !(_cards[i]._eB_End > DateTime.UtcNow))
                    {
                        if (_KE.eBayKmc.GetSiteCode != _cards[i]._eB_OriSiteCode)
                        {
                            if (_KE.eBayKmc.GetSiteCode == (_cards[i]._eB_OriSiteCode % eBayCard.SITECHANGED))
                            { // site setting was changed back from another site to its original one
                                _cards[i]._eB_SiteCode = _KE.eBayKmc.GetSiteCode;
                            }
                            else
                            {
                                _cards[i]._eB_SiteCode = _KE.eBayKmc.GetSiteCode;
                                _cards[i]._eB_SiteCode += eBayCard.SITECHANGED;
                            }
                        }
                        _cards[i]._eB_Currency = _KE.ebInt.GetCurrencyCode(_KE.eBayKmc.GetSiteCode);
                    }
                }
                else
                {
                    _cards[i]._eB_SiteCode = _KE.eBayKmc.GetSiteCode;
                    _cards[i]._eB_Currency = _KE.ebInt.GetCurrencyCode(_KE.eBayKmc.GetSiteCode);
                }
                gridCards[7, i].Value = eBayKmc.GetStringForSiteCode(_cards[i]._eB_SiteCode);
            }
        }
        private bool CheckIfEbayCategoryCodeDefined()
        {
            List<string> messages = new List<string>();
            int error = 0;
            for (int i = 0; i < _cards.Length; i++)
            {
                // The last argument is true for a single card (CardsInPhoto of 1 or less) and
                // false for a set, so both kinds need their own mapping.
                if (string.IsNullOrEmpty(_mcMain.km.Categs.eBayCategoryCode(_cards[i].card.category, _cards[i].eBSiteCode, _cards[i].card.CardsInPhoto <= 1)))
                { // Undefined eBay category for Single or Set will not update eBay
                    // The post-increment check stops the scan at the 52nd card without a code; the
                    // result is false either way.
                    if (error++ > 50) { break; }
                    // At most 10 distinct messages are collected, so the error box stays readable.
                    if (messages.Count < 10)
                    {
                        string msg = "eBay Category code undefined for category: " + _cards[i].card.category + (_cards[i].card.CardsInPhoto <= 1 ? " Single" : " Set") + " on eBay site " + eBayKmc.GetStringForSiteCode(_cards[i].eBSiteCode);
                        if (!messages.Contains(msg))
                        {
                            messages.Add(msg);
                        }
                    }
                }
            }
            if (messages.Count > 0) { ValrovexUIHelper.MsgBoxError(string.Join("\n", messages)); }
            // True only when every card scanned has a category code.
            return (error == 0);
        }
        /// <summary>
        /// Converts buy-now and auction prices into each card's currency; US-currency cards are
        /// shown unconverted. The rate comes from the on-screen CanUS box when its code matches the
        /// panel's FixerCode and the box is visible, and from the saved rate otherwise.
        /// </summary>
        private void UpdateAmountForCards()
        {
            double fixer = 1;
            // The setting is in hundredths, so the default of 5 gives a step of 0.05.
            double round = _KE.iniEbay.ReadInt(ResNames.I_SETUP, "USCANRound", 5) / 100.0;

            for (int i = 0; i < _cards.Length; i++)
            {
                double val = _cards[i].card.PriceBuyNow;
                double auc = _cards[i].card.PriceAuction;
                if (_cards[i]._eB_Currency != eBayKmc.GetUSCurrencyAsInt)
                {
                    string fixerCode = eBayKmc.GetCurrencyCodeFromInt(_cards[i]._eB_Currency);
                    if (fixerCode == ebSpecInf.FixerCode && ebSpecInf.CanUS.Visible)
                    {
                        fixer = Util.ParseD(ebSpecInf.CanUS.Text);
                    }
                    else
                    {
                        fixer = _KE.ebInt.GetSavedUSDToLocalRate(fixerCode);
                    }

                    val *= fixer;
                    auc *= fixer;

                    if (round != 0)
                    {
                        // Example: 10.00 at a rate of 1.337 gives 13.37; 13.37 / 0.05 = 267.4,
                        // which rounds to 267, times 0.05 gives 13.35. Math.Round rounds midpoints
                        // to even by default. A step of 0 skips rounding.
                        val = Math.Round(val / round, 0);
                        val *= round;
                        auc = Math.Round(auc / round, 0);
                        auc *= round;
                    }
                }
                // A zero buy-now price leaves column 1 unchanged; the auction column is written
                // only for EBA cards.
                if (val != 0)
                {
                    gridCards[1, i].Value = val.ToString("F2") + " " + eBayKmc.GetShortCurrencyCodeFromInt(_cards[i]._eB_Currency);
                }
                if (_cards[i].card.SaleStatus == "EBA")
                {
                    gridCards[2, i].Value = auc.ToString("F2") + " " + eBayKmc.GetShortCurrencyCodeFromInt(_cards[i]._eB_Currency);
                }
            }
            // The shipping grids' amount headers follow the panel's current local money label.
            ebShpDom.ShpDom.Columns[1].HeaderText = ebShpInt.ShpInt.Columns[2].HeaderText = "Amount " + ebSpecInf.LocalMoney;
        }
        /// <summary>
        /// Despite its name, cntAuctionActive counts the selected cards that are not active on
        /// eBay, since only those can take a new duration. They are split into fixed-price and
        /// auction candidates for the dialog.
        /// </summary>
        private void Duration()
        {
            int cntAuctionActive = 0, cntSelected = 0, cntFixCandidate = 0, cntAucCandidate = 0;
            foreach (DataGridViewRow row in gridCards.SelectedRows)
            {
                cntSelected++;
                eBayCard card = _cards[row.Index];
                if (!eBayStatus.IsEbayActive(card.status))
                {
                    cntAuctionActive++;
                    if (card.card.SaleStatus == "EBF")
                    {
                        cntFixCandidate++;
                    }
                    else
                    {
                        cntAucCandidate++;
                    }
                }
            }
            if (cntAuctionActive == 0)
            {
                // Shown when none of the selected cards can change; the message receives the
                // number selected.
                ValrovexUIHelper.MsgBoxInfo(string.Format(lm.GetAppText("DuraNo"), cntSelected));
            }
            else
            {
                eBayDuration eBDur = new eBayDuration(_mcMain, cntFixCandidate, cntAucCandidate);
                if (eBDur.ShowDialog() == DialogResult.OK)
                {
                    foreach (DataGridViewRow row in gridCards.SelectedRows)
                    {
                        var card = _cards[row.Index];
                        if (!eBayStatus.IsEbayActive(card.status))
                        {
                            // Fixed-price (EBF) cards take the dialog's fixed duration and all
                            // other cards take the auction duration; -1 is displayed as GTC.
                            if (card.card.SaleStatus == "EBF")
                            {
                                card.Duration = eBDur.FixedDuration;
                            }
                            else
                            {
                                card.Duration = eBDur.AuctionDuration;
                            }
                            gridCards[8, row.Index].Value = card.Duration == -1 ? "GTC" : card.Duration.ToString();
                        }
                    }
                }
                eBDur.Dispose();
            }
        }
        private void Schedule()
        {
            // DateTime.MinValue from the dialog means clear the schedule instead of setting one.
            DateTime dtWanted = DateTime.MinValue;
            double minutesDelay = 0;

            Scheduled sch = new Scheduled();
            if (sch.ShowDialog() == DialogResult.OK)
            {
                dtWanted = sch.GetDtWanted();
                if (dtWanted != DateTime.MinValue)
                {
                    dtWanted = dtWanted.ToUniversalTime();
                    minutesDelay = sch.MinutesDelay;
                }

                // go through the rows from top to bottom to update date/time of scheduling correctly
                List<int> listIndex = new List<int>();
                foreach (DataGridViewRow row in gridCards.SelectedRows)
                {
                    listIndex.Add(row.Index);
                }
                // Sorting by row index makes the start times ascend down the grid, whatever order
                // the rows were selected in. Example: start 10:00 with a 15-minute delay over
                // three rows gives 10:00, 10:15 and 10:30.
                listIndex.Sort();
                foreach (int index in listIndex)
                {
                    var card = _cards[index];
                    if (!eBayStatus.IsEbayActive(card.status))
                    {
                        // Equivalent to: the checkbox is off or the card is not a possible
                        // duplicate. Skipped duplicates do not use up a time slot.
                        if ((chkExclDups.Checked && !_cards[index].possibleDuplicate) || !chkExclDups.Checked)
                        {
                            card._ScheduledStart = dtWanted;
                            if (dtWanted != DateTime.MinValue)
                            {
                                gridCards[5, index].Value = card.DtScheduled + " sch";
                                gridCards[5, index].Style.BackColor = Color.LightBlue;
                                dtWanted = dtWanted.AddMinutes(minutesDelay);
                            }
                            else
                            {
                                if (gridCards[5, index].Style.BackColor != Color.White)
                                {
                                    gridCards[5, index].Style.BackColor = Color.White;
                                }
                                // Clearing a schedule restores the real start date if the card has
                                // started, and a blank cell otherwise.
                                gridCards[5, index].Value = card._eB_Start > DateTime.MinValue ? card.DtStart : "";
                            }
                        }
                    }
                }
            }
            sch.Dispose();
        }
        private void DoHTMLPreview()
        {
            // Pushes the validated screen values into the settings before building, so the preview
            // reflects unsaved edits.
            if (!_ebCommon.ValidateScreenData()) { return; }
            _ebCommon.UpdateKEFromScreen();
            int index = gridCards.CurrentRow.Index;

            Card card = _cards[index].card;

            string html = _preview ? "<!DOCTYPE html><html><head><meta charset=\"utf-8\"></head><body>" : "";
            // The custom template file, if it exists, takes priority over the built-in description
            // builder.
            if (File.Exists(_KE.TemplateCustomFile))
            {
                html += _KE.BuildEBayDescriptionCustom(card, _preview, eBayInternational.siteDom(_cards[index].eBSiteCode), _cards[index].eBSiteCode);
                html += _preview ? "</body></html>" : "";
            }
            else
            {
                html += _KE.BuildEBayDescription(card, _preview, eBayInternational.siteDom(_cards[index].eBSiteCode), _cards[index].eBSiteCode);
                html += _preview ? "</body></html>" : "";
            }

            // A new GUID gives each preview its own temporary file; Process.Start then opens it
            // with the program associated with .html.
            string tmpF = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + ".html";
            File.WriteAllText(tmpF, html, new UTF8Encoding());
            System.Diagnostics.Process.Start(tmpF);
        }
        private void DoValidate()
        {
            if (!_ebCommon.ValidateScreenData()) { return; }
            _ebCommon.UpdateKEFromScreen();
            int index = gridCards.CurrentRow.Index;

            eBayCard card = _cards[index];
            // The category check runs before any remote call, so an unmapped category is reported
            // locally.
            if (string.IsNullOrEmpty(_mcMain.km.Categs.eBayCategoryCode(card.card.category, card.eBSiteCode, card.card.CardsInPhoto <= 1)))
            {
                ValrovexUIHelper.MsgBoxError("The eBay Category code is not defined for this item.\nGoto settings -> Options -> Manage categories and make sure " + card.card.category + " is mapped.");
                return;
            }

            if (!eBayStatus.IsEbayActive(card.status))
            {
                // ShowWork and WorkDone bracket the VerifyItem call, which only inactive cards
                // reach; active cards get the NotAvail message instead.
                ValrovexUIHelper.ShowWork();
                string result = _KE.VerifyItem(card);
                ValrovexUIHelper.WorkDone();

                ValrovexUIHelper.MsgBoxInfo(lm.GetAppText("EBResp") + "\n\n" + result);
            }
            else
            {
                ValrovexUIHelper.MsgBoxInfo(lm.GetAppText("NotAvail"));
            }
        }
        private void button1_Click(object sender, EventArgs e)
        {
            if (!_ebCommon.ValidateScreenData()) { return; }
            int total = _mcMain.EBayDB.GetEbayCartsTotalBySoonFixedAuctionStatus();
            // The remaining allowance is the monthly limit minus cards already counted by the SOON
            // status.
            int can = _KE.AllowedCardsOnBayPerMonth() - total;
            if (!CheckIfEbayCategoryCodeDefined()) { return; }
            // Refuses outright only when there is no room and the batch has new listings; a batch
            // of recent SOON cards only can pass with can at zero.
            if (can <= 0 && _newListings > 0)
            {
                ValrovexUIHelper.MsgBoxInfo(lm.GetAppText("EBCant"));
                return;
            }
            if (_newListings > can)
            {
                // If the user accepts, the loop below lists only as many new cards as can allows.
                if (ValrovexUIHelper.Question(string.Format(lm.GetAppText("EBOver"), _newListings, can), MessageBoxButtons.YesNo) ==
                    System.Windows.Forms.DialogResult.No)
                { return; }
            }
            // Settings are written only after every check has passed, so a refused batch leaves
            // them untouched.
            _ebCommon.UpdateKEFromScreen();

            int eBayCntNew = 0;
            foreach (eBayCard ecard in _cards)
            {
                if (!eBayStatus.IsEbayActive(ecard.status))
                {
                    // The remaining allowance goes to cards in array order. For example, with can
                    // = 3 and five eligible cards, the first three are listed and the last two
                    // revert to BUY (buy-now price above zero) or RDY. Excluded duplicates revert
                    // the same way. A recent SOON card is already in total, so it keeps its place
                    // without taking from the allowance again.
                    bool counted = eBayStatus.IsEbaySoonFixedAuctionStatus(ecard.status, Util.ParseDTO(ecard.DtModif));
                    if ((counted || can > 0) && (!ecard.possibleDuplicate || !chkExclDups.Checked))
                    {
                        if (!counted)
                        {
                            eBayCntNew++;
                            can--;
                        }
                    }
                    else
                    {
                        ecard.card.SaleStatus = ecard.card.PriceBuyNow > 0 ? "BUY" : "RDY";
                    }
                }
            }
            if (eBayCntNew > 0)
            {
                // Runs only when at least one new card is listed. Task.Run starts the notification
                // without awaiting it, so the dialog closes without waiting for the call.
                _mcMain.EBayDB.UpsertEbayTask(Guid.Empty, "RESETERR", null);
                Task.Run(() => _mcMain.seller.apiCallService.EBayListedCardsNotificationAsync(eBayCntNew));
            }
            // Reports OK to the caller and, for a form shown with ShowDialog, closes the form.
            DialogResult = DialogResult.OK;
        }
        private void btnEbaySite_Click(object sender, EventArgs e)
        {
            // The site code is recorded before the dialog, so the refresh below runs only when the
            // site actually changes.
            int siteInt = _KE.EBSiteCodeAsInt;
            _ebCommon.UpdateKEFromScreen();
            eBaySite eBSite = new eBaySite(_KE);
            if (eBSite.ShowDialog() == DialogResult.OK && siteInt != _KE.EBSiteCodeAsInt)
            {
                // The shipping rows belong to the old site, so they are cleared before
                // PopulateShipppingGrids refills them.
                ebShpDom.ShpDom.RowCount = 0;
                ebShpInt.ShpInt.RowCount = 0;
                ebSpecInf.bEbaySite.Text = "Site: " + _KE.DictionnaryMan.getValFromKey("eBaySites", _KE.EBSiteCodeAsInt.ToString());
                ebSpecInf.FixerCode = _KE.ebInt.GetCurrencyFixer(_KE.EBSiteCodeAsInt);
                ebSpecInf.LocalMoney = _KE.ebInt.GetCurrencySymbol(_KE.EBSiteCodeAsInt) + ebSpecInf.FixerCode;

                ebShpDom.setCombineColsDataSource();
                ebShpInt.setCombineColsDataSource();
                _ebCommon.PopulateShipppingGrids();
                // Must come before UpdateAmountForCards, which converts prices using the
                // currencies this call sets.
                UpdateSiteForCards();

                // The US-to-local converter box is shown only when the site code is 0.
                ebSpecInf.ShowUS2CanCnv(_KE.EBSiteCodeAsInt == 0);
                UpdateAmountForCards();
                _ebCommon.UpdateKEFromScreen();
            }
        }
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Opens the page with the system's default handler for the address.
            System.Diagnostics.Process.Start(@"https://go.developer.ebay.com/ebay-compatible-application-logo");
        }
        private void eBayOptions_Load(object sender, EventArgs e)
        {
        }
        private void txtCanUS_TextChanged(object sender, System.EventArgs e)
        {
            // UpdateAmountForCards re-reads the CanUS text, so editing the rate re-prices the grid
            // immediately.
            if (_loaded)
            {
                ebSpecInf.UpdateEbayKapTitle(); UpdateAmountForCards();
            }
        }

        private void chkExclDups_CheckedChanged(object sender, EventArgs e)
        {
            UpdateListingStats();
        }
        private void UpdateListingStats()
        {
            // Example: allowance 100, 40 listings last month, 5 pending, 12 new and 2 duplicates
            // with exclusion checked gives 40, 5, 10 and 55.
            lbStats.Text = string.Format(lm.GetAppText("EBStatAdd"), _lstLastMonth, _lstPending, _newListings - (chkExclDups.Checked ? _CntNonUniqueTitle : 0), _eBayAllowance - _LstCntLastMonth);
        }

        private void gridCards_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Row numbers start at 1 and are drawn across the full row-header width.
            string rowNumber = (e.RowIndex + 1).ToString();
            Rectangle rectangle = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, gridCards.RowHeadersWidth, e.RowBounds.Height);
            e.Graphics.DrawString(rowNumber, this.Font, SystemBrushes.ControlText, rectangle, _centerFormat);

        }

        private void lbStats_Click(object sender, EventArgs e)
        {
            // Hands _mcMain to the eBay helper's connector-use report.
            eBayHelpers.eBayConnectorUseReportNew(_mcMain);
        }

        private void flowLayoutPanel1_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
