/*
 * Lists doc groups from the local database for a date range and updates their status from the web
 * in the background. Refresh reads the groups, binds them to the grid through _docMyGroups, and
 * queues every group not in Recup, MRecup, Complete or Cancel status into BackGroupSBL. A
 * BackgroundWorker fetches each queued group's details and reports them to the UI thread, which
 * writes the status into the matching row and turns it green. A context menu on the panel label
 * resends or re-requests card data and frees or repairs cancelled groups, writing card statuses
 * and outgoing comm entries inside transactions. Grid row indexes are used directly as indexes
 * into _docMyGroups.
 */
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.Data.SqlServerCe;

namespace Valrovex.Pelritix
{
    public partial class VendorDocGroups : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private MCMain _mcMain;
        /// <summary>
        /// Grid column positions used by ProgressChanged; InitializeGridView sets them to match the
        /// order of its column table.
        /// </summary>
        private int COL_ID;
        private int COL_STATUS;
        /// <summary>
        /// Replaced on every refresh and bound as the grid's data source.
        /// </summary>
        private SortableBindingList<DocGroups> _docMyGroups;
        /// <summary>
        /// Work list that the background worker iterates; it is refilled by ActionRefresh on the UI
        /// thread.
        /// </summary>
        private List<DocGroups> BackGroupSBL = new List<DocGroups>();
        /// <summary>
        /// Count of rows whose header cell already carries a row number; reset to 0 before each
        /// rebind.
        /// </summary>
        private int _rowCount;
        /// <summary>
        /// Kept as a field so the refresh button can be disabled while the worker runs and enabled
        /// again when it completes.
        /// </summary>
        private Button btnRefresh;
        public VendorDocGroups(MCMain mcMain)
        {
            _mcMain = mcMain;
            InitializeComponent();
            dtpFrom.Height = dtpTo.Height = 20;
            ValrovexUiUtil kUI = new ValrovexUiUtil();
            kapMyGroups.Text = LanguageManager.Instance.GetAppText("KDSKDS");
            // The credits count is appended to the panel title only when the seller has a pro
            // product.
            if (_mcMain.seller.webProducts.HaveProProduct())
            {
                kapMyGroups.Text += " " + string.Format(LanguageManager.Instance.GetAppText("KDSCreditsAvailable"),_mcMain.seller.CreditsAvailable);
            }
            
            // menu_ItemClicked dispatches on each item's Name, so the display text can change
            // without affecting the actions.
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.ItemClicked += new ToolStripItemClickedEventHandler(menu_ItemClicked);
            menu.Items.Add("Resend Cards data");
            menu.Items[0].Name = "Resend";
            menu.Items.Add("Recup Cards data");
            menu.Items[1].Name = "Recup";
            menu.Items.Add("Free cancelled group");
            menu.Items[2].Name = "Free";
            menu.Items.Add("Verify and resubmit cancelled group");
            menu.Items[3].Name = "Resubmit";
            kapMyGroups.innerLabel.ContextMenuStrip = menu;

            Button btn;
            // The button Name, "EditGroup" here and "Refresh" below, is what Actions_Click
            // switches on.
            btn = kUI.ValrovexButton("EditGroup", "\uf0ce", 26, 14);
            btn.Click += Actions_Click;
            kapMyGroups.innerActionsPanel.Controls.Add(btn);

            btnRefresh = kUI.ValrovexButton("Refresh", "\uf021", 26, 14);
            btnRefresh.Click += Actions_Click;
            kapMyGroups.innerActionsPanel.Controls.Add(btnRefresh);

            // Moves the designer-placed pickers, wait image and progress bar into the panel's
            // actions area.
            kapMyGroups.innerActionsPanel.Controls.Add(dtpTo);
            kapMyGroups.innerActionsPanel.Controls.Add(dtpFrom);
            kapMyGroups.innerActionsPanel.Controls.Add(picWait);
            kapMyGroups.innerActionsPanel.Controls.Add(kProgress1);

            // Columns must exist before ActionRefresh binds data, because AutoGenerateColumns is
            // turned off.
            InitializeGridView();
        }

