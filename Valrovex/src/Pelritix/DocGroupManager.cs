/*
 * Lets a documenter claim groups from the server and work on the groups already claimed. The upper
 * grid lists groups still open for documentation, and the lower grid lists the user's locked
 * groups, merged with the local database. Both lists load from a one-shot timer once the form is
 * shown. After that, a background worker fills in seller names, one queued list at a time. The row
 * buttons lock, edit, preload images, finish or cancel a group through the Documenter and the
 * local and outgoing-communication databases. The outgoing-communication records are written in
 * transactions. Status text from the comm tasks flows back in through UpdateGroupWebStatus and
 * UpdateGroupDocCnt.
 */
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Valrovex.Pelritix {
    public class DocGroupManager : Form {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain;
        private DBManager _dbMan;
        private Documenter _documentr;
        /// <summary>
        /// Bound to the upper grid; rebuilt on each load of groups still to document.
        /// </summary>
        private SortableBindingList<DocGroups> _docGrp2Doc;
        /// <summary>
        /// Bound to the lower grid; a grid row index is used directly as an index into this list.
        /// </summary>
        private SortableBindingList<DocGroups> _docMyGroups;
        /// <summary>
        /// Cache of seller accounts by account id, filled by the background worker so each seller
        /// is fetched once; a failed lookup is cached as null too.
        /// </summary>
        private Dictionary<Guid, WebAccount> _knowAccounts = new Dictionary<Guid, WebAccount>();
        /// <summary>
        /// Lists whose groups still need seller details; the UI thread enqueues and the background
        /// worker dequeues one list per run.
        /// </summary>
        private Queue<SortableBindingList<DocGroups>> BackGroupSBL = new Queue<SortableBindingList<DocGroups>>();
        /// <summary>
        /// Set while a refresh is running, so a second click on Refresh is ignored until the worker
        /// or an empty result clears it.
        /// </summary>
        private bool _doingRefresh = false;
        private Button btnRefresh;

        private IContainer components;
        private SplitContainer splitContainer1;
        private KActionPanel kapUndocGroups;
        private KActionPanel kapYourGroups;
        private ToolTip toolTip1;
        private DataGridView grdUndocGrp;
        private DataGridView grdYourGrp;
        private KActionPanel kapCommStatus;
        private ListBox listBox1;
        private Timer timer1;
        private BackgroundWorker backgroundWorker1;
        private PictureBox picWaitA;
        private PictureBox picWaitY;

        public DocGroupManager(MCMain mcMain) {
            _mcMain = mcMain;
            _dbMan = mcMain.dbMan;
            InitializeComponent();
            LanguageManager lang = LanguageManager.Instance;
            kapUndocGroups.Text = lang.GetAppText("KDUndoc");
            kapYourGroups.Text = lang.GetAppText("KDYourGrp");
            kapCommStatus.Text = "Communications...";
            ValrovexUiUtil kUtil = new ValrovexUiUtil();
            // The strings passed to ValrovexButton here are the same strings Actions_Click
            // switches on to pick the action.
            btnRefresh = kUtil.ValrovexButton("Refresh", "\uF021", 26, 14);
            toolTip1.SetToolTip(btnRefresh, lang.GetCommonText("RefreshLst"));
            btnRefresh.Click += Actions_Click;
            kapUndocGroups.innerActionsPanel.Controls.Add(btnRefresh);
            // Refresh stays off until the first load of groups ends, in RunWorkerCompleted or in
            // LoadGroups2Document when nothing is returned.
            btnRefresh.Enabled = false;
            Button btn = kUtil.ValrovexButton("LockGroup", "\uF055", 26, 14);
            toolTip1.SetToolTip(btn, lang.GetAppText("KDLockGrp"));
            btn.Click += Actions_Click;
            kapUndocGroups.innerActionsPanel.Controls.Add(btn);
            btn = kUtil.ValrovexButton("Preload", "\uF11E", 26, 14);
            toolTip1.SetToolTip(btn, "Preload images");
            btn.Click += Actions_Click;
            kapYourGroups.innerActionsPanel.Controls.Add(btn);
            btn = kUtil.ValrovexButton("EditGroup", "\uF0CE", 26, 14);
            toolTip1.SetToolTip(btn, lang.GetAppText("CGrpEdit"));
            btn.Click += Actions_Click;
            kapYourGroups.innerActionsPanel.Controls.Add(btn);
            btn = kUtil.ValrovexButton("DoneGroup", "\uF058", 26, 14);
            toolTip1.SetToolTip(btn, lang.GetAppText("KDDoneDoc"));
            btn.Click += Actions_Click;
            kapYourGroups.innerActionsPanel.Controls.Add(btn);
            btn = kUtil.ValrovexButton("ResetGroup", "\uF06A", 26, 14);
            toolTip1.SetToolTip(btn, "Cancel this Group...");
            btn.Click += Actions_Click;
            kapYourGroups.innerActionsPanel.Controls.Add(btn);
            // The wait icons are moved into the action panels so they show beside the buttons.
            kapUndocGroups.innerActionsPanel.Controls.Add(picWaitA);
            kapYourGroups.innerActionsPanel.Controls.Add(picWaitY);
            // Layout of both grids stays suspended until timer1_Tick has loaded them.
            grdUndocGrp.SuspendLayout();
            grdYourGrp.SuspendLayout();
            InitializeGrids();
        }

        private void InitializeGrids() {
            LanguageManager lang = LanguageManager.Instance;
            grdUndocGrp.Font = Font;
            grdUndocGrp.AutoGenerateColumns = false;
            // Each row gives a bound property, its header text and further settings read by
            // InitializeGridColunms; the ID column is given width 0.
            string[,] buildGrid = {
                { "txId" , "ID" , "t" , "0" , "" } ,
                { "SellerName" , "Client" , "t" , "180" , "" } ,
                { "Status" , "Status" , "t" , "100" , "" } ,
                { "txDtCreate" , lang.GetCommonText("Created") , "t" , "150" , "r" } ,
                { "txCntCard" , lang.GetCommonText("Cards") , "t" , "80" , "r" } ,
                { "txCntProducts" , lang.GetCommonText("Products"), "t" , "80" , "r" } ,
                { "Description" , lang.GetCommonText("Desc") , "t" , "300" , "fow" } ,
            };
            grdUndocGrp.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            ValrovexUIHelper.InitializeGridColunms(grdUndocGrp, buildGrid);
            grdYourGrp.Font = Font;
            grdYourGrp.AutoGenerateColumns = false;
            // The lower grid has two more columns than the upper one: txImgs2Load and txCards2Doc.
            string[,] buildGrid2 = {
                { "txId" , "ID" , "t" , "0" , "" } ,
                { "SellerName" , "Client" , "t" , "150" , "" } ,
                { "Status" , "Status" , "t" , "100" , "" } ,
                { "txDtCreate" , lang.GetCommonText("Created") , "t" , "150" , "r" } ,
                { "txCntCard" , lang.GetCommonText("Cards") , "t" , "80" , "c" } ,
                { "txCntProducts" , lang.GetCommonText("Products"), "t" , "80" , "c" } ,
                { "txImgs2Load" , lang.GetAppText("KDImgsDn"), "t" , "80" , "c" } ,
                { "txCards2Doc" , lang.GetAppText("KDDocs2Do"), "t" , "80" , "c" } ,
                { "Description" , lang.GetCommonText("Desc") , "t" , "300" , "fow" } ,
            };
            grdYourGrp.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            ValrovexUIHelper.InitializeGridColunms(grdYourGrp, buildGrid2);
        }

        private void Actions_Click(object sender, EventArgs e) {
            switch (((Button)sender).Name) {
                case "Refresh":
                    ActionRefresh();
                    break;
                case "LockGroup":
                    ActionLockGroup();
                    break;
                case "EditGroup":
                    ActionEditGroup();
                    break;
                case "DoneGroup":
                    ActionDoneGroup();
                    break;
                case "Preload":
                    ActionPreloadImages();
                    break;
                case "ResetGroup":
                    ResetGroup();
                    break;
            }
            // Runs after every button, whichever action was taken.
            _mcMain.CardsToTransfer();
        }

        private void DocGroupManager_Load(object sender, EventArgs e) {
            // The Documenter must exist before the timer starts, because every load in timer1_Tick
            // goes through it.
            _documentr = new Documenter(_mcMain.seller.AccountEmail, _mcMain.seller.AccountPassword);
            timer1.Enabled = true;
        }

        /// <summary>
        /// The timer fires once. It is disabled first so the loads run only one time, after the
        /// form has shown. Your groups are asked for once the connect is done. The layouts
        /// suspended in the constructor are resumed here.
        /// </summary>
        private async void timer1_Tick(object sender, EventArgs e) {
            timer1.Enabled = false;
            await LoadGroups2Document();
            LoadMyGroups2Doc();
            grdUndocGrp.ResumeLayout();
            grdYourGrp.ResumeLayout();
        }

        private void ResetGroup() {
            if (grdYourGrp.CurrentCell != null) {
                // Only the row under the current cell is acted on; with no current cell the method
                // does nothing.
                DocGroups grp = _docMyGroups[grdYourGrp.CurrentCell.RowIndex];
                // A Done group cannot be cancelled; any other status, Saving included, goes on to
                // the confirmation.
                if (grp.Status == DocGroupStatus.Done) {
                    ValrovexUIHelper.MsgBoxError("This function is not available for DONE goups");
                    return;
                }
                if (ValrovexUIHelper.QuestionWarn($"This function cancels the documentation of the group:\n\n{grp.Description}\nAll work on this group will be loss. Continue?",
                            MessageBoxButtons.YesNo) == DialogResult.No) return;
                picWaitY.Visible = true;
                StartComm($"Trying to cancel group {grp.Description}");
                // The server reset happens first; if it fails, nothing local is touched.
                if (!_documentr.ResetGroup(grp.Id)) {
                    EndComm("ERROR: " + _documentr.GetLastError);
                    picWaitY.Visible = false;
                    ValrovexUIHelper.MsgBoxWarn(_documentr.GetLastError);
                    return;
                }
                EndComm("Done.");
                picWaitY.Visible = false;
                // Remove cards
                DocGroups fullGroup = _mcMain.dbMan.kdbDocGroups.GetDocGroup(grp.Id, true);
                if (fullGroup != null && fullGroup.CardIds != null && fullGroup.CardIds.Count > 0) {
                    // Card deletes take the shared cards lock and run in one transaction, so the
                    // group's cards go together.
                    lock (_dbMan.CardsDBLock) {
                        using (SqlCeTransaction tsacn = _dbMan.GetTransaction()) {
                            for (int i = 0; i < fullGroup.CardIds.Count; i++) {
                                _dbMan.kdbCards.DeleteDocCard(fullGroup.CardIds[i], tsacn);
                            }
                            _dbMan.EndTransaction(tsacn);
                        }
                    }
                    // Removed cards from image cache 
                    if (grp.CardIds != null) {
                        for (int i = 0; i < grp.CardIds.Count; i++) {
                            ImageManager.RemoveFromCache(grp.CardIds[i]);
                        }
                    }
                    if (fullGroup.CardIds != null) {
                        for (int i = 0; i < fullGroup.CardIds.Count; i++) {
                            ImageManager.RemoveFromCache(fullGroup.CardIds[i]);
                        }
                    }
                }
                // remove group from local database
                _dbMan.kdbDocGroups.DeleteDocGroup(grp.Id, true);
                LoadMyGroups2Doc();
            }
        }

        private void ActionDoneGroup() {
            if (grdYourGrp.CurrentCell != null) {
                DocGroups grp = _docMyGroups[grdYourGrp.CurrentCell.RowIndex];
                DocGroups fullGrp = _mcMain.dbMan.kdbDocGroups.GetDocGroup(grp.Id, true);                
                List<Card> cards = new List<Card>();
                for (int i = 0; i < fullGrp.CardIds.Count; i++) {
                    Card card = _mcMain.dbMan.kdbCards.GetCardFromGuid(fullGrp.CardIds[i], true);
                    if (card != null) {
                        cards.Add(card);
                    }
                }
                // A group is only finished when three things hold: its DocCnt equals the number of
                // cards found, every listed card was found, and its status contains the Images
                // marker. For example, 20 ids with 19 cards found is rejected.
                if (grp.DocCnt == cards.Count && cards.Count == fullGrp.CardIds.Count && grp.Status.IndexOf(DocGroupStatus.Images) > -1) {
                    // The status is set to Saving before the comm records are queued, so a second
                    // click hits the Saving check below.
                    grp.Status = DocGroupStatus.Saving;
                    _dbMan.kdbDocGroups.UpdateGroupStatus(grp, true);
                    // One "SC" record per card and then one "SG" record for the group are written
                    // in a single transaction.
                    using (SqlCeTransaction tsacn = _mcMain.commDbMan.GetTransaction()) {
                        for (int i = 0; i < cards.Count; i++) {
                            _mcMain.commDbMan.SaveOutComm(cards[i].guid, "SC", tsacn);
                        }
                        _mcMain.commDbMan.SaveOutComm(grp.Id, "SG", tsacn);
                        _mcMain.commDbMan.EndTransaction(tsacn);
                    }
                    grdYourGrp.Refresh();
                    return;
                }
                // This is reached only when the finish test failed; the message depends on whether
                // the group is already saving or done.
                if (grp.Status == DocGroupStatus.Saving || grp.Status == DocGroupStatus.Done) {
                    ValrovexUIHelper.MsgBoxError(LanguageManager.Instance.GetAppText("ErrGrIsDoc"));
                    return;
                }
                ValrovexUIHelper.MsgBoxError(LanguageManager.Instance.GetAppText("ErrGrNotDoc"));
            }
        }

        private void ActionEditGroup() {
            if (grdYourGrp.CurrentCell != null) {
                DocGroups grp = _docMyGroups[grdYourGrp.CurrentCell.RowIndex];
                // Editing needs the Images marker in the status.
                if (grp.Status.IndexOf(DocGroupStatus.Images) == -1) {
                    ValrovexUIHelper.MsgBoxError(LanguageManager.Instance.GetAppText("GrpWImg"));
                    return;
                }
                // The row object is replaced by the full database record, so the row itself is not
                // changed here.
                grp = _mcMain.dbMan.kdbDocGroups.GetDocGroup(grp.Id, true);
                List<Card> cards = new List<Card>();
                int cntMissingCards = 0;
                int newCardIdx = 0;
                for (int i = 0; i < grp.CardIds.Count; i++) {
                    Card card = _mcMain.dbMan.kdbCards.GetCardFromGuid(grp.CardIds[i], true);
                    if (card == null) {
                        cntMissingCards++;
                    } else {
                        // Indices are renumbered without gaps. With 5 ids and the second card
                        // missing, the 4 cards found get 0, 1, 2, 3.
                        card.Index = newCardIdx++;
                        cards.Add(card);
                    }
                }
                if (cntMissingCards > 0) {
                    ValrovexUIHelper.MsgBoxWarn("There is a problem with this Group! Some cards are not available.");
                }
                // With at least one card, an editor is opened as an MDI child. It is tied to the
                // group id and shown with the first card's recto image and rotation.
                if (cards != null && cards.Count > 0) {
                    CardEdit cardEdit = new CardEdit(_mcMain, true);
                    cardEdit.SetGroupOfCard(grp.ForwardInfo);
                    cardEdit.DocumenterGroupId = grp.Id;
                    cardEdit.EditCards(cards);
                    cardEdit.Text = grp.Description;
                    ((KMainForm)this.MdiParent).AddCardsChild(cardEdit, cards[0].recto.fileName, (int)cards[0].recto.rotation, "DG");
                }
            }
        }

        private async void ActionLockGroup() {
            if (grdUndocGrp.CurrentCell != null) {
                picWaitA.Visible = true;
                StartComm("Trying to take ownership of group...");
                DocGroups grp = _docGrp2Doc[grdUndocGrp.CurrentCell.RowIndex];
                // A true result means the server gave this user the group.
                if (await _documentr.LockGroup(grp.Id)) {
                    MessageComm("Permission granted :)");
                    // The claimed group is stored locally as Lock and KDS. A "DG" record is
                    // queued, and the group moves from the upper list to the lower one.
                    grp.Status = DocGroupStatus.Lock;
                    grp.Type = "KDS";
                    _mcMain.dbMan.kdbDocGroups.CreateNewDocGroup(grp, true);
                    _mcMain.commDbMan.SaveOutComm(grp.Id, "DG"); // to notify webmanager to change web status of group
                    _docGrp2Doc.Remove(grp);
                    _docMyGroups.Add(grp);
                    grdYourGrp.Refresh();
                    EndComm("Fetching group data...");
                }
                else if (string.IsNullOrEmpty(_documentr.GetLastError)) {
                    EndComm("Sorry: This group is no longer available.");
                    grp.Status = DocGroupStatus.Lock;
                }
                else {
                    EndComm("ERROR: " + _documentr.GetLastError);
                }
                grdUndocGrp.Refresh();
                picWaitA.Visible = false;
            }
        }

        private void ActionRefresh() {
            if (_doingRefresh)
                return;
            _doingRefresh = true;
            btnRefresh.Enabled = false;
            picWaitA.Visible = true;
            // The Task is not awaited; the refresh state is cleared later by the worker or by an
            // empty result.
            LoadGroups2Document();
        }

        private void ActionPreloadImages() {
            if (grdYourGrp.CurrentCell != null) {
                DocGroups grp = _docMyGroups[grdYourGrp.CurrentCell.RowIndex];
                DocGroups fullGrp = _mcMain.dbMan.kdbDocGroups.GetDocGroup(grp.Id, true);
                // Status, card ids and type are copied from the database, since the grid row can
                // be stale.
                grp.Status = fullGrp.Status;
                grp.CardIds = fullGrp.CardIds;
                grp.Type = fullGrp.Type;
                // Preloading needs the Images marker and a type other than IMG, and at least one
                // card id.
                if (grp.Status.IndexOf(DocGroupStatus.Images) != -1 && grp.Type != "IMG" 
                        && grp.CardIds != null && grp.CardIds.Count > 0) {
                    MessageComm("Card images download added to queue");
                    int i = 0;
                    // Queues one "DI" record per card in one transaction, and after every 50 cards
                    // a group record carrying the percent done. The "GI" record comes last.
                    using (SqlCeTransaction tsacn = _mcMain.commDbMan.GetTransaction()) {
                        foreach (string strId in grp.CardIds) {
                            _mcMain.commDbMan.SaveOutComm(new Guid(strId), "DI", tsacn);
                            if ((++i % 50) == 0) {
                                // The percent is padded to two digits. For 50 of 120 cards it is
                                // 41, giving "41"; for 50 of 2000 it is 2, giving "02". It reaches
                                // 100 only when the last card is a multiple of 50, and that is cut
                                // to "99".
                                string done = (100 * i / grp.CardIds.Count).ToString("D2");
                                if (done.Length > 2) done = "99";
                                _mcMain.commDbMan.SaveOutComm(grp.Id, done, tsacn);
                            }
                        }
                        _mcMain.commDbMan.SaveOutComm(grp.Id, "GI", tsacn);
                        _mcMain.commDbMan.EndTransaction(tsacn);
                    }
                    // Marks the group as at 0 percent of the download.
                    grp.Status = DocGroupStatus.Images + "0";     // Downloading ...
                    _dbMan.kdbDocGroups.UpdateGroupStatus(grp, true);
                    grdYourGrp.Refresh();
                    return;
                }
                ValrovexUIHelper.MsgBoxInfo("Cannot Preload images of this group");
            }
        }

        private async System.Threading.Tasks.Task LoadGroups2Document() {
            // If the connect fails, the error is logged and the group request is still made.
            if (!_documentr.IsConnected()) {
                StartComm("Connecting to server...");
                if ( await _documentr.Connect()) {
                    EndComm("Connected as Documenter");
                }
                else {
                    EndComm("ERROR: " + _documentr.GetLastError);
                }
            }
            StartComm("Getting list of groups to document...");
            // Errors from the request are only shown in the status list; whatever array came back
            // is still bound.
            DocGroups[] groups = _documentr.GetGroups2Document(true);
            if (!string.IsNullOrEmpty(_documentr.GetLastError)) {
                MessageComm(_documentr.GetLastError);
            }
            EndComm("Groups available:" + groups.Length);
            _docGrp2Doc = new SortableBindingList<DocGroups>(groups);
            grdUndocGrp.DataSource = _docGrp2Doc;
            // A non-empty list is handed to the worker for seller names. If the worker is busy, it
            // picks the list up from the queue in RunWorkerCompleted.
            if (_docGrp2Doc.Count > 0) {
                BackGroupSBL.Enqueue(_docGrp2Doc);
                if (!backgroundWorker1.IsBusy) {
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            else {
                // With no groups the worker is not started, so the refresh state is cleared here.
                picWaitA.Visible = false;
                btnRefresh.Enabled = true;
                _doingRefresh = false;
            }
        }

        private async void LoadMyGroups2Doc() {
            picWaitY.Visible = true;
            StartComm("Getting your list of groups to document...");
            DocGroups[] myGroups = await _documentr.GetMyLockedGroups();
            if (!string.IsNullOrEmpty(_documentr.GetLastError)) {
                MessageComm(_documentr.GetLastError);
            }
            EndComm("Groups available:" + myGroups.Length);
            // One transaction covers the "DG" records queued for groups found on the server but
            // not locally.
            using (SqlCeTransaction tsacn = _mcMain.commDbMan.GetTransaction()) {
                foreach (DocGroups grp in myGroups) {
                    DocGroups localGrp = _mcMain.dbMan.kdbDocGroups.GetDocGroup(grp.Id, true);
                    if (localGrp != null) {
                        // A known group keeps its local status and document count over the server
                        // values.
                        grp.Status = localGrp.Status;
                        grp.DocCnt = localGrp.DocCnt;
                    }
                    else {
                        log.Warn("Recovering Locked Group not found in local database " + grp.Id.ToString());
                        // A group locked on the server but missing locally is recreated as Lock
                        // and KDS, as ActionLockGroup does.
                        grp.Status = DocGroupStatus.Lock;
                        grp.Type = "KDS";
                        _mcMain.dbMan.kdbDocGroups.CreateNewDocGroup(grp, true);
                        _mcMain.commDbMan.SaveOutComm(grp.Id, "DG", tsacn); // to notify webmanager to change web status of group
                    }
                }
                _mcMain.commDbMan.EndTransaction(tsacn);
            }
            _docMyGroups = new SortableBindingList<DocGroups>(myGroups);
            grdYourGrp.DataSource = _docMyGroups;
            // Queued for seller lookup like the upper list; picWaitY is hidden without waiting for
            // the worker.
            if (_docMyGroups.Count > 0) {
                BackGroupSBL.Enqueue(_docMyGroups);
                if (!backgroundWorker1.IsBusy) {
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            picWaitY.Visible = false;
        }

        /// <summary>
        /// Disables both action panels while a server call runs; EndComm turns them back on.
        /// </summary>
        private void StartComm(string message) {
            kapUndocGroups.Enabled = false;
            kapYourGroups.Enabled = false;
            if (!string.IsNullOrEmpty(message)) MessageComm(message);
        }

        private void MessageComm(string message) {
            listBox1.Items.Add(message);
            // Selecting the newest line keeps it in view.
            listBox1.SelectedIndex = listBox1.Items.Count - 1;
        }

        private void EndComm(string message) {
            kapUndocGroups.Enabled = true;
            kapYourGroups.Enabled = true;
            if (!string.IsNullOrEmpty(message)) MessageComm(message);
        }

        /// <summary>
        /// Applies a comm task's genre to the matching group in the lower list, then redraws the
        /// grid.
        /// </summary>
        internal void UpdateGroupWebStatus(CommTask ct) {
            foreach (DocGroups grp in _docMyGroups) {
                if (grp.Id == ct.resID) {
                    // "SG" marks the group Done, whatever its current status.
                    if (ct.Genre == "SG") {
                        grp.Status = DocGroupStatus.Done;
                        break;
                    }
                    // Once a group is Done or Saving, other genres no longer change its status.
                    if (grp.Status == DocGroupStatus.Done || grp.Status == DocGroupStatus.Saving) break;
                    if (ct.Genre == "GC") {
                        // "GC" sets the download to 0 percent.
                        grp.Status = DocGroupStatus.Images + "0";
                    }
                    else if (ct.Genre == "GI") {
                        // The card ids are loaded from the database only when the row has none
                        // yet.
                        if (grp.CardIds == null) {
                            DocGroups fullGroup = _mcMain.dbMan.kdbDocGroups.GetDocGroup(grp.Id, true);
                            grp.CardIds = fullGroup.CardIds;
                        }
                        if (grp.CardIds != null) {
                            // Images are downloaded in group order, so the last image tells whether the download is complete
                            string imPath = Path.Combine(ValrovexMain.ImageCacheFolder, grp.CardIds[grp.CardIds.Count-1] + "r.jpg");
                            if (File.Exists(imPath)) {
                                // If the last card's image exists the status shows 100, otherwise
                                // 1.
                                grp.Status = DocGroupStatus.Images + "100";
                            }
                            else {
                                grp.Status = DocGroupStatus.Images + "1";
                            }
                        }
                        else { Console.WriteLine("NON"); }
                    }
                    else {
                        // Any other genre value is appended after the Images marker.
                        grp.Status = DocGroupStatus.Images + ct.Genre;
                    }
                    break;
                }
            }
            grdYourGrp.Refresh();
        }


        /// <summary>
        /// Sets the document count on the lower-list group with this id, if it is there, and
        /// redraws.
        /// </summary>
        internal void UpdateGroupDocCnt(Guid GrpId, int DocCnt) {
            foreach (DocGroups grp in _docMyGroups) {
                if (grp.Id == GrpId) {
                    grp.DocCnt = DocCnt;
                    break;
                }
            }
            grdYourGrp.Refresh();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e) {
            // Each run takes one queued list; RunWorkerCompleted starts another run while lists
            // remain.
            if (BackGroupSBL.Count == 0) return;
            // Get the list to get the account data
            SortableBindingList<DocGroups> sbl = BackGroupSBL.Dequeue();
            foreach (DocGroups dg in sbl) {
                // Only groups with no seller id yet are looked up. The async calls are waited on
                // with Result on this worker thread.
                if (dg.SellerId == Guid.Empty) {
                    WebDocGroup wdg = _documentr.GetGroupDetails(dg.Id).Result;
                    if (wdg != null) {
                        dg.SellerId = wdg.SellerAccountId;
                        WebAccount account = null;
                        if (_knowAccounts.ContainsKey(wdg.SellerAccountId)) {
                            account = _knowAccounts[wdg.SellerAccountId];
                        }
                        else {
                            account = _documentr.GetAccountDetails(wdg.SellerAccountId).Result;
                            // The account is cached even when it is null, so a failed seller is
                            // not asked for again in this form.
                            _knowAccounts.Add(wdg.SellerAccountId, account);
                        }
                        if (account != null) {
                            dg.SellerName = account.accountName;
                            backgroundWorker1.ReportProgress(0, account);
                        }
                    }
                    // Cancellation is checked only after a group that needed a lookup.
                    if (backgroundWorker1.CancellationPending) break;
                }
            }
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) {
            WebAccount state = (WebAccount)e.UserState;
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
            // Redraws both grids so the seller names filled in by the worker show.
            grdUndocGrp.Refresh();
            grdYourGrp.Refresh();
            // Runs the worker again for the next queued list. When the queue is empty, the refresh
            // state set by ActionRefresh is cleared.
            if (BackGroupSBL.Count != 0 && !backgroundWorker1.CancellationPending) {
                backgroundWorker1.RunWorkerAsync();
            }
            else {
                picWaitA.Visible = false;
                btnRefresh.Enabled = true;
                _doingRefresh = false;
            }
        }

        private void DocGroupManager_FormClosing(object sender, FormClosingEventArgs e) {
            KMainForm parentForm = (KMainForm)this.MdiParent;
            bool animation = false;
            // The worker's completion is posted to this UI thread, and IsBusy only turns false
            // once that message is handled. So the loop must pump messages with DoEvents, toggling
            // the parent's title text as it waits.
            if (backgroundWorker1.IsBusy) backgroundWorker1.CancelAsync();
            while (backgroundWorker1.IsBusy) {
                parentForm.Text = $"About to close {(animation ? " please wait ... " : " ... ")}";
                Application.DoEvents();
                animation = !animation;
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip and the timer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the two grids in a horizontal split above a docked status list. It also wires
        /// the timer, the worker and the form events. The timer has no Interval set, so its first
        /// tick comes after the default 100 ms.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            splitContainer1 = new SplitContainer();
            kapUndocGroups = new KActionPanel();
            grdUndocGrp = new DataGridView();
            kapYourGroups = new KActionPanel();
            grdYourGrp = new DataGridView();
            toolTip1 = new ToolTip(components);
            kapCommStatus = new KActionPanel();
            listBox1 = new ListBox();
            timer1 = new Timer(components);
            backgroundWorker1 = new BackgroundWorker();
            picWaitA = new PictureBox();
            picWaitY = new PictureBox();
            ((ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            kapUndocGroups.SuspendLayout();
            ((ISupportInitialize)grdUndocGrp).BeginInit();
            kapYourGroups.SuspendLayout();
            ((ISupportInitialize)grdYourGrp).BeginInit();
            kapCommStatus.SuspendLayout();
            ((ISupportInitialize)picWaitA).BeginInit();
            ((ISupportInitialize)picWaitY).BeginInit();
            SuspendLayout();
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.Location = new Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = Orientation.Horizontal;
            splitContainer1.Panel1.Controls.Add(kapUndocGroups);
            splitContainer1.Panel2.Controls.Add(kapYourGroups);
            splitContainer1.Size = new Size(1040, 612);
            splitContainer1.SplitterDistance = 292;
            splitContainer1.TabIndex = 0;
            // 
            // kapUndocGroups
            // 
            kapUndocGroups.Controls.Add(picWaitA);
            kapUndocGroups.Controls.Add(grdUndocGrp);
            kapUndocGroups.Dock = DockStyle.Fill;
            kapUndocGroups.LabelHeight = 28;
            kapUndocGroups.Location = new Point(0, 0);
            kapUndocGroups.Name = "kapUndocGroups";
            kapUndocGroups.Size = new Size(1040, 292);
            kapUndocGroups.TabIndex = 0;
            // 
            // grdUndocGrp
            // 
            grdUndocGrp.AllowUserToAddRows = false;
            grdUndocGrp.AllowUserToDeleteRows = false;
            grdUndocGrp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdUndocGrp.BorderStyle = BorderStyle.None;
            grdUndocGrp.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grdUndocGrp.Location = new Point(0, 28);
            grdUndocGrp.Name = "grdUndocGrp";
            grdUndocGrp.ReadOnly = true;
            grdUndocGrp.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdUndocGrp.Size = new Size(1040, 261);
            grdUndocGrp.TabIndex = 26;
            // 
            // kapYourGroups
            // 
            kapYourGroups.Controls.Add(picWaitY);
            kapYourGroups.Controls.Add(grdYourGrp);
            kapYourGroups.Dock = DockStyle.Fill;
            kapYourGroups.LabelHeight = 28;
            kapYourGroups.Location = new Point(0, 0);
            kapYourGroups.Name = "kapYourGroups";
            kapYourGroups.Size = new Size(1040, 316);
            kapYourGroups.TabIndex = 0;
            // 
            // grdYourGrp
            // 
            grdYourGrp.AllowUserToAddRows = false;
            grdYourGrp.AllowUserToDeleteRows = false;
            grdYourGrp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grdYourGrp.BorderStyle = BorderStyle.None;
            grdYourGrp.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            grdYourGrp.Location = new Point(0, 28);
            grdYourGrp.Name = "grdYourGrp";
            grdYourGrp.ReadOnly = true;
            grdYourGrp.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdYourGrp.Size = new Size(1040, 183);
            grdYourGrp.TabIndex = 26;
            // 
            // kapCommStatus
            // 
            kapCommStatus.BackColor = SystemColors.Window;
            kapCommStatus.Controls.Add(listBox1);
            kapCommStatus.Dock = DockStyle.Bottom;
            kapCommStatus.LabelHeight = 25;
            kapCommStatus.Location = new Point(0, 507);
            kapCommStatus.MaximumSize = new Size(0, 300);
            kapCommStatus.MinimumSize = new Size(0, 100);
            kapCommStatus.Name = "kapCommStatus";
            kapCommStatus.Size = new Size(1040, 105);
            kapCommStatus.TabIndex = 1;
            // 
            // listBox1
            // 
            listBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listBox1.BorderStyle = BorderStyle.None;
            listBox1.FormattingEnabled = true;
            listBox1.Location = new Point(0, 25);
            listBox1.Name = "listBox1";
            listBox1.Size = new Size(4160, 78);
            listBox1.TabIndex = 26;
            // 
            // timer1
            // 
            timer1.Tick += new EventHandler(timer1_Tick);
            // 
            // backgroundWorker1
            // 
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
            // 
            // picWaitA
            // 
            picWaitA.Image = Valrovex.Properties.Resources.w24;
            picWaitA.Location = new Point(1004, 10);
            picWaitA.Margin = new Padding(3, 1, 3, 1);
            picWaitA.Name = "picWaitA";
            picWaitA.Size = new Size(24, 24);
            picWaitA.SizeMode = PictureBoxSizeMode.AutoSize;
            picWaitA.TabIndex = 30;
            picWaitA.TabStop = false;
            picWaitA.Visible = false;
            // 
            // picWaitY
            // 
            picWaitY.Image = Valrovex.Properties.Resources.w24;
            picWaitY.Location = new Point(1004, 14);
            picWaitY.Margin = new Padding(3, 1, 3, 1);
            picWaitY.Name = "picWaitY";
            picWaitY.Size = new Size(24, 24);
            picWaitY.SizeMode = PictureBoxSizeMode.AutoSize;
            picWaitY.TabIndex = 30;
            picWaitY.TabStop = false;
            picWaitY.Visible = false;
            // 
            // DocGroupManager
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1040, 612);
            ControlBox = false;
            Controls.Add(kapCommStatus);
            Controls.Add(splitContainer1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "DocGroupManager";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "DocGroupManager";
            FormClosing += new FormClosingEventHandler(DocGroupManager_FormClosing);
            Load += new EventHandler(DocGroupManager_Load);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            kapUndocGroups.ResumeLayout(false);
            kapUndocGroups.PerformLayout();
            ((ISupportInitialize)grdUndocGrp).EndInit();
            kapYourGroups.ResumeLayout(false);
            kapYourGroups.PerformLayout();
            ((ISupportInitialize)grdYourGrp).EndInit();
            kapCommStatus.ResumeLayout(false);
            kapCommStatus.PerformLayout();
            ((ISupportInitialize)picWaitA).EndInit();
            ((ISupportInitialize)picWaitY).EndInit();
            ResumeLayout(false);
        }
    }
}
