/*
 * Lists document groups from the server for a chosen date range and status, one page at a time,
 * and lets an admin preload finished groups for QC, approve groups and open their cards in a card
 * editor. Every toolbar button routes through Actions_Click, which picks the action by the
 * button's Name. NextPage and ActionRefresh fetch a page through GetAllGroups2Document, which
 * moves continuationToken forward, and then bind that page to the grid as _docAllGroups. Preload,
 * approve and edit all read grid rows and index _docAllGroups by row index, so the grid must stay
 * bound to that list. Waiting toggles the toolbar buttons and spinner around server calls, and
 * EditCards puts cards with dictionary errors first before opening a CardEdit child in the MDI
 * parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.DB;

namespace Valrovex.Pelritix
{
    public partial class AdminDocGroup : Form
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain = null;
        /// <summary>
        /// Holds the groups of the current page only and is the grid's DataSource, so a grid row
        /// index is also an index into this list.
        /// </summary>
        private SortableBindingList<DocGroups> _docAllGroups = null;
        /// <summary>
        /// Server paging token. Null asks for the first page; each fetch overwrites it, and a null
        /// or empty value means there is no further page.
        /// </summary>
        private string continuationToken;
        /// <summary>
        /// Kept as a field so GetAllGroups2Document can enable it only when a continuation token
        /// came back.
        /// </summary>
        private Button BtnNextPage;
        /// <summary>
        /// Number of grid rows that already have a header number. grdAllGrp_RowsAdded continues
        /// from here, and NextPage resets it to 0 for each new page.
        /// </summary>
        private int _rowCount;

        /// <summary>
        /// Dictionary checker loaded once per form. EditCards uses it to sort cards and then hands
        /// it to each CardEdit it opens.
        /// </summary>
        private ValidatesManager _ValMan = null;

        /// <summary>
        /// Builds the toolbar of the action panel, moves the filter controls into it and prepares
        /// the grid. mcMain supplies the web client (wrt), the local databases and the app data
        /// folder.
        /// </summary>
        public AdminDocGroup(MCMain mcMain)
        {

            _mcMain = mcMain;

            InitializeComponent();
            dtpFrom.Height = 20;
            dtpTo.Height = 20;

            ValrovexUiUtil kuu = new ValrovexUiUtil();
            Button btn;
            LanguageManager l = LanguageManager.Instance;

            kapAllGroups.Text = "ADMIN " + LanguageManager.Instance.GetAppText("KDSKDS");

            // All buttons share Actions_Click, which tells them apart only by the button's Name.
            btn = kuu.ValrovexButton("Preload", "\uF0D7", 26, 14);
            toolTip1.SetToolTip(btn, "Preload");
            btn.Click += Actions_Click;
            kapAllGroups.innerActionsPanel.Controls.Add(btn);

            btn = kuu.ValrovexButton("Approve", "\uF11E", 26, 14);
            toolTip1.SetToolTip(btn, l.GetAppText("Approve"));
            btn.Click += Actions_Click;
            kapAllGroups.innerActionsPanel.Controls.Add(btn);

            btn = kuu.ValrovexButton("EditGroup", "\uF0CE", 26, 14);
            toolTip1.SetToolTip(btn, l.GetAppText("EditAll"));
            btn.Click += Actions_Click;
            kapAllGroups.innerActionsPanel.Controls.Add(btn);

            // Starts disabled. It is enabled only after a fetch returns a continuation token.
            BtnNextPage = kuu.ValrovexButton("NextPage", "\uF04E", 26, 14);
            BtnNextPage.Enabled = false;
            toolTip1.SetToolTip(BtnNextPage, l.GetCommonText("NextPage"));
            BtnNextPage.Click += Actions_Click;
            kapAllGroups.innerActionsPanel.Controls.Add(BtnNextPage);

            btn = kuu.ValrovexButton("Refresh", "\uF021", 26, 14);
            toolTip1.SetToolTip(btn, l.GetCommonText("RefreshLst"));
            btn.Click += Actions_Click;
            kapAllGroups.innerActionsPanel.Controls.Add(btn);

            // The date pickers, status combo and spinner sit in the same inner panel as the
            // buttons. Waiting disables only Buttons, so these filters stay usable while a call
            // runs.
            kapAllGroups.innerActionsPanel.Controls.Add(dtpTo);
            kapAllGroups.innerActionsPanel.Controls.Add(dtpFrom);
            // Index 0 is "Any Status", which GetAllGroups2Document sends as an empty status
            // filter.
            cbStatus.SelectedIndex = 0;
            kapAllGroups.innerActionsPanel.Controls.Add(cbStatus);
            kapAllGroups.innerActionsPanel.Controls.Add(picWait);

            InitializeGridView();
            // The dictionary folder is "dict" under the app data folder.
            _ValMan = new ValidatesManager(Path.Combine(mcMain.km.AppDataFolder, "dict"));
        }

        private void InitializeGridView()
        {
            LanguageManager l = LanguageManager.Instance;
            grdAllGrp.Font = this.Font;
            grdAllGrp.AutoGenerateColumns = false;
            // Each row gives five strings per column, read by InitializeGridColunms. Status is the
            // third column, and PreloadSelectedGroups reads it as Cells[2], so moving it changes
            // what that check sees.
            string[,] columns = {
                    {"txId", "ID", "t", "0", "" },
                    {"SellerName", "Client", "t", "150", "s"},
                    {"Status", "Status", "t", "70", "sc"},
                    {"txDtCreate", l.GetCommonText("Created"), "t", "110", "sc"},
                    {"txtDtLast", l.GetCommonText("WorkedOn"), "t", "110", "sc"},
            {"DocumenterName", l.GetCommonText("Documenter"), "t", "130", "s"},
            {"txCntCard", l.GetCommonText("Cards"), "t", "80", "sc"},
                    {"txCntProducts", l.GetCommonText("Products"), "t", "80", "sc"},
                            { "Description" ,l.GetCommonText("Desc") ,"t" ,"300" ,"fow"}};

            grdAllGrp.RowHeadersWidth = 70; // Added for the count of groups

            grdAllGrp.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            ValrovexUIHelper.InitializeGridColunms(grdAllGrp, columns);
        }

        /// <summary>
        /// Button names that match no case are ignored.
        /// </summary>
        private void Actions_Click(object sender, EventArgs e)
        {
            switch (((Button)sender).Name)
            {
                case "Refresh":
                    ActionRefresh();
                    break;
                case "Approve":
                    Approve();
                    break;
                case "EditGroup":
                    EditGroup();
                    break;
                case "NextPage":
                    NextPage();
                    break;
                case "Preload":
                    PreloadSelectedGroups();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For each selected row showing Done, the method fetches the group from the server, marks
        /// it QCPreload and replaces the local copy with it. It also queues an outgoing "QC"
        /// message for the group. All messages share one transaction, which is ended once after the
        /// loop. Rows with any other status are skipped, and the info box reports how many groups
        /// changed.
        /// </summary>
        private async void PreloadSelectedGroups()
        {
            int cnt = 0;
            using (var commTrans = _mcMain.commDbMan.GetTransaction())
            {

                foreach (DataGridViewRow r in grdAllGrp.SelectedRows)
                {
                    // The status here is read from the displayed cell, not from the list item.
                    if ((string)r.Cells[2].Value == DocGroupStatus.Done)
                    {
                        DocGroups dg = _docAllGroups[r.Index];
                        WebDocGroup wdg = await _mcMain.wrt.GetGroupDetails(dg.Id);

                        // The status is set on the server copy, the list item and the cell, so the
                        // saved row, the bound data and the display all agree.
                        wdg.Status = DocGroupStatus.QCPreload;
                        dg.Status = DocGroupStatus.QCPreload;

                        r.Cells[2].Value = DocGroupStatus.QCPreload;

                        // The local group is deleted and then saved again from the fresh server
                        // copy, which now carries QCPreload.
                        _mcMain.dbMan.kdbDocGroups.DeleteDocGroup(dg.Id, true);
                        _mcMain.dbMan.kdbDocGroups.SaveDocGroup(wdg);

                        _mcMain.commDbMan.SaveOutComm(dg.Id, "QC", commTrans);
                        cnt++;
                    }
                }
                _mcMain.commDbMan.EndTransaction(commTrans);

            }
            // The grid is redrawn only when at least one row changed. The message below is shown
            // even when cnt is 0.
            if (cnt > 0)
            {
                grdAllGrp.Refresh();
            }
            ValrovexUIHelper.MsgBoxInfo(String.Format(LanguageManager.Instance.GetAppText("GrpPreLoad"), cnt));
        }

        /// <summary>
        /// Handles exactly one selected row or more than one. With no rows selected, nothing
        /// happens. With one row, a group that is not yet in an approvable state can be forced
        /// through LOCK and DONE after a warning. With several rows, only groups that are already
        /// approvable are approved. Each approved group has its cards and group row deleted from
        /// the local database.
        /// </summary>
        private async void Approve()
        {
            if (grdAllGrp.SelectedRows.Count == 1)
            {
                // This path takes the row of the current cell, not the entry in SelectedRows.
                DocGroups dg = _docAllGroups[grdAllGrp.CurrentCell.RowIndex];
                bool IsDone = false;
                // if already done
                if (dg.Status == DocGroupStatus.Approved)
                {
                    ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("DejaAppr"));
                    return;
                }
                else if (dg.Status != DocGroupStatus.Done && dg.Status != DocGroupStatus.QCPreload && dg.Status.IndexOf(DocGroupStatus.QCErrors) == -1)
                {
                    // if not in state DONE , QCPreload or DONE with QCErrors, then will force done status
                    if (ValrovexUIHelper.QuestionWarn(LanguageManager.Instance.GetAppText("CantAppr"), MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }

                    // The spinner is shown only on this forcing path. The approval step below
                    // shows it again on its own.
                    Waiting(true);
                    // first lock
                    if (dg.Status != DocGroupStatus.Lock)
                    {
                        // A group already in LOCK skips the lock call and goes straight to the
                        // DONE change.
                        if (await _mcMain.wrt.LockGroup(dg.Id) == false)
                        {
                            if (_mcMain.wrt.GetLastError.IndexOf("GroupAlreadyDocumented") > -1)
                            {
                                // The server reports the group as already documented, so the DONE
                                // change is skipped and approval goes ahead.
                                IsDone = true;
                            }
                            else
                            {
                                ValrovexUIHelper.MsgBoxWarn(_mcMain.wrt.GetLastError);
                                Waiting(false);
                                return;
                            }
                        }
                    }

                    // mark DONE
                    if (!IsDone && _mcMain.wrt.ChangeDocGroupStatus(dg.Id, "DONE") == false)
                    {
                        ValrovexUIHelper.MsgBoxWarn(_mcMain.wrt.GetLastError);
                        Waiting(false);
                        return;
                    }
                }

                // mark approve
                if (ValrovexUIHelper.Question(string.Format(LanguageManager.Instance.GetAppText("ConfAppr"), dg.Description, dg.SellerName, dg.DocumenterName), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Turned on again because the forcing path may not have run.
                    Waiting(true);
                    if (_mcMain.wrt.ChangeDocGroupStatus(dg.Id, "APPR"))
                    {
                        // The list item is updated so the refreshed grid shows the approved status
                        // without a new fetch.
                        dg.Status = DocGroupStatus.Approved;
                        grdAllGrp.Refresh();

                        // now delete locally
                        using (SqlCeTransaction trans = _mcMain.dbMan.GetTransaction())
                        {
                            // When no card ids are known locally, they are taken from the server.
                            // Server ids are Guids, turned to text with the "D" format, the
                            // hyphenated 8-4-4-4-12 digit form used as the local card key.
                            if (dg.CardIds == null || dg.CardIds.Count == 0)
                            {
                                // Retreive them from server
                                WebDocGroup wdg = await _mcMain.wrt.GetGroupDetails(dg.Id);
                                // Card deletes run under CardsDBLock, the lock shared with other
                                // users of the card table in dbMan.
                                lock (_mcMain.dbMan.CardsDBLock)
                                {
                                    foreach (var c in wdg.CardIds)
                                    {
                                        _mcMain.dbMan.kdbCards.DeleteDocCard(c.ToString("D"), trans);
                                    }
                                }
                            }
                            else
                            {
                                lock (_mcMain.dbMan.CardsDBLock)
                                {
                                    foreach (var c in dg.CardIds)
                                    {
                                        _mcMain.dbMan.kdbCards.DeleteDocCard(c, trans);
                                    }
                                }
                            }
                            // The group row is deleted after its cards, in the same transaction,
                            // which is then ended here.
                            _mcMain.dbMan.kdbDocGroups.DeleteDocGroup(dg.Id, true);
                            _mcMain.dbMan.EndTransaction(trans);
                        }

                    }
                    else
                    {
                        // The server rejected the APPR change, so the local data is left as it is.
                        ValrovexUIHelper.MsgBoxWarn(_mcMain.wrt.GetLastError);
                    }
                    Waiting(false);
                }
                else
                {
                    // Clears the spinner that the forcing path may have shown before the user
                    // declined.
                    Waiting(false);
                }
            }
            else if (grdAllGrp.SelectedRows.Count > 1)
            {
                // Every selected row is handled in one local transaction, ended once after the
                // loop.
                if (ValrovexUIHelper.Question(string.Format(LanguageManager.Instance.GetAppText("ApprSelRows"), grdAllGrp.SelectedRows.Count), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Waiting(true);
                    using (SqlCeTransaction trans = _mcMain.dbMan.GetTransaction())
                    {
                        foreach (DataGridViewRow r in grdAllGrp.SelectedRows)
                        {
                            DocGroups dg = _docAllGroups[r.Index];
                            // Unlike the single-row path, no group is locked or forced to DONE
                            // here. Rows in other states are skipped without a message.
                            if (dg.Status == DocGroupStatus.Done || dg.Status == DocGroupStatus.QCPreload || dg.Status.IndexOf(DocGroupStatus.QCErrors) != -1)
                            {
                                // mark approve
                                if (_mcMain.wrt.ChangeDocGroupStatus(dg.Id, "APPR"))
                                {
                                    // If the server rejects the change for a group, that group is
                                    // left unchanged and the loop continues.
                                    dg.Status = DocGroupStatus.Approved;
                                    grdAllGrp.Refresh();

                                    if (dg.CardIds == null || dg.CardIds.Count == 0)
                                    {
                                        // Retreive them from server
                                        WebDocGroup wdg = await _mcMain.wrt.GetGroupDetails(dg.Id);
                                        lock (_mcMain.dbMan.CardsDBLock)
                                        {
                                            foreach (var c in wdg.CardIds)
                                            {
                                                _mcMain.dbMan.kdbCards.DeleteDocCard(c.ToString("D"), trans);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        lock (_mcMain.dbMan.CardsDBLock)
                                        {
                                            foreach (var c in dg.CardIds)
                                            {
                                                _mcMain.dbMan.kdbCards.DeleteDocCard(c, trans);
                                            }
                                        }
                                    }
                                    _mcMain.dbMan.kdbDocGroups.DeleteDocGroup(dg.Id, true);
                                }
                            }
                        }
                        _mcMain.dbMan.EndTransaction(trans);
                    }
                    Waiting(false);
                    // Shown however many of the selected groups were actually approved.
                    ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("ApprDone"));
                }
            }
        }


        /// <summary>
        /// Opens the editor for the group of the current cell. A group whose status contains
        /// QCErrors is edited from local cards. Any other group is fetched from the server.
        /// </summary>
        private void EditGroup()
        {
            if (grdAllGrp.CurrentCell != null)
            {
                DocGroups docGroups = _docAllGroups[grdAllGrp.CurrentCell.RowIndex];

                // The errors are recorded on the local cards, so the editor opens with
                // AdminLocalDB set.
                if (docGroups.Status.IndexOf(DocGroupStatus.QCErrors) != -1)
                {
                    // Errors are registered locally
                    Card[] cards = new Card[docGroups.CardIds.Count];
                    for (int i = 0; i < cards.Length; i++)
                    {
                        // The entry stays null when the card is not found locally. EditCards drops
                        // such entries.
                        cards[i] = _mcMain.dbMan.kdbCards.GetCardFromGuid(docGroups.CardIds[i], true);
                    }
                    // With no local card found, no editor is opened.
                    if (cards.Any(c => c != null))
                    {
                        EditCards(docGroups, cards, true);
                    }
                    return;
                }

                GetGoupCards(docGroups);
            }
        }

        /// <summary>
        /// Fetches the page after continuationToken and replaces the grid contents with it. If the
        /// fetch returns null, the grid keeps its old rows.
        /// </summary>
        private async void NextPage()
        {
            // Both pickers are cut to their local date and converted to UTC. To is moved one day
            // on so its whole day is included. For example, From 3 Mar and To 5 Mar ask for local
            // 3 Mar 00:00 up to 6 Mar 00:00.
            DateTimeOffset dtoFrom = dtpFrom.Value.Date.ToUniversalTime();
            DateTimeOffset dtoTo = dtpTo.Value.Date.ToUniversalTime().AddDays(1);
            DocGroups[] docGroups = await GetAllGroups2Document(dtoFrom, dtoTo);

            if (docGroups != null)
            {
                foreach (var g in docGroups)
                {
                    if (g.Status == DocGroupStatus.Done)  // we take the server information except if Done we search locally for more accurate
                    {
                        // When no local copy exists, the server's Done status and card ids are
                        // kept.
                        DocGroups localsGroup = _mcMain.dbMan.kdbDocGroups.GetDocGroup(g.Id, true);
                        if (localsGroup != null)
                        {
                            g.Status = localsGroup.Status;
                            g.CardIds = localsGroup.CardIds;
                        }
                    }
                }

                // The page replaces the earlier list rather than adding to it.
                _docAllGroups = new SortableBindingList<DocGroups>(docGroups);
                // This must be reset before binding, or the new rows would get numbers that
                // continue from the previous page.
                _rowCount = 0; // The way to count up the number of groups
                grdAllGrp.DataSource = _docAllGroups;
            }
        }

        /// <summary>
        /// Clearing the token makes NextPage start again from the first page with the current
        /// filters.
        /// </summary>
        private void ActionRefresh()
        {
            continuationToken = null;
            NextPage();
        }

        /// <summary>
        /// Returns the groups of one page, or null when the server call returns nothing. A page
        /// with no item list becomes an empty array, so the grid is cleared.
        /// </summary>
        public async Task<DocGroups[]> GetAllGroups2Document(DateTimeOffset dtuFrom, DateTimeOffset dtuTo)
        {
            Waiting(true);
            DocGroups[] docGroups = null;
            // For example, index 2 sends "LOCK", and index 0 sends "".
            string status = cbStatus.SelectedIndex == 0 ? "" : (string)cbStatus.Items[cbStatus.SelectedIndex];
            Tuple<string, GroupInfoListItem[]> nextPageInfo = await _mcMain.wrt.GetAllGroups2Document(dtuFrom, dtuTo, status, continuationToken);

            if (nextPageInfo != null)
            {
                // The returned token replaces the old one, so the next call continues after this
                // page.
                continuationToken = nextPageInfo.Item1;
                GroupInfoListItem[] lst = nextPageInfo.Item2;

                if (lst != null)
                {
                    docGroups = new DocGroups[lst.Length];
                    for (int i = 0; i < lst.Length; i++)
                    {
                        docGroups[i] = new DocGroups(lst[i]);
                    }
                }
                else
                {
                    docGroups = new DocGroups[0];
                }

                Waiting(false);
                // This must come after Waiting(false), which enables every button, BtnNextPage
                // included.
                BtnNextPage.Enabled = !(String.IsNullOrEmpty(continuationToken));
            }
            else
            {
                Waiting(false);
            }
            return docGroups;
        }

        /// <summary>
        /// Disables or enables only the Buttons in the inner actions panel, and shows or hides the
        /// spinner next to them.
        /// </summary>
        private void Waiting(bool wait)
        {
            foreach (var ctrl in kapAllGroups.innerActionsPanel.Controls)
            {
                if (ctrl is Button)
                {
                    ((Button)ctrl).Enabled = !wait;
                }
            }
            picWait.Visible = wait;
        }

        /// <summary>
        /// Loads the group's card ids from the server, then the cards themselves, and opens the
        /// editor only when at least one card came back. The spinner is cleared on every path.
        /// </summary>
        private async void GetGoupCards(DocGroups docGroups)
        {
            Waiting(true);
            Card[] cards = null;
            WebDocGroup wdg = await _mcMain.wrt.GetGroupDetails(docGroups.Id);

            if (wdg != null)
            {
                cards = await _mcMain.wrt.GetCards(wdg.CardIds);
                if (cards != null && cards.Length > 0)
                {
                    EditCards(docGroups, cards, false);
                }
                Waiting(false);
            }
            else
            {
                Waiting(false);
            }
        }

        /// <summary>
        /// Opens a CardEdit child for the given cards. Cards failing the dictionary check come
        /// first. Index is then reset to each card's position, and the editor is told how many
        /// leading rows are errors. A null dg opens it under the "Special Search" title.
        /// </summary>
        private void EditCards(DocGroups dg, Card[] cards, bool FromLocalDB)
        {
            CardEdit cardEdit = new CardEdit(_mcMain, true);
            if (dg != null)
            {
                cardEdit.SetGroupOfCard(dg.ForwardInfo);
                cardEdit.DocumenterGroupId = dg.Id;
                cardEdit.Text = dg.Description;
            }
            else
            {
                cardEdit.Text = "Special Search";
            }
            cardEdit.IsAdmin = true;
            cardEdit.AdminLocalDB = FromLocalDB;

            // cardsWithErrors first collects the failing cards, then has the passing ones added
            // after them, and becomes the list sent to the editor.
            List<Card> cardsWithErrors = new List<Card>();
            List<Card> cardsWithOK = new List<Card>();
            bool isOK;
            for (int iC = 0; iC < cards.Length; iC++)
            {
                isOK = true;
                // A null card counts as not OK but is added to neither list, so it is dropped.
                if (cards[iC] == null)
                {
                    isOK = false;
                }
                else
                    if (!String.IsNullOrEmpty(cards[iC].category) && !String.IsNullOrEmpty(cards[iC].description)
                    && !_ValMan.contains(cards[iC].category, cards[iC].description))
                {
                    // When the whole description is not a dictionary entry, each separated,
                    // trimmed name must be an entry for the category. The first name missing ends
                    // the check. Cards with an empty category or description, and descriptions
                    // that split into no names, stay OK.
                    string[] lNames = cards[iC].description.Split(ValrovexConst.NAMESEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                    for (int iL = 0; lNames != null && iL < lNames.Length; iL++)
                    {
                        isOK = _ValMan.contains(cards[iC].category, lNames[iL].Trim());
                        if (!isOK)
                        {
                            break;
                        }
                    }
                    // Show errors first
                }
                if (isOK)
                {
                    cardsWithOK.Add(cards[iC]);
                }
                else if (cards[iC] != null)
                {
                    cardsWithErrors.Add(cards[iC]);
                }
            }

            // Example: with cards [A ok, B error, null, D error], the list becomes [B, D, A],
            // Index is 0, 1 and 2, and errorRowsCount is 2.
            int errorRowsCount = cardsWithErrors.Count;
            cardsWithErrors.AddRange(cardsWithOK);


            // The editor sees positions in this reordered list, not the caller's order.
            for (int iCard = 0; iCard < cardsWithErrors.Count; iCard++)
            {
                cardsWithErrors[iCard].Index = iCard;
            }

            // The first card's image file and rotation are passed to the MDI parent, so the list
            // needs at least one card, and the form must be a child of a KMainForm.
            cardEdit.EditCards(cardsWithErrors);
            ((KMainForm)MdiParent).AddCardsChild(cardEdit, cardsWithErrors[0].recto.fileName, (int)cardsWithErrors[0].recto.rotation, "AG");
            cardEdit.ValMan = _ValMan;
            cardEdit.ValidateSetErrorRows(errorRowsCount);
        }

        /// <summary>
        /// Sets the same 20-pixel picker heights as the constructor, again at load.
        /// </summary>
        private void AdminDocGroup_Load(object sender, EventArgs e)
        {
            dtpFrom.Height = 20;
            dtpTo.Height = 20;
        }

        /// <summary>
        /// Numbers only the rows added since the last call, from _rowCount up to the current count.
        /// For example, 25 rows bound after a reset get headers 1 to 25, and _rowCount becomes 25.
        /// </summary>
        private void grdAllGrp_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Add row number
            for (int i = _rowCount; i < grdAllGrp.RowCount; i++)
            {
                grdAllGrp.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
            _rowCount = grdAllGrp.RowCount;
        }

        /// <summary>
        /// Double-clicking a row works like the EditGroup button, using the current cell.
        /// </summary>
        private void grdAllGrp_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EditGroup();
        }
    }
}