        private void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            switch (e.ClickedItem.Name)
            {
                case "Resend":
                    ResendGroupCards();
                    break;
                case "Recup":
                    ReGetGroupCardsData();
                    break;
                case "Free":
                    FreeCancelledGroup();
                    break;
                case "Resubmit":
                    VerifyAndResubmitCancelledGroup();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sorts each card of a cancelled group: not in the local database goes to noCardInCashier;
        /// image not uploaded with recto or verso file missing goes to missingFilesCards; image not
        /// uploaded with both files present goes to notUploadedCards and goodCards; image uploaded
        /// goes to goodCards. For example, 10 card ids with 1 absent, 2 missing files, 3 not
        /// uploaded and 4 uploaded give 7 good cards, and DocRepair is formatted with 10, 1, 2, 3.
        /// </summary>
        private void VerifyAndResubmitCancelledGroup()
        {
            if (grdYourGrp.CurrentCell != null)
            {
                DocGroups dg = _docMyGroups[grdYourGrp.CurrentCell.RowIndex];
                if (dg.Status != DocGroupStatus.Cancel)
                {
                    ValrovexUIHelper.MsgBoxInfo("This feature is only for cancelled groups.\nCurrently selected group status is: " + dg.Status.ToString());
                    return;
                }
                WebDocGroup wdg = _mcMain.dbMan.kdbDocGroups.ReadDocGroup(dg.Id,false);
                List<Guid> noCardInCashier = new List<Guid>();
                List<Guid> notUploadedCards = new List<Guid>();
                List<Guid> missingFilesCards = new List<Guid>();
                List<Card> goodCards = new List<Card>();
                foreach (Guid cardId in wdg.CardIds)
                {
                    Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(cardId.ToString(), false); ;
                    if (c != null)
                    {
                        // Card exists in cashier
                        if (!_mcMain.commDbMan.IsImageUploaded(c.guid))
                        {
                            if (File.Exists(c.recto.fileName) == false || File.Exists(c.verso.fileName) == false)
                            {
                                missingFilesCards.Add(c.guid);
                            }
                            else
                            {
                                // Card is good
                                notUploadedCards.Add(c.guid);
                                goodCards.Add(c);
                            }
                        } 
                        else
                        {
                            // Card is good
                            goodCards.Add(c);
                        }
                    }
                    else
                    {
                        // Card does not exist in cashier
                        noCardInCashier.Add(cardId);
                    }
                }
                string ConfirmRepair = string.Format(LanguageManager.Instance.GetAppText("DocRepair"), 
                    wdg.CardIds.Length, noCardInCashier.Count, missingFilesCards.Count, notUploadedCards.Count);
                if (ValrovexUIHelper.Question(ConfirmRepair, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Both transactions, one on the comm database and one on the main database,
                    // are ended only after every write in the block has run.
                    using (SqlCeTransaction tr = _mcMain.commDbMan.GetTransaction())
                    {
                        using (SqlCeTransaction trDb = _mcMain.dbMan.GetTransaction())
                        {
                            foreach (Guid g in missingFilesCards)
                            {
                                Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(g.ToString(),false);
                                // Cards with missing files get status "NOT" while keeping their
                                // store box and sale status.
                                _mcMain.dbMan.kdbCards.UpdateCardStatus(g, "NOT", c.storeBox, c.SaleStatus,trDb);
                            }
                            // Cards that have files but no upload get a "UC" outgoing entry.
                            foreach(Guid g in notUploadedCards)
                            {
                                _mcMain.commDbMan.SaveOutComm(g, "UC", tr);
                            }

                            // With any good card left, the group is rebuilt from those cards only,
                            // its count and description are recomputed, its status is set to Init,
                            // and a "UG" entry is queued; with none, the group is deleted.
                            if (goodCards.Count > 0)
                            {
                                // Repair Status and does not remove
                                dg.CreateDescriptionFromCards(goodCards);
                                wdg.CardIds = new Guid[goodCards.Count];
                                for (int i = 0; i < goodCards.Count; i++)
                                {
                                    wdg.CardIds[i] = goodCards[i].guid;
                                }
                                wdg.TotalCards = wdg.CardIds.Length;
                                wdg.Description = dg.Description;
                                wdg.Status = DocGroupStatus.Init;
                                _mcMain.dbMan.kdbDocGroups.RepairGroupCards(wdg, false);
                                _mcMain.commDbMan.SaveOutComm(wdg.Id, "UG", tr);
                                // Setting Status on the bound item only changes what the grid row
                                // shows.
                                dg.Status = "UPDATED";
                            }
                            else
                            {
                                _mcMain.dbMan.kdbDocGroups.DeleteDocGroup(dg.Id,false);
                                dg.Status = "REMOVED";
                            }
                            _mcMain.dbMan.EndTransaction(trDb);
                            _mcMain.commDbMan.EndTransaction(tr);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works only on a cancelled group. After confirmation, each of its cards found locally is
        /// set back to "DOC" with its box and sale status unchanged, and the group is deleted.
        /// </summary>
        private void FreeCancelledGroup()
        {
            if (grdYourGrp.CurrentCell != null)
            {
                DocGroups dg = _docMyGroups[grdYourGrp.CurrentCell.RowIndex];
                if (dg.Status != DocGroupStatus.Cancel)
                {
                    ValrovexUIHelper.MsgBoxInfo("This feature is only for cancelled groups.\nCurrently selected group status is: " + dg.Status.ToString());
                    return;
                }
                if (ValrovexUIHelper.Question("Please confirm: This will return the cards of this group to DOC status and will remove the documentation request.\n\nContinue?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    WebDocGroup wdg = _mcMain.dbMan.kdbDocGroups.ReadDocGroup(dg.Id, false);
                    using (SqlCeTransaction tr = _mcMain.dbMan.GetTransaction())
                    {
                        foreach (Guid g in wdg.CardIds)
                        {
                            Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(g.ToString(),false);
                            if (c != null)
                            {
                                _mcMain.dbMan.kdbCards.UpdateCardStatus(g, "DOC", c.storeBox, c.SaleStatus,tr);
                            }
                        }
                        _mcMain.dbMan.kdbDocGroups.DeleteDocGroup(dg.Id,false);
                        _mcMain.dbMan.EndTransaction(tr);
                    }
                    // Marks the bound row as "REMOVED" so the grid shows the change.
                    dg.Status = "REMOVED";
                }
            }
        }

        /// <summary>
        /// Queues a "UC" outgoing entry for every card id of the current row's group, whatever its
        /// status, after the authorisation dialog returns OK.
        /// </summary>
        private void ResendGroupCards()
        {
            if (grdYourGrp.CurrentCell != null)
            {
                string question = "Please enter autorisation code provided by Valrovex.";
                // The expected code is computed from the current date and handed to
                // PasswordConfirm together with the prompt.
                string _codeReqProc = "kds" + (DateTime.Now.Year - 2000 + DateTime.Now.Month + DateTime.Now.Day).ToString();
                PasswordConfirm psw = new PasswordConfirm(question, _codeReqProc, "\uf0d0", LanguageManager.Instance.GetAppText("SpecialPsw"));
                if (psw.ShowDialog() == DialogResult.OK)
                {
                    DocGroups dg = _docMyGroups[grdYourGrp.CurrentCell.RowIndex];
                    WebDocGroup wdg = _mcMain.dbMan.kdbDocGroups.ReadDocGroup(dg.Id, false);
                    using (SqlCeTransaction tr = _mcMain.commDbMan.GetTransaction())
                    {
                        foreach (Guid g in wdg.CardIds)
                        {
                            _mcMain.commDbMan.SaveOutComm(g, "UC", tr);
                        }
                        _mcMain.commDbMan.EndTransaction(tr);
                    }
                    ValrovexUIHelper.MsgBoxInfo("Cards of group \n\n" + dg.Description + "\n\n were re-sent.");
                }
                psw.Dispose();
            }
        }

        /// <summary>
        /// Queues a "WR" outgoing entry for each group from the first to the last selected row
        /// inclusive, all in one comm transaction.
        /// </summary>
        private void ReGetGroupCardsData()
        {
            if (grdYourGrp.CurrentCell != null)
            {
                string question = "Please enter autorisation code provided by Valrovex.";
                string _codeReqProc = "kds" + (DateTime.Now.Year - 2000 + DateTime.Now.Month + DateTime.Now.Day).ToString();
                PasswordConfirm psw = new PasswordConfirm(question, _codeReqProc, "\uf0d0", LanguageManager.Instance.GetAppText("SpecialPsw"));
                if (psw.ShowDialog() == DialogResult.OK)
                {
                    int indexFrom, indexTo, indexFromRow, indexToRow;
                    KDataGridViewHelper.getSelectedCellsFromToIndexes(grdYourGrp, out indexFrom, out indexTo, out indexFromRow, out indexToRow);
                    using (SqlCeTransaction tr = _mcMain.commDbMan.GetTransaction())
                    {
                        for (int i = indexFromRow; i <= indexToRow; i++)
                        {
                            DocGroups dg = _docMyGroups[i];
                            _mcMain.commDbMan.SaveOutComm(dg.Id, "WR", tr);
                        }
                        _mcMain.commDbMan.EndTransaction(tr);
                    }
                    ValrovexUIHelper.MsgBoxInfo("Cards of groups were re-asked.");
                }
                psw.Dispose();
            }
        }

        private void Actions_Click(object sender, EventArgs e)
        {
            switch (((Button)sender).Name)
            {
                case "Refresh":
                    ActionRefresh();
                    break;
                case "EditGroup":
                    EditGroup();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The range runs from midnight of the From date to midnight of the day after the To date,
        /// both converted to UTC, so picking the same day in both pickers covers that whole day.
        /// </summary>
        private void ActionRefresh()
        {
            DocGroups[] grps = _mcMain.dbMan.kdbDocGroups.GetDocGroupsDate(dtpFrom.Value.Date.ToUniversalTime(), dtpTo.Value.Date.ToUniversalTime().AddDays(1));
            _docMyGroups = new SortableBindingList<DocGroups>(grps);
            // Resetting before the rebind lets grdYourGrp_RowsAdded number all rows again from 1.
            _rowCount = 0;
            grdYourGrp.DataSource = _docMyGroups;
            if (_docMyGroups.Count > 0)
            {
                // Groups in a final status are left out, so the worker fetches only groups whose
                // status can still change.
                BackGroupSBL.Clear();
                foreach (DocGroups dg in grps)
                {
                    if (dg.Status != DocGroupStatus.Recup 
                        && dg.Status != DocGroupStatus.MRecup 
                        && dg.Status != DocGroupStatus.Complete
                        && dg.Status != DocGroupStatus.Cancel)
                    {
                        BackGroupSBL.Add(dg);
                    }
                }
                // When a previous run is still busy, no new run starts, although the work list has
                // already been refilled.
                if (!backgroundWorker1.IsBusy)
                {
                    // The bar's maximum is the number of queued groups; only groups whose details
                    // come back non-null advance it.
                    kProgress1.Maximum = BackGroupSBL.Count;
                    kProgress1.Value = 0;
                    kProgress1.Visible = true;
                    btnRefresh.Enabled = false;
                    picWait.Visible = true;
                    backgroundWorker1.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Loads the cards of every distinct selected row's group into one CardEdit window,
        /// numbering them from 0 with Index and joining the group descriptions with new lines.
        /// </summary>
        private void EditGroup()
        {
            if (grdYourGrp.CurrentCell != null)
            {
                List<Card> cardsL = new List<Card>();
                string GroupsDescr = "";
                int CardIndex = 0;
                int[] groupsSelIndexes = grdYourGrp.SelectedCells.Cast<DataGridViewCell>().Select(sc => sc.RowIndex).Distinct().ToArray();
                for (int i = 0; i < groupsSelIndexes.Length; i++)
                {
                    DocGroups dg = _docMyGroups[groupsSelIndexes[i]];
                    WebDocGroup wdg = _mcMain.dbMan.kdbDocGroups.ReadDocGroup(dg.Id, false);
                    if (wdg != null)
                    {
                        if (string.IsNullOrEmpty(GroupsDescr))
                        {
                            GroupsDescr = wdg.Description;
                        }
                        else
                        {
                            GroupsDescr = GroupsDescr + Environment.NewLine + wdg.Description;
                        }
                        foreach (Guid cardGuid in wdg.CardIds)
                        {
                            Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(cardGuid.ToString(), false);
                            if (c != null)
                            {
                                c.Index = CardIndex++;
                                cardsL.Add(c);
                            }
                        }
                    }
                    // Loading stops once more than 4000 cards are collected and groups remain;
                    // with three groups of 2500 cards, CardIndex is 5000 after the second group (i
                    // = 1), so the message reports 2 and cardsL keeps 5000 cards.
                    if (CardIndex > 4000 && i < groupsSelIndexes.Length - 1)
                    {
                        ValrovexUIHelper.MsgBoxInfo(string.Format(LanguageManager.Instance.GetAppText("LimitGrp"), i+1));
                        break;
                    }
                }
                if (cardsL.Count > 0)
                {


                    // The window opens as an MDI child, using the first card's recto file and
                    // rotation.
                    CardEdit ce = new CardEdit(_mcMain,false);
                    ce.EditCards(cardsL);
                    ce.Text = GroupsDescr;

                    ((KMainForm)MdiParent).AddCardsChild(ce, cardsL[0].recto.fileName, (int)cardsL[0].recto.rotation,"VG");
                }
            }
        }
        private void InitializeGridView()
        {
            LanguageManager lang = LanguageManager.Instance;
            grdYourGrp.Font = this.Font;
            grdYourGrp.AutoGenerateColumns = false;
            // Each row lists a bound property, a header text, then type, width and flag strings
            // that are passed unchanged to InitializeGridColunms; the ID column has width 0.
            string[,] cols = {
                { "txId", "ID", "t", "0","" },
                { "Status", "Status", "t", "100","sc" },
                { "txDtCreate", lang.GetCommonText("Created"), "t", "150","sc" },
                { "txtDtLast", lang.GetCommonText("WorkedOn"), "t", "150","sc" },
                { "txCntCard", lang.GetCommonText("Cards"), "t", "80","sc" },
                { "Description", lang.GetCommonText("Desc"), "t", "300","fow" }};
            // These must track the row order of cols above.
            COL_ID = 0;
            COL_STATUS = 1;
            grdYourGrp.RowHeadersWidth = 70;
            grdYourGrp.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            ValrovexUIHelper.InitializeGridColunms(grdYourGrp, cols);
        }

        private void VendorDocGroups_Load(object sender, EventArgs e)
        {
            // The heights are set again on load, after the constructor has already set them once.
            dtpFrom.Height = dtpTo.Height = 20;
        }

        /// <summary>
        /// Runs on the worker thread and blocks on each GetGroupDetails result in turn. Each
        /// non-null group is passed as UserState so the UI thread can apply it. Cancellation is
        /// checked after each group, so CancelAsync stops the loop only once the current fetch has
        /// finished.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (BackGroupSBL.Count == 0)
            {
                return;
            }
            foreach (DocGroups dg in BackGroupSBL)
            {
                WebDocGroup wdg = _mcMain.wrt.GetGroupDetails(dg.Id).Result;
                if (wdg != null)
                {
                    backgroundWorker1.ReportProgress(0, wdg);
                }
                if (backgroundWorker1.CancellationPending)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread and scans the rows for one whose ID cell equals the group Id as a
        /// string, then sets its status and colours it green. The progress bar advances even when
        /// no row matches.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            WebDocGroup grp = (WebDocGroup)e.UserState;
            String sId = grp.Id.ToString();
            for (int i = 0; i < grdYourGrp.Rows.Count; i++)
            {
                if ((string)grdYourGrp[COL_ID, i].Value == sId)
                {
                    grdYourGrp[COL_STATUS, i].Value = grp.Status;
                    grdYourGrp.Rows[i].DefaultCellStyle.ForeColor = Color.Green;
                    break;
                }
            }
            kProgress1.Value++;
        }

        /// <summary>
        /// Restores the controls that ActionRefresh changed before starting the worker.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            btnRefresh.Enabled = true;
            picWait.Visible = false;
            kProgress1.Visible = false;
        }

        /// <summary>
        /// Requests cancellation, then spins until the worker stops. DoEvents is needed because the
        /// worker's completion is delivered through the UI thread's message queue, so IsBusy would
        /// not clear without pumping messages. Meanwhile the MDI parent's title alternates between
        /// two texts.
        /// </summary>
        private void VendorDocGroups_FormClosing(object sender, FormClosingEventArgs e)
        {
            KMainForm mcf = (KMainForm)MdiParent;
            bool tickTock = false;
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
            }
            while (backgroundWorker1.IsBusy)
            {
                mcf.Text = "About to close " + (tickTock ? " please wait ... " : " ... ");
                Application.DoEvents();
                tickTock = !tickTock;
            }
        }

        private void grdYourGrp_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Only rows past _rowCount are numbered: with 5 rows present and 3 added, rows 5 to 7
            // get headers "6" to "8".
            for (int i = _rowCount; i < grdYourGrp.RowCount; i++)
            {
                grdYourGrp.Rows[i].HeaderCell.Value = (i + 1).ToString();
            }
            _rowCount = grdYourGrp.RowCount;
        }
    }
}
