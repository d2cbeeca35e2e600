/*
 * Shows scanned card groups by scan date: a year, month and day tree on the left and, for the
 * chosen day, a paged panel of group tiles on the right. Actions on the selected tile delete,
 * batch-change, edit or export its cards, and a button launches or raises the BelvonoScan scanner.
 * Choosing a day node sets _currentGroupYMD and calls GetGroups, which rebuilds the tiles from one
 * grouped SQL query; each later action reads the selected tile back from _flowPanelHelper and
 * loads that group's cards through _dbMan. Tiles fetch their note, status and thumbnail lazily
 * through k_InfosNeeded, using the shared cts token that FormClosing cancels. RefreshView and
 * Activated let other code mark the view stale and have it rebuilt, adding new dates to the tree
 * while keeping the current page and selection index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    public partial class ScansTreeView : Form
    {
        MCMain _mcMain;
        DBManager _dbMan;
        KdbLocations _dbLoc;
        ValrovexUiUtil _kuiu = new ValrovexUiUtil();
        FlowPanelHelper _flowPanelHelper;
        Button[] _cardButtons = new Button[2];
        /// <summary>
        /// Shared token source for the thumbnail loads in k_InfosNeeded; it is created lazily there
        /// or in GetGroups, cancelled in FormClosing, and only assigned while null.
        /// </summary>
        CancellationTokenSource cts;
        /// <summary>
        /// Set on closing; it stops k_InfosNeeded from starting new work and ends the timer blink.
        /// </summary>
        bool _stopAll;
        Button BtnNewScan;
        /// <summary>
        /// Set by RefreshView; the next Activated consumes it and rebuilds the view.
        /// </summary>
        bool _defferedRefresh;
        /// <summary>
        /// Zero-based index of the page of up to 100 group tiles shown by GetGroups.
        /// </summary>
        int _curPage;
        Button prevPage;
        Button nextPage;
        /// <summary>
        /// Day whose groups are shown; it stays null until a day node is selected, and Activated
        /// skips the tile rebuild while it is null.
        /// </summary>
        GroupYearMonthDay _currentGroupYMD;
        /// <summary>
        /// Scanner process launched or adopted by ShowScannerApp; its Exited handler restores the
        /// main window.
        /// </summary>
        Process _scanProcess;
        /// <summary>
        /// Node painted with highlight colours by treeView1_Validating, reset to the tree's colours
        /// on the next AfterSelect.
        /// </summary>
        TreeNode previousSelectedNode;
        /// <summary>
        /// True when the seller has a pro product; only then do tile status labels open a filtered
        /// editor.
        /// </summary>
        bool _withFilters;

        static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Builds the action buttons and wires the flow-panel helper, then fills the tree. The tree
        /// comes last because selecting the initial day node can run GetGroups, which uses
        /// nextPage, prevPage and _flowPanelHelper.
        /// </summary>
        public ScansTreeView(MCMain mcMain)
        {
            _mcMain = mcMain;
            _dbMan = mcMain.dbMan;
            LanguageManager lm = LanguageManager.Instance;

            InitializeComponent();
            _withFilters = _mcMain.seller.webProducts.HaveProProduct();

            _dbLoc = _dbMan.kdbLocations;

            // CARD ACTIONS PANEL
            Button BtnDelete = _kuiu.ValrovexButton("Delete", "\uF014", 26, 14);
            // Each button routes to Actions_Click, which switches on the name given as the first
            // argument to ValrovexButton.
            BtnDelete.Click += Actions_Click;
            kapView.innerActionsPanel.Controls.Add(BtnDelete);
            toolTip1.SetToolTip(BtnDelete, lm.GetAppText("DelCards"));

            Button BtnWantAuction = _kuiu.ValrovexButton("WantSale", "\uF155", 26, 14);
            BtnWantAuction.Click += Actions_Click;
            kapView.innerActionsPanel.Controls.Add(BtnWantAuction);
            toolTip1.SetToolTip(BtnWantAuction, lm.GetAppText("C2BUY"));

            Button BtnWantKDS = _kuiu.ValrovexButton("WantKDS", "\uF0D0", 26, 14);
            BtnWantKDS.Click += Actions_Click;
            kapView.innerActionsPanel.Controls.Add(BtnWantKDS);
            toolTip1.SetToolTip(BtnWantKDS, lm.GetAppText("C2ASK"));

            Button BtnQuickEdit = _kuiu.ValrovexButton("EditAll", "\uF0CE", 26, 14);
            BtnQuickEdit.Click += Actions_Click;
            kapView.innerActionsPanel.Controls.Add(BtnQuickEdit);
            toolTip1.SetToolTip(BtnQuickEdit, lm.GetAppText("CGrpEdit"));

            // The export button exists only for sellers holding the SCANEXP product, so ExpData
            // reaches Actions_Click only then.
            if (_mcMain.seller.webProducts.HaveProduct("SCANEXP"))
            {
                Button BtnExpData = _kuiu.ValrovexButton("ExpData", "\uF0EE", 26, 14);
                BtnExpData.Click += Actions_Click;
                kapView.innerActionsPanel.Controls.Add(BtnExpData);
                toolTip1.SetToolTip(BtnExpData, lm.GetAppText("ExpData"));
            }

            nextPage = _kuiu.ValrovexButton("NextPage", "\uF04E", 26, 14);
            nextPage.Click += Actions_Click;
            kapView.innerActionsPanel.Controls.Add(nextPage);
            toolTip1.SetToolTip(nextPage, "Next page");
            // The designer creates labelPage inside flowLayoutPanel1; adding it here moves it to
            // the actions panel between the page buttons, which also keeps it out of the loop in
            // GetGroups that disposes every control of flowLayoutPanel1.
            kapView.innerActionsPanel.Controls.Add(labelPage);

            prevPage = _kuiu.ValrovexButton("PrevPage", "\uF04A", 26, 14);
            prevPage.Click += Actions_Click;
            kapView.innerActionsPanel.Controls.Add(prevPage);
            toolTip1.SetToolTip(prevPage, "Previous page");

            // TREE ACTIONS
            BtnNewScan = _kuiu.ValrovexButton("NewScan", "\uF030", 26, 14);
            BtnNewScan.Click += Actions_Click;
            kapTree.innerActionsPanel.Controls.Add(BtnNewScan);
            toolTip1.SetToolTip(BtnNewScan, lm.GetAppText("ScanNew"));

            // INIT
            _flowPanelHelper = new FlowPanelHelper(flowLayoutPanel1);
            // Double-clicking a tile opens the editor on all its cards, with no status filter.
            _flowPanelHelper.DoubleClick += _flowPanelHelper_DoubleClick;
            _flowPanelHelper.DoFocusOnClick = false;

            kapView.Text = lm.GetAppText("Groups");
            kapTree.Text = lm.GetAppText("Scans");

            SetInitialTreeView();
        }

        void _flowPanelHelper_DoubleClick(object sender, EventArgs e)
        {
            EditAllCards(null);
        }

        /// <summary>
        /// Dispatches on the sender button's Name. Page moves reload the same day with selIndex 0,
        /// so the first tile of the new page is selected; GetGroups then resets the page buttons'
        /// Enabled state so the index stays between 0 and the last page.
        /// </summary>
        void Actions_Click(object sender, EventArgs e)
        {
            switch (((Button)sender).Name)
            {
                case "NewScan":
                    ShowScannerApp();
                    break;
                case "EditAll":
                    EditAllCards(null);
                    break;
                case "WantAuction":
                    // Batch status changes run only after the user confirms for the selected tile;
                    // ConfirmBatchChange returns false when no tile is selected.
                    if (ConfirmBatchChange("C2AUC"))
                        DoBatchChange("AUC");
                    break;
                case "WantSale":
                    if (ConfirmBatchChange("C2BUY"))
                        DoBatchChange("BUY");
                    break;
                case "WantKDS":
                    if (ConfirmBatchChange("C2ASK"))
                        DoBatchChange("ASK");
                    break;
                case "Delete":
                    DeleteGroupScan();
                    break;
                case "PrevPage":
                    GetGroups(_currentGroupYMD, 0, _curPage - 1);
                    break;
                case "NextPage":
                    GetGroups(_currentGroupYMD, 0, _curPage + 1);
                    break;
                case "ExpData":
                    DoExportCardsFromLocation();
                    break;
            }
        }

        /// <summary>
        /// Deletes every card of the selected group after confirmation. Nothing happens, not even a
        /// prompt, when no tile is selected, its group row is missing, or the group has no cards.
        /// The prompt shows the current day in short date form, the tile's time text and the group
        /// description, and the deletion itself is left to _mcMain.DoDeleteCards.
        /// </summary>
        void DeleteGroupScan()
        {
            KGroupCards selgGroup = (KGroupCards)_flowPanelHelper.GetSelected();
            if (selgGroup != null)
            {
                GroupOfCards group = _dbMan.kdbGroups.ReadGroup(selgGroup.Name);
                if (group != null)
                {
                    List<Card> lcDel = new List<Card>();
                    _dbMan.kdbCards.GetCardsFromGroup(selgGroup.Name, ref lcDel);
                    if (lcDel.Count > 0)
                    {
                        if (ValrovexUIHelper.Confirmez(LanguageManager.Instance.GetAppText("DelCards") + "\n\n" + LanguageManager.Instance.GetAppText("CardsScans") + ' ' + _currentGroupYMD.GetDate().ToString("d") + ' ' + selgGroup.Text + ' ' + group.Description, MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            _mcMain.DoDeleteCards(lcDel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the user to confirm the change named by lmCode for the selected tile, showing its
        /// description and its time text inserted into the ScanAt format; returns true only on OK.
        /// </summary>
        bool ConfirmBatchChange(string lmCode)
        {
            KGroupCards selgGroup = (KGroupCards)_flowPanelHelper.GetSelected();
            if (selgGroup != null)
            {
                LanguageManager lm = LanguageManager.Instance;
                return ValrovexUIHelper.Confirmez(lm.GetAppText(lmCode) + "\n\n" + selgGroup.Description + "\n\n" + string.Format(lm.GetAppText("ScanAt"), selgGroup.Text), MessageBoxButtons.OKCancel) == DialogResult.OK;
            }
            return false;
        }

        /// <summary>
        /// Hands every card of the selected group to the main form's DoBatchChange along with the
        /// wanted status code.
        /// </summary>
        void DoBatchChange(string WantedStatus)
        {
            KGroupCards selgGroup = (KGroupCards)_flowPanelHelper.GetSelected();
            if (selgGroup != null)
            {
                GroupOfCards group = _dbMan.kdbGroups.ReadGroup(selgGroup.Name);
                if (group != null)
                {
                    bool needsYrPrdQRCode = false;
                    // needsYrPrdQRCode comes from the group's stored forward info parsed as
                    // QR-code instructions; an empty value leaves it false, and the raw string is
                    // passed on as well.
                    if (!string.IsNullOrEmpty(group.fowardInfo))
                    {
                        QRCodeInstructions qrWanted = new QRCodeInstructions(group.fowardInfo);
                        if (qrWanted != null)
                        {
                            needsYrPrdQRCode = qrWanted.CommonYrProductSet();
                        }
                    }

                    List<Card> lcChangeStatus = new List<Card>();
                    _dbMan.kdbCards.GetCardsFromGroup(selgGroup.Name, ref lcChangeStatus);
                    if (lcChangeStatus.Count > 0)
                    {
                        ((KMainForm)MdiParent).DoBatchChange(WantedStatus, lcChangeStatus, needsYrPrdQRCode, group.fowardInfo);
                    }
                    else
                    {
                        // A group row with no cards gets an informational message instead of a
                        // batch change.
                        ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("Weird1"));
                    }
                }
            }
        }

        void ShowScannerApp()
        {
            // The scanner is looked for next to this assembly; when it is absent nothing is
            // started, but the MDI parent is still minimised at the end.
            string spath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BelvonoScan.exe");
            if (File.Exists(spath))
            {
                // If no process is tracked yet, the first running BelvonoScan found is adopted
                // instead of starting a second copy.
                if (_scanProcess == null)
                {
                    foreach (Process p in System.Diagnostics.Process.GetProcessesByName("BelvonoScan"))
                    {
                        _scanProcess = p;
                        break;
                    }
                }

                if (_scanProcess != null)
                {
                    // A tracked scanner that is alive but not responding is killed so that a fresh
                    // one can be started below.
                    if (!_scanProcess.HasExited && !_scanProcess.Responding)
                    {
                        _scanProcess.Kill();
                    }

                    // A live scanner is reused: the main window is minimised and the scanner's top
                    // window brought forward, with no second start.
                    if (!_scanProcess.HasExited)
                    {
                        MdiParent.WindowState = FormWindowState.Minimized;
                        SetForegroundWindow(GetTopWindow(_scanProcess.MainWindowHandle));
                        return;
                    }
                    else
                    {
                        // An exited process has its Exited handler detached before the field is
                        // replaced, so the old object no longer calls back into this form.
                        _scanProcess.Exited -= _scanProcess_Exited;
                    }
                }

                _scanProcess = Process.Start(spath);
                // EnableRaisingEvents must be set for Exited to fire; that event restores the main
                // window when the scanner closes.
                _scanProcess.EnableRaisingEvents = true;
                _scanProcess.Exited += _scanProcess_Exited;
            }
            MdiParent.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// user32 calls that bring the scanner's window to the foreground.
        /// </summary>
        [DllImport("user32")]
        static extern bool SetForegroundWindow(IntPtr hwnd);
        [DllImport("user32.dll")]
        static extern IntPtr GetTopWindow(IntPtr hWnd);

        /// <summary>
        /// Exited arrives on a worker thread, so the handler re-enters itself on the UI thread
        /// before touching the form. It restores the MDI parent only while it is minimised, leaving
        /// any other window state as the user set it.
        /// </summary>
        void _scanProcess_Exited(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => _scanProcess_Exited(sender, e)));
                return;
            }
            var mdiParent = (KMainForm)MdiParent;
            if (mdiParent.WindowState == FormWindowState.Minimized)
            {
                mdiParent.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Opens a CardEdit child for the selected group's cards. A null or empty StatusFilter
        /// takes all cards; otherwise only cards whose SaleStatus starts with the filter, compared
        /// ordinally, are kept, and their Index is renumbered from 0 within the filtered list.
        /// Statuses BUY1, ASK, BUY2 with filter BUY keep the first and third cards as Index 0 and
        /// 1. Any filter drops cards with a null SaleStatus.
        /// </summary>
        void EditAllCards(string StatusFilter)
        {
            KGroupCards selgGroup = (KGroupCards)_flowPanelHelper.GetSelected();
            if (selgGroup != null)
            {
                GroupOfCards group = _dbMan.kdbGroups.ReadGroup(selgGroup.Name);
                if (group != null)
                {
                    List<Card> cards = new List<Card>();
                    _dbMan.kdbCards.GetCardsFromGroup(selgGroup.Name, ref cards);

                    // FILTER BY STATUS if required
                    if (!string.IsNullOrEmpty(StatusFilter))
                    {
                        List<Card> _filtered = new List<Card>();
                        foreach (Card c in cards)
                        {
                            if (c.SaleStatus != null && c.SaleStatus.StartsWith(StatusFilter, StringComparison.Ordinal))
                            {
                                c.Index = _filtered.Count;
                                _filtered.Add(c);
                            }
                        }
                        cards = _filtered;
                    }

                    // An empty result opens no editor; otherwise the first card's recto file name
                    // and rotation go to AddCardsChild with the editor.
                    if (cards.Count > 0)
                    {
                        CardEdit fcEdit = new CardEdit(_mcMain, false);
                        fcEdit.SetGroupOfCard(group.fowardInfo); // BEFORE EditCards !!!
                        fcEdit.EditCards(cards);
                        fcEdit.Text = LanguageManager.Instance.GetAppText("CardsScans") + " " + _currentGroupYMD.GetDate().ToString("d") + " " + selgGroup.Text + " " + group.Description;
                        ((KMainForm)MdiParent).AddCardsChild(fcEdit, cards[0].recto.fileName, (int)cards[0].recto.rotation, "NG");
                    }
                }
            }
        }

        /// <summary>
        /// Builds Year, Month and Day nodes in one pass over the day list from the database. A new
        /// year or month node opens only when the value differs from the previous entry, so entries
        /// must arrive grouped by year and then by month. A year change resets monthYMD to 0, so
        /// the same month number in the next year still gets its own node.
        /// </summary>
        void SetInitialTreeView()
        {
            GroupYearMonthDay[] ymds = _dbMan.kdbGroups.GetYearMonthDayGroups();

            treeView1.BeginUpdate();

            var parent = treeView1.Nodes;

            TreeNode yearNode = null;
            TreeNode monthNode = null;
            TreeNode dayNode = null;
            TreeNode nodeToSelect = null;

            int yearYMD = 0;
            int monthYMD = 0;


            foreach (GroupYearMonthDay ymd in ymds)
            {
                if (ymd.year != yearYMD)
                {
                    yearYMD = ymd.year;
                    yearNode = parent.Add(ymd.year.ToString(), ymd.year.ToString());
                    monthYMD = 0;
                }
                if (ymd.month != monthYMD)
                {
                    monthYMD = ymd.month;
                    // Node keys are the year string, YearMonth() and YearMonthDay();
                    // AddDateToNodeIfReq finds nodes by key, and AfterSelect treats only an
                    // 8-character key as a day.
                    monthNode = yearNode.Nodes.Add(ymd.YearMonth(), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(ymd.month));
                }
                dayNode = monthNode.Nodes.Add(ymd.YearMonthDay(), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(ymd.GetDate().DayOfWeek) + " " + ymd.day.ToString());
                // The first day produced, in the order GetYearMonthDayGroups returns, becomes the
                // initial selection.
                if (nodeToSelect == null)
                {
                    nodeToSelect = dayNode;
                }
            }

            treeView1.EndUpdate();

            if (nodeToSelect != null)
            {
                // Setting SelectedNode raises AfterSelect, which loads that day's groups.
                treeView1.SelectedNode = nodeToSelect;
                treeView1.Focus();
            }
        }

        /// <summary>
        /// Shows the given group: it makes sure the group's day node exists, selects that node,
        /// then selects the tile by the group's guid. The order matters because selecting a
        /// different node runs AfterSelect and GetGroups, which rebuild the tiles, and a tile name
        /// set before that would be lost. Tile names are the group guid strings read in GetGroups.
        /// </summary>
        internal void SelectScanGroup(GroupOfCards gc)
        {
            GroupYearMonthDay ymd = new GroupYearMonthDay(gc);
            TreeNode node = AddDateToNodeIfReq(ymd.YearMonthDay());
            if (node != null)
            {
                treeView1.SelectedNode = node;
                _flowPanelHelper.SelectedName = gc.guid.ToString();
            }
        }

        /// <summary>
        /// Finds or creates the Year, Month and Day nodes for an eight-character YYYYMMDD key and
        /// returns the day node. The keys are the first 4, the first 6 and all 8 characters, so
        /// lookups succeed only when these match the keys SetInitialTreeView used. New nodes are
        /// inserted at index 0, first among their siblings. A shorter string makes Substring throw,
        /// and digits that do not form a valid date make the DateTime constructor throw.
        /// </summary>
        TreeNode AddDateToNodeIfReq(string YYYYMMDD)
        {
            var treeNodeCollection = treeView1.Nodes;

            TreeNode thisYearNode = null;
            TreeNode thisMonthNode = null;
            TreeNode thisDayNode = null;

            DateTime dt = new DateTime(Valrovex.PelritixLib.Util.Parse(YYYYMMDD.Substring(0, 4)), Valrovex.PelritixLib.Util.Parse(YYYYMMDD.Substring(4, 2)), Valrovex.PelritixLib.Util.Parse(YYYYMMDD.Substring(6, 2)));

            var key = YYYYMMDD.Substring(0, 4);            // YYYY
            if (treeNodeCollection.ContainsKey(key))
            {
                thisYearNode = treeNodeCollection[key];
            }
            else
            {
                thisYearNode = treeNodeCollection.Insert(0, key, key);
            }

            key = YYYYMMDD.Substring(0, 6);         // YYYYMM
            if (thisYearNode.Nodes.ContainsKey(key))
            {
                thisMonthNode = thisYearNode.Nodes[key];
            }
            else
            {
                thisMonthNode = thisYearNode.Nodes.Insert(0, key, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dt.Month));
            }

            key = YYYYMMDD;         // YYYYMMDD
            if (!thisMonthNode.Nodes.ContainsKey(key))
            {
                thisDayNode = thisMonthNode.Nodes.Insert(0, key, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dt.DayOfWeek) + " " + dt.Day.ToString());
            }
            else
            {
                thisDayNode = thisMonthNode.Nodes[key];
            }

            return thisDayNode;
        }


        string RemovePrefix(string text)
        {
            var index = text.IndexOf(':');
            if (index > 0 && text.Length > index + 1)
                text = text.Substring(index + 2);
            return text;
        }

        /// <summary>
        /// Restores the colours that treeView1_Validating painted on the previous node, then loads
        /// groups only for day nodes, whose keys have 8 characters. Selecting a year or month node
        /// leaves the last day's tiles in place, and a day always loads page 0 with the first tile
        /// selected.
        /// </summary>
        void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (previousSelectedNode != null)
            {
                previousSelectedNode.BackColor = treeView1.BackColor;
                previousSelectedNode.ForeColor = treeView1.ForeColor;
            }

            if (e.Node.Name.Length == 8)
            {
                _currentGroupYMD = new GroupYearMonthDay(e.Node.Name);
                GetGroups(_currentGroupYMD, 0, 0);
            }
        }

        /// <summary>
        /// Rebuilds the tiles for day g, showing page number page of up to 100 groups and selecting
        /// tile selIndex, or the first tile when selIndex is -1. Old tiles are disposed before the
        /// query, and the query runs under _dbMan.CardsDBLock.
        /// </summary>
        public void GetGroups(GroupYearMonthDay g, int selIndex, int page)
        {
            flowLayoutPanel1.SuspendLayout();

            // Disposing a control removes it from its parent's collection, so the loop runs from
            // the end to keep the remaining indexes valid.
            for (int i = flowLayoutPanel1.Controls.Count - 1; i >= 0; i--)
            {
                flowLayoutPanel1.Controls[i].Dispose();
            }
            log.Info("== FLOW SUSPEND ==");
            flowLayoutPanel1.Controls.Clear();

            // Clearing Tag re-arms the one-time layout in flowLayoutPanel1_Scroll for the new
            // tiles.
            flowLayoutPanel1.Tag = null;


            // One row per group of the day, oldest creation first: cntCards is the joined row
            // count, firstCard the smallest card guid, and MDtCreate the creation time shown on
            // the tile.
            string scmd = "SELECT g.Guid, MIN(g.Description), COUNT(*) AS cntCards, MIN(gc.GuidCard) as firstCard, MIN(g.DtCreate) as MDtCreate " +
                           "FROM Groups g LEFT JOIN GroupsCards gc ON gc.GuidGroup = g.Guid " +
                           "WHERE g.Year=@Year and g.Month=@Month and g.Day=@Day GROUP BY g.Guid ORDER BY MDtCreate;";
            // Query for the group and group cards

            int totCards = 0;
            int pages = 0;
            SqlCeCommand cmdg = new SqlCeCommand(scmd, _dbMan.SqlCnx);
            cmdg.Parameters.Add("@Year", System.Data.SqlDbType.SmallInt).Value = g.year;
            cmdg.Parameters.Add("@Month", System.Data.SqlDbType.SmallInt).Value = g.month;
            cmdg.Parameters.Add("@Day", System.Data.SqlDbType.SmallInt).Value = g.day;

            lock (_dbMan.CardsDBLock)
            {
                using (SqlCeDataReader rsg = cmdg.ExecuteReader())
                {
                    while (rsg.Read())
                    {
                        int cnt = rsg.GetInt32(2);
                        if (cnt > 0)
                        {
                            // pages counts groups, not pages: each group with a positive count is
                            // numbered, and only numbers page*100+1 through (page+1)*100 get a
                            // tile, so page 1 shows the 101st to the 200th group. totCards still
                            // sums over every group of the day.
                            ++pages;
                            if (pages > (page * 100) && pages <= (page + 1) * 100)
                            {
                                KGroupCards k = new KGroupCards
                                {
                                    Name = rsg.GetString(0),
                                    Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0))),
                                    CardsQty = cnt
                                };

                                // The tile text is the group's creation time in local time, and it
                                // reappears in the delete prompt and the editor title.
                                k.Text = rsg.GetDateTime(4).ToLocalTime().ToShortTimeString();
                                k.StateSummarry.Text = cnt.ToString() + " " + LanguageManager.Instance.GetCommonText((cnt > 1) ? "Cards" : "Card");
                                // Status labels react to clicks only when _withFilters is true.
                                if (_withFilters)
                                {
                                    k.StateSummarry.StatusClick += StateSummarry_StatusClick;
                                }

                                k.Description = rsg.GetString(1);
                                flowLayoutPanel1.Controls.Add(k);
                                // Click and double-click go through _flowPanelHelper so that it
                                // tracks the selected tile; InfosNeeded fills in the rest of the
                                // tile on demand.
                                k.DoubleClick += _flowPanelHelper.ControlDoubleClick;
                                k.Click += _flowPanelHelper.ControlClick;
                                k.NoteChanged += k_NoteChanged;
                                k.InfosNeeded += k_InfosNeeded;
                            }
                            totCards += cnt;
                        }
                    }
                }
            }
            // Worked example with 250 groups: (pages-1)/100 is 2, so the last page index is 2 and
            // the label reads "Page x of 3"; 200 groups make 2 pages. nextPage stays enabled only
            // while _curPage is below the last index.
            _curPage = page;
            nextPage.Enabled = _curPage < (pages - 1) / 100;
            prevPage.Enabled = _curPage > 0;
            // With no groups, pages is 0 and (0-1)/100 truncates to 0, so the label reads Page 1
            // of 1 and both page buttons are disabled.
            labelPage.Text = string.Format("Page {0} of {1}", _curPage + 1, ((pages - 1) / 100) + 1);
            cmdg.Dispose();

            flowLayoutPanel1.ResumeLayout();
            log.Info("== FLOW RESUMED ==");

            // The header shows the group count, the day in short date form and the card total over
            // all pages.
            kapView.Text = string.Format(LanguageManager.Instance.GetAppText("GrpScans"), pages, g.GetDate().ToShortDateString(), totCards);

            // The token source is created once and shared by every tile's image load.
            if (cts == null)
            {
                cts = new CancellationTokenSource();
            }
            if (selIndex != -1)
            {
                _flowPanelHelper.SelectedIndex = selIndex;
            }
            else
            {
                _flowPanelHelper.SelectFirst();
            }
            log.Info("== GetGroup Done ==");
        }

        /// <summary>
        /// Exports the selected group's cards grouped into sheets by storage location. depth is the
        /// number of segments in the selected node's full path, split on the tree's default
        /// backslash separator: a day node under its year and month gives 3, which selects grouping
        /// by box.
        /// </summary>
        private void DoExportCardsFromLocation()
        {
            List<Card> cards = new List<Card>();
            KGroupCards k = (KGroupCards)_flowPanelHelper.GetSelected();
            if (k == null)
                return;
            _dbMan.kdbCards.GetCardsFromGroup(k.Name, ref cards);

            int depth = treeView1.SelectedNode.FullPath.Split('\\').Length;
            LocationExportModel locationExportModel = CreateLocationExportModel(cards, depth);
            ExportCardByLocations(locationExportModel);
        }

        private void ExportCardByLocations(LocationExportModel locationExportModel)
        {
            // The export dialog is modal and is disposed as soon as it closes.
            var ex = new Export(_mcMain, locationExportModel);
            ex.ShowDialog();
            ex.Dispose();
        }

        private LocationExportModel CreateLocationExportModel(List<Card> cards, int depth)
        {
            return new LocationExportModel()
            {
                IsSimpleExport = false,
                Nodes = GroupCards(cards, depth)
            };
        }

        /// <summary>
        /// Depths 1 to 3 group by box, 4 by box and row, and 5 by box, row and separator; any other
        /// depth yields a null node list.
        /// </summary>
        private List<LocationExportNode> GroupCards(List<Card> cards, int depth)
        {
            switch (depth)
            {
                case 1:     // Category and Box    Levels: [Type Container], Category, Container
                case 2:
                case 3:
                    return GroupCardByBox(cards);
                case 4:     // Category, Box and Range
                    return GroupCardByRange(cards);
                case 5:     // Category, Box, Range and Section
                    return GroupCardBySection(cards);
            }
            return null;
        }

        /// <summary>
        /// Groups keep the order in which their first card appears in cards. The sheet name joins
        /// category, a space, the box header and the box number padded to four digits, so number 7
        /// becomes 0007.
        /// </summary>
        private List<LocationExportNode> GroupCardByBox(List<Card> cards)
        {
            return cards
                .GroupBy(p => new
                {
                    p.category,
                    p.storeBox.Header,
                    p.storeBox.no
                }).Select(p => new LocationExportNode()
                {
                    SheetName = p.Key.category + ' ' + p.Key.Header + p.Key.no.ToString("D4"),
                    Cards = p.ToList()
                }).ToList();
        }

        /// <summary>
        /// Like GroupCardByBox, but further split by storeBox.row; the sheet name gains a space, R
        /// and the row number, such as R2.
        /// </summary>
        private List<LocationExportNode> GroupCardByRange(List<Card> cards)
        {
            return cards
                .GroupBy(p => new
                {
                    p.category,
                    p.storeBox.Header,
                    p.storeBox.no,
                    p.storeBox.row
                }).Select(p => new LocationExportNode()
                {
                    SheetName = p.Key.category + ' ' + p.Key.Header + p.Key.no.ToString("D4") + " R" + p.Key.row.ToString(),
                    Cards = p.ToList()
                }).ToList();
        }

        /// <summary>
        /// Adds storeBox.separator as a fourth key and appends a space and the separator to the
        /// row-level sheet name.
        /// </summary>
        private List<LocationExportNode> GroupCardBySection(List<Card> cards)
        {
            return cards
                .GroupBy(p => new
                {
                    p.category,
                    p.storeBox.Header,
                    p.storeBox.no,
                    p.storeBox.row,
                    p.storeBox.separator
                }).Select(p => new LocationExportNode()
                {
                    SheetName = p.Key.category + ' ' + p.Key.Header + p.Key.no.ToString("D4") + " R" + p.Key.row.ToString() + ' ' + p.Key.separator,
                    Cards = p.ToList()
                }).ToList();

        }
        /// <summary>
        /// A click on a tile's status label first selects that tile through the helper, because
        /// EditAllCards acts on the selected tile, then opens the editor filtered by the status
        /// prefix stored in the label's Tag.
        /// </summary>
        void StateSummarry_StatusClick(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            _flowPanelHelper.ControlClick(sender, e);
            EditAllCards((string)lbl.Tag);
        }

        /// <summary>
        /// Saves the edited note under the tile's Name, which is the group guid.
        /// </summary>
        void k_NoteChanged(object sender, EventArgs e)
        {
            KGroupCards kgCards = (KGroupCards)sender;
            string NoteToSave = kgCards.Note;
            _dbMan.kdbGroups.SaveUserNotes(kgCards.Name, NoteToSave);
        }

        /// <summary>
        /// Fills a tile when it first needs its data: status, saved note and location from the
        /// database, then the recto thumbnail of the group's first image, loaded at 0.2 scale with
        /// its stored rotation. The image path is the images folder, the first image's subfolder
        /// and its guid followed by r.jpg. Cancellation on closing is logged at Info; other load
        /// failures are logged as errors and ImageRecto is not assigned.
        /// </summary>
        async void k_InfosNeeded(object sender, PaintEventArgs pe)
        {
            // Once closing has set _stopAll, no further database reads or image loads start.
            if (_stopAll) return;

            KGroupCards k = (KGroupCards)sender;
            GroupStatus gst = _dbMan.kdbGroups.GetCardsGroupStatus(k.Name);
            k.Note = _dbMan.kdbGroups.ReadUserNotes(k.Name);
            k.StateSummarry.Cloc = gst.cloc;

            try
            {
                // GET IMAGE
                if (cts == null)
                {
                    cts = new CancellationTokenSource();
                }

                string path = Path.Combine(_mcMain.km.ImagesFolder, gst.FirstImgSubFolder, gst.FirstImgGuid + "r.jpg");
                k.ImageRecto = await ImageManager.GetImageAsync(path, 0.2, gst.FirstImgRotRecto, cts.Token);
            }
            catch (OperationCanceledException)
            {
                log.Info("One cancelled");
            }
            catch (Exception e1)
            {
                log.Error("ImgLoad", e1);
            }
        }

        /// <summary>
        /// While the tree lacks focus, keys go first to the tile helper and are consumed when it
        /// handles them; with the tree focused, its own navigation keys keep working.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys e)
        {
            if (!treeView1.Focused)
            {
                if (_flowPanelHelper.ProcessKey(e))
                {
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, e);
        }

        /// <summary>
        /// May be called from any thread: it marshals to the UI thread, marks the view stale and,
        /// when Now is true, rebuilds at once. Otherwise the rebuild waits for the next Activated.
        /// </summary>
        internal void RefreshView(bool Now)
        {
            log.Info("== RefreshView ==");
            if (InvokeRequired) { Invoke(new Action(() => { RefreshView(Now); })); return; }

            _defferedRefresh = true;
            if (Now)
                ScansTreeView_Activated(null, null);
        }

        /// <summary>
        /// Runs the deferred rebuild once per RefreshView. The flag is cleared first, new dates
        /// from _mcMain get tree nodes, and the current day is reloaded on the same page with the
        /// same selected index. Until a day has been chosen, only the tree is updated.
        /// </summary>
        private void ScansTreeView_Activated(object sender, EventArgs e)
        {
            if (_defferedRefresh)
            {
                _defferedRefresh = false;

                int selIndex = _flowPanelHelper.SelectedIndex;

                string[] sdate = _mcMain.GetNewGroupsDates();
                if (sdate != null)
                {
                    for (int i = 0; i < sdate.Length; ++i)
                    {
                        AddDateToNodeIfReq(sdate[i]);
                    }
                }

                if (_currentGroupYMD != null)
                {
                    GetGroups(_currentGroupYMD, selIndex, _curPage);
                }
            }
        }

        /// <summary>
        /// Cancels pending thumbnail loads and sets _stopAll, which also ends the timer blink on
        /// its next tick.
        /// </summary>
        private void ScansTreeView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cts != null)
            {
                cts.Cancel();
            }

            _stopAll = true;
        }

        private void ScansTreeView_Load(object sender, EventArgs e)
        {
            // Tag carries the countdown for the blink of the new-scan button.
            timer1.Tag = 30;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Each tick decrements the count, lengthens the interval by 10 ms and calls
        /// KButtonInvertColors with true on even counts. Starting from 30, the designer's default
        /// 100 ms becomes 110 after the first tick; the count reaches 0 on the 30th tick, which
        /// disables the timer, so the button is updated 29 times.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            var cpt = (int)timer1.Tag;
            if (--cpt == 0 || _stopAll)
            {
                timer1.Enabled = false;
                return;
            }
            timer1.Tag = cpt;
            timer1.Interval += 10;

            _kuiu.KButtonInvertColors(BtnNewScan, cpt % 2 == 0);
        }

        /// <summary>
        /// When the tree is validated on losing focus, the selected node is painted with highlight
        /// colours so the chosen day stays visible, and it is remembered so AfterSelect can restore
        /// it.
        /// </summary>
        private void treeView1_Validating(object sender, CancelEventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                treeView1.SelectedNode.BackColor = SystemColors.Highlight;
                treeView1.SelectedNode.ForeColor = SystemColors.Window;
                previousSelectedNode = treeView1.SelectedNode;
            }
        }

        /// <summary>
        /// Once the visible bottom edge of the scrolled panel passes 0x8000 pixels, a layout is
        /// forced one time; the Done tag prevents repeats until GetGroups clears it for a new set
        /// of tiles.
        /// </summary>
        private void flowLayoutPanel1_Scroll(object sender, ScrollEventArgs e)
        {
            if (flowLayoutPanel1.Tag == null)
            {
                if (-flowLayoutPanel1.AutoScrollPosition.Y + flowLayoutPanel1.Height > 0x8000)
                {
                    flowLayoutPanel1.PerformLayout();
                    flowLayoutPanel1.Tag = "Done";
                }
            }
        }
    }
}
