/*
 * A form that lists eBay listing records in a virtual-mode grid, filtered by a date range, status,
 * duration, site and sort choice, and from which the user can open a card, view an item online,
 * search, batch-modify or edit several cards. The constructor builds the action buttons and
 * filters and then calls NewPopulateGrid. NewPopulateGrid queries EBayDB and replaces _eBayCards,
 * and the grid pulls each cell on demand through grdEbay_CellValueNeeded. _active keeps that
 * handler from reading the list while it is being swapped. Records whose card still has dbId 0 are
 * reloaded by guid when first needed, and the result is stored back into the record.
 */
using Cyotek.Windows.Forms;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.Pelritix;
using Valrovex.PelritixLib;
using Valrovex.PelritixService;
using Valrovex.PelritixUILib;
using Valrovex.Properties;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Valrovex.Ebay
{
  public class eBayListings : Form
  {
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private LanguageManager lm = LanguageManager.Instance;
    private StringFormat _centerFormat = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
    private MCMain _mcMain;
    /// <summary>
    /// Row source for the grid: grid row index N reads _eBayCards[N]. The whole list is replaced on
    /// every reload or ID search, never edited in place.
    /// </summary>
    private BindingList<eBayCard> _eBayCards;
    /// <summary>
    /// Date-only bounds from the last NewPopulateGrid call; within this class they are read only
    /// for the EditAllCards window title, and an ID search leaves them unchanged.
    /// </summary>
    private DateTime _dtFrom;
    private DateTime _dtTo;
    /// <summary>
    /// Cached title builder, created lazily by getEbayTitle.
    /// </summary>
    private EBTitleManager EBTM;
    /// <summary>
    /// Set on each reload so the next title lookup builds a fresh EBTitleManager instead of reusing
    /// the cached one.
    /// </summary>
    private bool _shouldRefresh;
    /// <summary>
    /// False while RowCount and _eBayCards are being changed; grdEbay_CellValueNeeded returns at
    /// once while it is false.
    /// </summary>
    private bool _active = false;

    private IContainer components;
    private KActionPanel kapEbay;
    private PictureBox picWait;
    private ComboBox cbStatus;
    private DateTimePicker dtpTo;
    private DateTimePicker dtpFrom;
    private DataGridView grdEbay;
    private ToolTip toolTip1;
    private ComboBox cbDuration;
    private ComboBox cbSite;
    private ComboBox cbSort;

    public eBayListings(MCMain mcMain)
    {
      this._mcMain = mcMain;
      InitializeComponent();
      dtpFrom.Height = dtpTo.Height = 20;

      // The order of this array must match the switch in GetEbayStatusFromCbStatusSelIndex: index
      // 0 means any status, and index 6 maps to "SOLD".
      var statusarray = new string[] { lm.GetCommonText("AnyStatus"), lm.GetCommonText("EBSNOT"), lm.GetCommonText("EBSSOON"), lm.GetCommonText("EBSFIXED"), lm.GetCommonText("EBSAUCTION"), lm.GetCommonText("EBSERROR"), lm.GetCommonText("EBSSOLD"), lm.GetCommonText("EBSEXPIRED"), lm.GetCommonText("EBSREMOVED") };
      cbStatus.Items.AddRange(statusarray);
      cbStatus.SelectedIndex = 0;

      var kui = new ValrovexUiUtil();
      kapEbay.Text = lm.GetAppText("EBListed");

      // Adding buttons in the action panel.
      Button btn = kui.ValrovexButton("BatchMod", "\uF11E", 26, 14);
      toolTip1.SetToolTip(btn, lm.GetAppText("BatchMod"));
      // Actions_Click chooses the action by comparing the clicked button's Name with these same
      // strings, so all six buttons share one handler.
      btn.Click += new System.EventHandler(this.Actions_Click);
      kapEbay.innerActionsPanel.Controls.Add(btn);

      btn = kui.ValrovexButton("EditCur", "\uF040", 26, 14);
      toolTip1.SetToolTip(btn, lm.GetAppText("EditCur"));
      btn.Click += new System.EventHandler(this.Actions_Click);
      kapEbay.innerActionsPanel.Controls.Add(btn);

      btn = kui.ValrovexButton("EditAll", "\uF0CE", 26, 14);
      toolTip1.SetToolTip(btn, lm.GetAppText("EditAll"));
      btn.Click += new System.EventHandler(this.Actions_Click);
      kapEbay.innerActionsPanel.Controls.Add(btn);

      btn = kui.ValrovexButton("EbayView", "\uE900", 26, 14);
      toolTip1.SetToolTip(btn, lm.GetAppText("EbayView"));
      btn.Click += new System.EventHandler(this.Actions_Click);
      kapEbay.innerActionsPanel.Controls.Add(btn);

      btn = kui.ValrovexButton("Search", "\uF002", 26, 14);
      toolTip1.SetToolTip(btn, lm.GetAppText("EbaySrch"));
      btn.Click += new System.EventHandler(this.Actions_Click);
      kapEbay.innerActionsPanel.Controls.Add(btn);

      btn = kui.ValrovexButton("Refresh", "\uF021", 26, 14);
      toolTip1.SetToolTip(btn, lm.GetCommonText("RefreshLst"));
      btn.Click += new System.EventHandler(this.Actions_Click);
      kapEbay.innerActionsPanel.Controls.Add(btn);

      cbSort.SelectedIndex = 0;
      // The filter controls were placed in kapEbay by InitializeComponent; adding them here moves
      // them into the action panel beside the buttons.
      kapEbay.innerActionsPanel.Controls.Add(cbSort);
      kapEbay.innerActionsPanel.Controls.Add(dtpTo);
      kapEbay.innerActionsPanel.Controls.Add(dtpFrom);
      cbStatus.SelectedIndex = 0;
      kapEbay.innerActionsPanel.Controls.Add(cbStatus);
      cbDuration.SelectedIndex = 0;
      kapEbay.innerActionsPanel.Controls.Add(cbDuration);
      kapEbay.innerActionsPanel.Controls.Add(cbSite);
      kapEbay.innerActionsPanel.Controls.Add(picWait);
      // Must run before the first NewPopulateGrid, because it turns on VirtualMode and attaches
      // the CellValueNeeded handler that supplies every cell.
      InitializeGridView();

      // init filter dates
      dtpTo.Value = DateTime.Now.Date;
      // The default window is the 30 days ending today; NewPopulateGrid extends the end bound to
      // the following midnight, so listings from today are included.
      dtpFrom.Value = dtpTo.Value.AddDays(-30).Date;

      // Index 0 is a choice with no site; NewPopulateGrid sends site -1 whenever the selected text
      // has no key in the eBaySites dictionary.
      cbSite.Items.Add("Any Site");
      var sites = mcMain.KE.DictionnaryMan.getDictionnary("eBaySites").Values.ToArray();
      cbSite.Items.AddRange(sites);

      // remove duplicate 'All'
      cbSite.Items.RemoveAt(cbSite.Items.Count - 1);
      cbSite.SelectedIndex = 0;

      // Initial load with no title words.
      NewPopulateGrid(null);
    }

    /// <summary>
    /// Converts the status combo index to the state code passed to GetEbayDataMore. Index 0, and
    /// any index outside 1 to 8 (such as -1 when nothing is selected), returns null, which means no
    /// status filter.
    /// </summary>
    private string GetEbayStatusFromCbStatusSelIndex(int cbStatusSelIndex)
    {
      string eBayState = null;

      switch (cbStatusSelIndex)
      {
        case 1:
          eBayState = "NOT";
          break;
        case 2:
          eBayState = "SOON";
          break;
        case 3:
          eBayState = "FIXED";
          break;
        case 4:
          eBayState = "AUCTION";
          break;
        case 5:
          eBayState = "ERROR";
          break;
        case 6:
          eBayState = "SOLD";
          break;
        case 7:
          eBayState = "EXPIRED";
          break;
        case 8:
          eBayState = "REMOVED";
          break;
        case 0:
        default:
          break;
      }

      return eBayState ;
    }

    /// <summary>
    /// Each row of the columns array is id, header, grid type, width and class. The row order fixes
    /// the column indexes that grdEbay_CellValueNeeded switches on, so adding or moving a row means
    /// updating that switch.
    /// </summary>
    private void InitializeGridView()
    {
      grdEbay.Font = this.Font;
      grdEbay.AutoGenerateColumns = false;

      // id, header name, grid type, width, class
      string[,] columns = {
        { "CardGuid", "CardGuid", "t", "0", "" } ,
        { "DtModif", "Date Modif" + lm.GetCommonText("YMD"), "t", "120", "c" } ,
        { "existingCardTitle",  lm.GetAppText("Card"), "t", "300", "" } ,
        { "CardStatus", lm.GetAppText("Status"), "t", "50", "c" } ,
        { "txtStatus",  lm.GetAppText("EBStatus"), "t", "150", "c" } ,
        { "eBayID",  lm.GetAppText("EBItem"), "t", "120", "c" } ,
        { "DtStart",  lm.GetAppText("EBDtStart") + lm.GetCommonText("YMD"), "t", "120", "c" } ,
        { "DtEnd",  lm.GetAppText("EBDtEnd") + lm.GetCommonText("YMD"), "t", "120", "c" } ,
        { "TxtSite",  "Site", "t", "60", "c" } ,
        { "Duration",  "Duration", "t", "60", "c" } ,
      };

      // RowPostPaint draws the row number inside this width.
      grdEbay.RowHeadersWidth = 70;
      ValrovexUIHelper.InitializeGridColunms(grdEbay, columns);
      // In virtual mode the grid stores no values: RowCount sets how many rows exist, and each
      // cell is asked for through CellValueNeeded.
      grdEbay.VirtualMode = true;
      _active = false;
      grdEbay.CellValueNeeded += grdEbay_CellValueNeeded;
    }

    /// <summary>
    /// Supplies one cell value by reading the record at e.RowIndex and choosing the field by column
    /// index.
    /// </summary>
    private void grdEbay_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
    {
      // During a reload the grid can ask for cells while RowCount still refers to the old list, so
      // no values are served until loading finishes.
      if (!_active)
      {
        return;
      }

      var card = _eBayCards[e.RowIndex];

      // A card with dbId 0 carries only its guid. It is replaced by the database copy once and
      // stored back into the record, so later cells and actions see the loaded card. If the lookup
      // finds nothing, card becomes null and the title fallback below is skipped.
      if (card.card != null && card.card.dbId == 0)
      {
        card.card = _mcMain.dbMan.kdbCards.GetCardFromGuid(card.card.guidTxt);
      }

      switch (e.ColumnIndex)
      {
        case 0:
          e.Value = card.CardGuid;
          break;

        case 1:
          e.Value = card.DtModif;
          break;

        case 2:
          var existingCardTitle = card.existingCardTitle;
          // When the record has no title, one is computed from the card through getEbayTitle.
          if (string.IsNullOrEmpty(existingCardTitle) && card.card != null)
          {
            existingCardTitle = getEbayTitle(card.card);
          }
          e.Value = existingCardTitle;
          break;

        case 3:
          e.Value = card.CardStatus;
          break;

        case 4:
          e.Value = card.txtStatus;
          break;

        case 5:
          e.Value = card.eBayID;
          break;

        case 6:
          // A scheduled start takes precedence over the actual start and is marked with a " sch"
          // suffix.
          if (card._ScheduledStart != DateTime.MinValue)
          {
            e.Value = card.DtScheduled + " sch";
          }
          else
          {
            e.Value = card.DtStart;
          }
          break;

        case 7:
          e.Value = card.DtEnd;
          break;

        case 8:
          e.Value = eBayKmc.GetStringForSiteCode(card.eBSiteCode);
          break;

        case 9:
          // Matches durArray in NewPopulateGrid: -1 shows "GTC", 0 shows blank, and 7 shows "7".
          e.Value = card.Duration == -1 ? "GTC" : (card.Duration == 0 ? "" : card.Duration.ToString());
          break;
      }
    }

    /// <summary>
    /// Reuses a single EBTitleManager for every cell after a reload and rebuilds it only when
    /// _shouldRefresh is set, so the settings are read once per reload rather than once per cell.
    /// </summary>
    private string getEbayTitle(Card c)
    {
      if (EBTM == null || _shouldRefresh)
      {
        EBTM = new EBTitleManager(_mcMain.KE.iniEbay);
        _shouldRefresh = false;
      }
      return EBTM.eBayTitle(c);
    }

    /// <summary>
    /// Opens the search dialog. If it is cancelled, queryTextItems stays empty and nothing changes.
    /// </summary>
    private void Search()
    {
      var queryTextItems = new List<string>();
      bool SearchEbayId = false;
      using (var search = new eBaySearch())
      {
        if (search.ShowDialog() == DialogResult.OK)
        {
          queryTextItems = search.QueryTextItems;
          SearchEbayId = search.SearchEbayId;
        }
      }

      if (queryTextItems != null && queryTextItems.Any())
      {
        // Exact eBay ID lookup: the matching records replace the grid contents without applying
        // any of the combo or date filters, and the panel title shows the IDs that were searched
        // for.
        if (SearchEbayId)
        {
          var listEB = _mcMain.EBayDB.GetEbayDataFromEbayIDsList(queryTextItems);
          if (listEB == null || !listEB.Any())
          {
            var msg = LanguageManager.Instance.GetCommonText("NotFound");
            ValrovexUIHelper.MsgBoxInfo(msg);
            return;
          }

          // Same sequence as NewPopulateGrid: turn off cell serving, empty the grid, swap the
          // list, set the new row count, then turn serving back on.
          _active = false;
          _shouldRefresh = true;
          grdEbay.RowCount = 0;
          _eBayCards = new BindingList<eBayCard>(listEB);
          grdEbay.RowCount = listEB.Count;

          _active = true;
          kapEbay.Text = string.Join(", ", queryTextItems);
          return;
        }
        //else, consider the words of the first item only
        NewPopulateGrid(queryTextItems.First().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
      }
    }

    /// <summary>
    /// Reloads the grid from the current filter controls, optionally restricted to the given title
    /// words; passing null means no title filter.
    /// </summary>
    private void NewPopulateGrid(string[] titles)
    {
      _active = false;
      _shouldRefresh = true;
      grdEbay.RowCount = 0;

      var ebayStatus = GetEbayStatusFromCbStatusSelIndex(cbStatus.SelectedIndex);
      _dtFrom = dtpFrom.Value.Date; // can have time e.g midnight
      _dtTo = dtpTo.Value.Date;// can have time , thus rounding here.

      // Indexes line up with the cbDuration items: "Any Duration" gives 0, "7 days" (index 3)
      // gives 7, and "GTC" gives -1.
      int[] durArray = { 0, 3, 5, 7, 10, 30, -1 };
      int duration = durArray[cbDuration.SelectedIndex];
      var siteCode = _mcMain.KE.DictionnaryMan.getKeyFromVal("eBaySites", cbSite.Text);
      int site;
      if (string.IsNullOrEmpty(siteCode))
      {
        site = -1;
      }
      else
      {
        site = siteCode.Parse();
      }
      // Trace of the four cbSort items: index 0 gives (true, true), 1 gives (false, true), 2 gives
      // (true, false), and 3 gives (false, false).
      bool bDateModif = (cbSort.SelectedIndex == 0 || cbSort.SelectedIndex == 2);
      bool bOrderModif = (cbSort.SelectedIndex <= 1);

      // Both bounds are local midnights converted to UTC. The end bound is midnight after the To
      // date, so choosing From D1 and To D2 covers all of D2.
      var itemSource = _mcMain.EBayDB.GetEbayDataMore(dtpFrom.Value.Date.ToUniversalTime(), dtpTo.Value.Date.ToUniversalTime().AddDays(1), ebayStatus, site, duration, bDateModif, bOrderModif, titles);

      _eBayCards = new BindingList<eBayCard>(itemSource);
      grdEbay.RowCount = itemSource.Length;

      _active = true;
      // The panel title shows the search words, or the default listing title when there are none.
      kapEbay.Text = titles != null ? string.Join(" ", titles) : lm.GetAppText("EBListed");
    }

    /// <summary>
    /// Button names that match no case are ignored.
    /// </summary>
    private void Actions_Click(object sender, EventArgs e)
    {
      Button action = (Button)sender;

      switch (action.Name)
      {
        case "Refresh":
          NewPopulateGrid(null);
          break;

        case "EditCur":
          EditCurCard();
          break;

        case "EditAll":
          EditAllCards();
          break;

        case "EbayView":
          EbayView();
          break;

        case "Search":
          Search();
          break;

        case "BatchMod":
          BatchMod();
          break;
      }
    }

    /// <summary>
    /// Unlike the other actions, this does not reload by guid, so a current row whose card still
    /// has dbId 0 opens nothing.
    /// </summary>
    private void EditCurCard()
    {
      int iCardId = 0;

      if (grdEbay.CurrentCell != null && _eBayCards[grdEbay.CurrentCell.RowIndex].card != null)
      {
        iCardId = _eBayCards[grdEbay.CurrentCell.RowIndex].card.dbId;
      }

      if (iCardId != 0)
      {
        _mcMain.kmf.EditOneCard(iCardId);
      }
    }

    private void EbayView()
    {
      if (grdEbay.CurrentCell != null)
      {
        var ebayID = _eBayCards[grdEbay.CurrentCell.RowIndex].eBayID;
        if (!string.IsNullOrEmpty(ebayID))
        {
          // The base URL is read from the ini section "url" plus the site string under the key
          // ViewItemURL, the eBay ID is appended, and the result is opened with the shell's
          // default handler.
          System.Diagnostics.Process.Start(_mcMain.KE.iniEbay.Read("url" + eBayKmc.GetStringForSiteCode(_eBayCards[grdEbay.CurrentCell.RowIndex].eBSiteCode), "ViewItemURL") + ebayID);
        }
      }
    }

    private void BatchMod()
    {
      if (grdEbay.SelectedRows == null || _eBayCards == null)
      {
        return;
      }

      // A single selected row stands for the whole list. For example, with 1 of 250 rows selected
      // the prompt says 250, and with 5 rows selected it says 5.
      int nbCards = grdEbay.SelectedRows.Count == 1 ? _eBayCards.Count : grdEbay.SelectedRows.Count;
      string sQuery = "This function will read your " + nbCards + " listings (could take a few minutes) and then allow you to modify the eligible ones in batch.\n\nContinue?";
      if (ValrovexUIHelper.Question(sQuery, MessageBoxButtons.YesNo) == DialogResult.No)
      {
        return;
      }

      try
      {
        ValrovexUIHelper.ShowWork();
        eBayBatchModify ebbm = null;

        if (grdEbay.SelectedRows.Count == 1)
        {
          // In whole-list mode every record is passed on, including those whose card is null; the
          // selected-rows branch below keeps only cards with a nonzero dbId.
          foreach (eBayCard ecd in _eBayCards)
          {
            if (ecd.card != null && ecd.card.dbId == 0)
            {
              ecd.card = _mcMain.dbMan.kdbCards.GetCardFromGuid(ecd.card.guidTxt);
            }
          }

          ebbm = new eBayBatchModify(_mcMain, _eBayCards.ToArray());
        }
        else
        {
          List<eBayCard> list = new List<eBayCard>();
          foreach (DataGridViewRow selRow in grdEbay.SelectedRows)
          {
            var ecd = _eBayCards[selRow.Index];
            if (ecd.card != null && ecd.card.dbId == 0)
            {
              ecd.card = _mcMain.dbMan.kdbCards.GetCardFromGuid(ecd.card.guidTxt);
            }

            if (ecd.card != null && ecd.card.dbId != 0)
            {
              list.Add(ecd);
            }
          }

          ebbm = new eBayBatchModify(_mcMain, list.ToArray());
        }
        // The busy indicator is cleared before the modal dialog opens. The catch block clears it
        // as well, so an exception during loading does not leave it showing.
        ValrovexUIHelper.WorkDone();
        ebbm.ShowDialog();
        ebbm.Dispose();
      }
      catch (Exception ex)
      {
        ValrovexUIHelper.WorkDone();
        log.Error("BatchMod", ex);
        ValrovexUIHelper.MsgBoxError(ex.Message);
      }
    }

    private void EditAllCards()
    {
      if (grdEbay.SelectedRows == null || _eBayCards == null)
      {
        return;
      }

      List<Card> cardList = new List<Card>();
      int iRow = 0;
      // Needs at least two selected rows; each card is read again by id, so the editor gets a
      // fresh copy rather than the record held by the grid.
      if (grdEbay.SelectedRows.Count > 1)
      {
        ValrovexUIHelper.ShowWork();
        foreach (DataGridViewRow selRow in grdEbay.SelectedRows)
        {
          eBayCard ecd = _eBayCards[selRow.Index];
          if (ecd.card != null && ecd.card.dbId == 0)
          {
            ecd.card = _mcMain.dbMan.kdbCards.GetCardFromGuid(ecd.card.guidTxt);
          }
          if (ecd.card != null && ecd.card.dbId != 0)
          {
            Card card = _mcMain.dbMan.kdbCards.GetCardFromId(ecd.card.dbId);
            if (card != null)
            {
              // Numbers the collected cards 0, 1, 2 and so on in the order of the selected rows.
              card.Index = iRow++;
              cardList.Add(card);
            }
          }
        }

        if (cardList.Count > 0)
        {
          var cardEditFrm = new CardEdit(_mcMain, false);
          cardEditFrm.EditCards(cardList);
          // The title uses the date range from the last NewPopulateGrid call, even if the grid now
          // shows ID search results.
          cardEditFrm.Text = lm.GetAppText("EBListed") + " " + string.Format(lm.GetCommonText("TO"), _dtFrom.ToShortDateString(), _dtTo.ToShortDateString());
          ((KMainForm)MdiParent).AddCardsChild(cardEditFrm, cardList[0].recto.fileName, (int)cardList[0].recto.rotation, "EB");
        }
        ValrovexUIHelper.WorkDone();
      }
      else
      {
        var msg = LanguageManager.Instance.GetAppText("MustSelRows");
        ValrovexUIHelper.MsgBoxInfo(msg);
      }
    }

    private void eBayListings_Load(object sender, EventArgs e)
    {
      // The picker height is applied again on Load as well as in the constructor.
      dtpFrom.Height = dtpTo.Height = 20;
    }

    /// <summary>
    /// Draws the 1-based row number centred in the row header, so row index 0 shows "1".
    /// </summary>
    private void grdEbay_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
    {
      var rowstr = (e.RowIndex + 1).ToString();
      var rect = new Rectangle(e.RowBounds.Left, e.RowBounds.Top,
          grdEbay.RowHeadersWidth, e.RowBounds.Height);
      e.Graphics.DrawString(rowstr, Font,
          SystemBrushes.ControlText, rect, _centerFormat);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: all filter controls start inside kapEbay here, and the constructor later
    /// moves them into its action panel.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.kapEbay = new KActionPanel();
      this.cbSort = new ComboBox();
      this.cbDuration = new ComboBox();
      this.cbSite = new ComboBox();
      this.picWait = new PictureBox();
      this.cbStatus = new ComboBox();
      this.dtpTo = new DateTimePicker();
      this.dtpFrom = new DateTimePicker();
      this.grdEbay = new DataGridView();
      this.toolTip1 = new ToolTip(this.components);
      this.kapEbay.SuspendLayout();
      ((ISupportInitialize)this.picWait).BeginInit();
      ((ISupportInitialize)this.grdEbay).BeginInit();
      this.SuspendLayout();
      //
      // kapEbay
      //
      this.kapEbay.Controls.Add(this.cbSort);
      this.kapEbay.Controls.Add(this.cbDuration);
      this.kapEbay.Controls.Add(this.cbSite);
      this.kapEbay.Controls.Add(this.picWait);
      this.kapEbay.Controls.Add(this.cbStatus);
      this.kapEbay.Controls.Add(this.dtpTo);
      this.kapEbay.Controls.Add(this.dtpFrom);
      this.kapEbay.Controls.Add(this.grdEbay);
      this.kapEbay.Dock = DockStyle.Fill;
      this.kapEbay.LabelHeight = 26;
      this.kapEbay.Location = new Point(0, 0);
      this.kapEbay.Name = "kapEbay";
      this.kapEbay.Size = new Size(1039, 557);
      this.kapEbay.TabIndex = 2;
      this.kapEbay.Text = "Text";
      //
      // cbSort
      //
      this.cbSort.BackColor = Color.White;
      this.cbSort.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbSort.DropDownWidth = 300;
      this.cbSort.FlatStyle = FlatStyle.Flat;
      this.cbSort.Font = new Font("Microsoft Sans Serif", 11F);
      this.cbSort.ForeColor = Color.DarkOrange;
      this.cbSort.FormattingEnabled = true;
      this.cbSort.Items.AddRange(new object[] {
        "Filter Modified Date descending ",
        "Filter End Date descending",
        "Sort by eBay ID, filter by modification date",
        "Sort by eBay ID, filter by end date"});
      this.cbSort.Location = new Point(704, 26);
      this.cbSort.Margin = new Padding(10, 0, 10, 0);
      this.cbSort.Name = "cbSort";
      this.cbSort.Size = new Size(222, 26);
      this.cbSort.TabIndex = 74;
      this.cbSort.Tag = "C2";
      //
      // cbDuration
      //
      this.cbDuration.BackColor = Color.White;
      this.cbDuration.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbDuration.DropDownWidth = 160;
      this.cbDuration.FlatStyle = FlatStyle.Flat;
      this.cbDuration.Font = new Font("Microsoft Sans Serif", 11F);
      this.cbDuration.ForeColor = Color.DarkOrange;
      this.cbDuration.FormattingEnabled = true;
      this.cbDuration.Items.AddRange(new object[] {
        "Any Duration",
        "3 days",
        "5 days",
        "7 days",
        "10 days",
        "30 days",
        "GTC"});
      this.cbDuration.Location = new Point(30, 28);
      this.cbDuration.Margin = new Padding(10, 0, 10, 0);
      this.cbDuration.Name = "cbDuration";
      this.cbDuration.Size = new Size(84, 26);
      this.cbDuration.TabIndex = 73;
      this.cbDuration.Tag = "C2";
      //
      // cbSite
      //
      this.cbSite.BackColor = Color.White;
      this.cbSite.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbSite.DropDownWidth = 160;
      this.cbSite.FlatStyle = FlatStyle.Flat;
      this.cbSite.Font = new Font("Microsoft Sans Serif", 11F);
      this.cbSite.ForeColor = Color.DarkOrange;
      this.cbSite.FormattingEnabled = true;
      this.cbSite.Location = new Point(134, 28);
      this.cbSite.Margin = new Padding(10, 0, 10, 0);
      this.cbSite.Name = "cbSite";
      this.cbSite.Size = new Size(98, 26);
      this.cbSite.TabIndex = 72;
      this.cbSite.Tag = "C2";
      //
      // picWait
      //
      this.picWait.Image = Resources.w24;
      this.picWait.Location = new Point(293, 79);
      this.picWait.Margin = new Padding(3, 1, 3, 1);
      this.picWait.Name = "picWait";
      this.picWait.Size = new Size(363, 363);
      this.picWait.SizeMode = PictureBoxSizeMode.AutoSize;
      this.picWait.TabIndex = 71;
      this.picWait.TabStop = false;
      this.picWait.Visible = false;
      //
      // cbStatus
      //
      this.cbStatus.BackColor = Color.White;
      this.cbStatus.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cbStatus.FlatStyle = FlatStyle.Flat;
      this.cbStatus.Font = new Font("Microsoft Sans Serif", 11F);
      this.cbStatus.ForeColor = Color.DarkOrange;
      this.cbStatus.FormattingEnabled = true;
      this.cbStatus.Location = new Point(234, 28);
      this.cbStatus.Margin = new Padding(10, 0, 10, 0);
      this.cbStatus.Name = "cbStatus";
      this.cbStatus.Size = new Size(171, 26);
      this.cbStatus.TabIndex = 70;
      this.cbStatus.Tag = "C2";
      //
      // dtpTo
      //
      this.dtpTo.CalendarFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.dtpTo.Format = DateTimePickerFormat.Short;
      this.dtpTo.Location = new Point(552, 26);
      this.dtpTo.Margin = new Padding(3, 0, 3, 0);
      this.dtpTo.MaxDate = new DateTime(2999, 12, 31, 0, 0, 0, 0);
      this.dtpTo.MinDate = new DateTime(2015, 1, 1, 0, 0, 0, 0);
      this.dtpTo.Name = "dtpTo";
      this.dtpTo.Size = new Size(104, 31);
      this.dtpTo.TabIndex = 28;
      //
      // dtpFrom
      //
      this.dtpFrom.CalendarFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
      this.dtpFrom.Format = DateTimePickerFormat.Short;
      this.dtpFrom.Location = new Point(432, 26);
      this.dtpFrom.Margin = new Padding(3, 0, 3, 0);
      this.dtpFrom.MaxDate = new DateTime(2999, 12, 31, 0, 0, 0, 0);
      this.dtpFrom.MinDate = new DateTime(2015, 1, 1, 0, 0, 0, 0);
      this.dtpFrom.Name = "dtpFrom";
      this.dtpFrom.Size = new Size(105, 31);
      this.dtpFrom.TabIndex = 27;
      //
      // grdEbay
      //
      this.grdEbay.AllowUserToAddRows = false;
      this.grdEbay.AllowUserToDeleteRows = false;
      this.grdEbay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.grdEbay.BorderStyle = BorderStyle.None;
      this.grdEbay.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grdEbay.Location = new Point(0, 26);
      this.grdEbay.Name = "grdEbay";
      this.grdEbay.ReadOnly = true;
      this.grdEbay.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.grdEbay.Size = new Size(1039, 531);
      this.grdEbay.TabIndex = 26;
      this.grdEbay.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.grdEbay_RowPostPaint);
      //
      // eBayListings
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(1039, 557);
      this.Controls.Add(this.kapEbay);
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = "eBayListings";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "eBayListings";
      this.Load += new System.EventHandler(this.eBayListings_Load);
      this.kapEbay.ResumeLayout(false);
      this.kapEbay.PerformLayout();
      ((ISupportInitialize)this.picWait).EndInit();
      ((ISupportInitialize)this.grdEbay).EndInit();
      this.ResumeLayout(false);
    }
  }
}
