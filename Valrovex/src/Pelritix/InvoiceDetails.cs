/*
 * Shows one order as an editable invoice: buyer, address, totals, status and rating stars in the
 * header, the ordered cards in the middle, and a notes grid at the bottom. The constructor builds
 * the action buttons and moves the rating controls into the header's action strip. Load fills the
 * screen through ShowOrderData and subscribes to the main form's InvocesChanged event. Each user
 * edit only changes the in-memory order and sets a flag. BtnSave_Click then pushes status to wrt,
 * posts the rating, writes each flagged part to the database, notifies the main form and closes.
 * While BtnSave is enabled, closing asks for confirmation, and FormClosed undoes the subscription.
 */
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    public partial class InvoiceDetails : CustomFontBaseForm
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private Order _order;
        private MCMain _mcMain;
        /// <summary>
        /// Flags accumulated with |= as the user marks the invoice paid, cancelled or rated;
        /// BtnSave_Click reads them to decide which remote calls to make.
        /// </summary>
        private InvoiceCloseAction _invoiceCloseAction;
        /// <summary>
        /// Each of these three dirty flags selects one database write in BtnSave_Click (order,
        /// address, notes) and is cleared right after that write.
        /// </summary>
        private bool _AddressModified;
        private bool _NotesModified;
        private bool _OrderModified;

        /// <summary>
        /// Wraps _order.History rather than copying it, so notes appended to History show up here
        /// too. Stays null while the order has no history, until AddNewNote creates the list.
        /// </summary>
        private BindingList<OrderHistory> _bindedNotes;

        /// <summary>
        /// _order must be assigned before the form text is built from it; ShowOrderData later
        /// replaces the header title with one that includes the origin and invoice number.
        /// </summary>
        public InvoiceDetails(MCMain mcMain, Order order)
        {
            _mcMain = mcMain;
            _order = order;

            InitializeComponent();
            LanguageManager l = LanguageManager.Instance;
            l.SetControlsText(this);

            this.Text = _order.InvoiceDetailsFormText();

            kapCards.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            kapFooter.Font = kapCards.Font;

            kapCards.Text = l.GetCommonText("Cards");
            kapHeader.Text = l.GetAppText("Invoice");
            kapFooter.Text = l.GetAppText("Notes");

            ValrovexUiUtil kUi = new ValrovexUiUtil();

            Button b;
            // The button Name ("EditAll", "Print", "AddNote", "DelNote") is what Actions_Click
            // switches on, so a renamed button must be renamed in that switch as well.
            b = kUi.ValrovexButton("EditAll", "\uf0ce", 26, 14);
            toolTip1.SetToolTip(b, l.GetAppText("EditAll"));
            b.Click += Actions_Click;
            kapHeader.innerActionsPanel.Controls.Add(b);

            b = kUi.ValrovexButton("Print", "\uf02f", 26, 14);
            toolTip1.SetToolTip(b, l.GetCommonText("Print"));
            b.Click += Actions_Click;
            kapHeader.innerActionsPanel.Controls.Add(b);

            // Adding these designer-placed controls to innerActionsPanel takes them out of the
            // header body, so the spacer, stars and their labels sit in the header's action strip.
            kapHeader.innerActionsPanel.Controls.Add(lbSpacer);
            // Overrides the 16-point star size set in the designer.
            kStarEase.StarFontSize = kStarFast.StarFontSize = 14;
            kapHeader.innerActionsPanel.Controls.Add(kStarEase);
            kapHeader.innerActionsPanel.Controls.Add(lbEase);
            kapHeader.innerActionsPanel.Controls.Add(kStarFast);
            kapHeader.innerActionsPanel.Controls.Add(lbFast);

            b = kUi.ValrovexButton("AddNote", "\uf055", 20, 10);
            toolTip1.SetToolTip(b, l.GetAppText("AddNote"));
            b.Click += Actions_Click;
            kapFooter.innerActionsPanel.Controls.Add(b);

            b = kUi.ValrovexButton("DelNote", "\uf056", 20, 10);
            toolTip1.SetToolTip(b, l.GetAppText("DelNote"));
            b.Click += Actions_Click;
            kapFooter.innerActionsPanel.Controls.Add(b);

            InitializeNotesGrid();

            kRatedUser1.Font = this.Font; //force kRatedUser to use this form font instead of the default font;
            kRatedUser1.Linkable = true;
            kRatedUser1.UserClicked += kRatedUser1_UserClicked;

            toolTip1.SetToolTip(btnCopyAddr, l.GetCommonText("Copy"));
            toolTip1.SetToolTip(btnEditAddr, l.GetCommonText("Edit"));
        }

        /// <summary>
        /// Builds the three notes columns from the table below; AutoGenerateColumns is off so only
        /// these bound columns appear, not every OrderHistory property.
        /// </summary>
        private void InitializeNotesGrid()
        {
            gridNotes.Font = this.Font;

            gridNotes.AutoGenerateColumns = false;
            LanguageManager l = LanguageManager.Instance;

            //databinding name, header text, column type (t -> text), default column width
            string[,] col = { 
                              {"DBIdTxt", "ID", "t", "0", "o"},
                              {"dtTxt", l.GetCommonText("Date"), "t", "120","co"},
                              {"Notes", l.GetAppText("Notes"), "t","400","fw"}
                            };

            // Sizing rows to all cells lets a multi-line note grow its row instead of being
            // clipped.
            gridNotes.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            ValrovexUIHelper.InitializeGridColunms(gridNotes, col);
        }

        /// <summary>
        /// Refills every header, card and notes control from _order. It runs on Load and again
        /// whenever another window reports that this order changed.
        /// </summary>
        private void ShowOrderData()
        {
            LanguageManager l = LanguageManager.Instance;
            this.Text = _order.InvoiceDetailsFormText();
            kapHeader.Text = l.GetAppText("Invoice") + " " + _order.Origin + " " + _order.wo.invoiceNumber;

            // Cancelled is tested first, so an order both cancelled and paid shows "Cancelled";
            // only when neither is set does it show "UNPAID".
            lbPaid.Text = l.GetAppText(_order.wo.isCancelled ? "Cancelled" : _order.wo.isPaid ? "PAID" : "UNPAID");
            toolTip1.SetToolTip(lbPaid, _order.wo.isPayPal ? "PayPal" : "");

            // Once an order is paid or cancelled, both status buttons are hidden, so a status can
            // be set only once from this screen.
            btnPaid.Visible = btnCancelBill.Visible = !_order.wo.isPaid && !_order.wo.isCancelled;

            lbDate.Text = _order.vOrderDate;

            // The shipping date is shown in the local time zone with the current culture's short
            // date pattern; without one, the localized "No" is shown.
            if (_order.wo.shippingDate != null)
                lbShipDate.Text = _order.wo.shippingDate.Value.LocalDateTime.ToString("d");
            else
                lbShipDate.Text = l.GetCommonText("No");

            kRatedUser1.UserId = _order.wo.buyerUsername;

            // Orders from Valrovex get the buyer rating from wrt by account id; other origins
            // fetch an eBay feedback score in the background by user name.
            if (_order.IsOriginValrovex)
            {
                kRatedUser1.GetBuyerRating(_order.wo.buyerAccountId, _mcMain.wrt);
            }
            else
            {
                GeteBayerRating(_order.wo.buyerUsername);
            }

            lbName.Text = _order.wo.buyerFullName;
            lbAddress.Text = _order.vAddress;

            lbSubTotal.Text = "$ " + _order.wo.subTotal.ToString("F2");
            lbShipFees.Text = "$ " + _order.wo.shippingCost.ToString("F2");
            lbTotal.Text = "$ " + _order.wo.totalAmount.ToString("F2");
            txtExtRef.Text = _order.ExtRef;

            // Layout is suspended while the card tiles are rebuilt, so the panel reflows once
            // instead of once per tile.
            flpCards.SuspendLayout();
            flpCards.Controls.Clear();
            List<Card> cards = new List<Card>();
            for (int i = 0; i < _order.wo.lineItems.Length; i++)
            {
                // Each line item's card is looked up in the local database. A missing card is
                // skipped with a warning that shows that line's amount, so the panel can have
                // fewer tiles than line items.
                Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(_order.wo.lineItems[i].cardId.ToString(), false);
                if (c != null)
                {
                    c.Index = i;
                    cards.Add(c);
                }
                else
                {
                    ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("SHErrCrd") + _order.wo.lineItems[i].amount.ToString("F2"));
                }
            }
            cards.Sort();
            foreach (Card card in cards)
            {
                InvoiceCard ic = new InvoiceCard();
                ic.SetCardAndAmount(card, _order.wo.lineItems[card.Index].amount);
                flpCards.Controls.Add(ic);
            }
            flpCards.ResumeLayout();

            // When History is null, _bindedNotes keeps its earlier value, which is null on first
            // load, so the grid starts empty.
            if (_order.History != null)
            {
                _bindedNotes = new BindingList<OrderHistory>(_order.History);
            }
            gridNotes.DataSource = _bindedNotes;

            if (_order.IsOriginValrovex)
            {
                lbEase.Text = l.GetAppText("RtEase");
                kStarEase.Stars = _order.RateEase;
                kStarFast.Stars = _order.RateFast;
                // Ratings are locked only when both stars are non-zero; with either at zero, the
                // stars stay clickable and a click enables saving.
                if (_order.RateEase != 0 && _order.RateFast != 0)
                {
                    kStarEase.Locked = true;
                    kStarFast.Locked = true;
                    lbFast.Text = l.GetAppText("RATED") + " ► " + l.GetAppText("RtFast");
                }
                else
                {
                    kStarEase.StarClick += kStar_StarClick;
                    kStarFast.StarClick += kStar_StarClick;
                    lbFast.Text = l.GetAppText("RATE") + " ► " + l.GetAppText("RtFast");
                }
            }
            else
            {
                // Non-Valrovex orders cannot be rated here, so the stars and their labels are
                // hidden.
                kStarEase.Visible = kStarFast.Visible = lbEase.Visible = lbFast.Visible = false;
            }
        }

        /// <summary>
        /// Switches the rating control to eBay mode at once, then fetches the score on a worker
        /// thread. The code after the await runs back on the UI thread, where the control may be
        /// updated. -1 stands for no score: any exception is logged and leaves -1, and the score is
        /// then not shown.
        /// </summary>
        private async void GeteBayerRating(string eBayerId)
        {
            kRatedUser1.eBayClient();
            int bRating = await
            Task.Run(() =>
            {
                int rating = -1;
                try
                {
                    rating = _mcMain.KE.GetUserFeedback(eBayerId);
                }
                catch (System.Exception e)
                {
                    log.Error("GeteBayerRating", e);
                }
                return rating;
            });
            if (bRating != -1)
            {
                kRatedUser1.SeteBayScore(bRating);
            }
        }

        /// <summary>
        /// Shared by both star controls. It flags a rating and enables saving, but BtnSave_Click
        /// posts the rating only when both stars are non-zero.
        /// </summary>
        private void kStar_StarClick(object sender, System.EventArgs e)
        {
            _OrderModified = true;
            _invoiceCloseAction |= InvoiceCloseAction.rated;
            BtnSave.Enabled = true;
        }

        /// <summary>
        /// Dispatches the buttons built in the constructor by their Name; "DoneGroup" and unknown
        /// names do nothing.
        /// </summary>
        private void Actions_Click(object sender, System.EventArgs e)
        {
            string btnName = ((Button)sender).Name;

            switch (btnName)
            {
                case ("EditAll"):
                    EditCardsOfInvoice();
                    break;

                case ("Print"):
                    ActionPrint();
                    break;

                case ("AddNote"):
                    ActionAddNote();
                    break;

                case ("DelNote"):
                    ActionDeleteNote();
                    break;

                case ("DoneGroup"):
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Repeats the card lookup from ShowOrderData, but cards missing from the database are
        /// silently left out. With no card found, no editor opens.
        /// </summary>
        private void EditCardsOfInvoice()
        {
            List<Card> cards = new List<Card>();
            for (int i = 0; i < _order.wo.lineItems.Length; i++)
            {
                Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(_order.wo.lineItems[i].cardId.ToString(), false);
                if (c != null)
                {
                    c.Index = i;
                    cards.Add(c);
                }
            }
            if (cards.Count > 0)
            {
                // The editor is titled with the invoice header and opened as an MDI child; the
                // first card's recto file name and rotation are passed along with "EB".
                CardEdit ce = new CardEdit(_mcMain, false);
                ce.EditCards(cards);
                ce.Text = kapHeader.Text;
                ((KMainForm)MdiParent).AddCardsChild(ce, cards[0].recto.fileName, (int)cards[0].recto.rotation, "EB");
            }
        }

        /// <summary>
        /// Opens the print options for this single order as a modal dialog and disposes it once it
        /// closes.
        /// </summary>
        private void ActionPrint()
        {
            CardsPrintOptions c = new CardsPrintOptions(_mcMain, new Order[] { _order }, false);
            c.ShowDialog();
            c.Dispose();
        }

        /// <summary>
        /// Deleting does not remove the row: it clears Notes and marks the entry modified, leaving
        /// UpdateOrderNotes to store the change. The grid row index is used directly on
        /// _order.History, which holds because the grid is bound to a wrapper over that same list.
        /// </summary>
        private void ActionDeleteNote()
        {
            if (gridNotes.CurrentCell != null)
            {
                if (ValrovexUIHelper.Confirmez(LanguageManager.Instance.GetAppText("ConfDelNote"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _order.History[gridNotes.CurrentCell.RowIndex].modified = true;
                    _order.History[gridNotes.CurrentCell.RowIndex].Notes = null;
                    gridNotes.Refresh();
                    BtnSave.Enabled = true;
                    _NotesModified = true;
                }
            }
        }

        private void ActionAddNote()
        {
            AddNewNote("");
        }

        /// <summary>
        /// Appends a note stamped with the current time. It creates History and its binding wrapper
        /// on first use. Every caller therefore also enables saving and sets _NotesModified.
        /// </summary>
        private void AddNewNote(string txt)
        {
            OrderHistory h = new OrderHistory();
            h.dt = System.DateTime.Now;
            h.Notes = txt;
            h.modified = true;
            if (_order.History == null)
            {
                _order.History = new List<OrderHistory>();
                _order.History.Add(h);
                _bindedNotes = new BindingList<OrderHistory>(_order.History);
            }
            else
            {
                _order.History.Add(h);
            }
            // Adding to History directly raises no list-changed notification, so the data source
            // is reset to make the grid show the new row.
            gridNotes.DataSource = null;
            gridNotes.DataSource = _bindedNotes;
            BtnSave.Enabled = true;
            _NotesModified = true;

            // Column 2 is the Notes column, and the new note is the last row; for example, with
            // two existing notes, Count becomes 3 and editing starts on row 2.
            gridNotes.CurrentCell = gridNotes.Rows[_bindedNotes.Count - 1].Cells[2];
            gridNotes.BeginEdit(true);
        }

        private void btnCopyAddr_Click(object sender, System.EventArgs e)
        {
            Clipboard.SetText(lbName.Text + System.Environment.NewLine + lbAddress.Text);
        }

        private void flpCards_MouseEnter(object sender, System.EventArgs e)
        {
            flpCards.Focus();
        }

        /// <summary>
        /// Saving disables the button first, so a second click cannot start a second save during
        /// the await. It also lets the final Close skip the unsaved-changes prompt.
        /// </summary>
        private async void BtnSave_Click(object sender, System.EventArgs e)
        {
            BtnSave.Enabled = false;
            // Any paid, cancelled or rated action counts as an order change, so the order row is
            // written even if nothing else changed.
            if (_invoiceCloseAction != InvoiceCloseAction.none)
            {
                _OrderModified = true;
                if (_invoiceCloseAction.HasFlag(InvoiceCloseAction.cancelled) || _invoiceCloseAction.HasFlag(InvoiceCloseAction.paid))
                {
                    // A failed remote status update shows wrt's last error, re-enables saving and
                    // returns before any local write, so the database is not changed.
                    if (!await _mcMain.wrt.UpdateOrderStatus(_order.wo))
                    {
                        ValrovexUIHelper.MsgBoxError(LanguageManager.Instance.GetAppText("ErrOrderStatus") + System.Environment.NewLine + _mcMain.wrt.GetLastError);
                        BtnSave.Enabled = true;
                        return;
                    }
                }

                // The rating is posted only when both stars are set, fast first and then ease.
                if (_invoiceCloseAction.HasFlag(InvoiceCloseAction.rated) && kStarEase.Stars != 0 && kStarFast.Stars != 0)
                {
                    _mcMain.wrt.PostRating(_order.wo.orderId, kStarFast.Stars, kStarEase.Stars);
                }
            }

            // Ext ref is compared and stored trimmed, so surrounding spaces alone do not count as
            // a change.
            if (_order.ExtRef != txtExtRef.Text.Trim())
            {
                _order.ExtRef = txtExtRef.Text.Trim();
                _OrderModified = true;
            }

            if (_OrderModified)
            {
                if (_invoiceCloseAction.HasFlag(InvoiceCloseAction.rated))
                {
                    _order.RateEase = kStarEase.Stars;
                    _order.RateFast = kStarFast.Stars;
                }
                // When a rating was given, the stars are copied onto the order first, so the same
                // UpdateOrder call stores them.
                _mcMain.dbMan.kdbOrders.UpdateOrder(_order);
                _OrderModified = false;
            }

            if (_AddressModified)
            {
                _mcMain.dbMan.kdbOrders.UpdateOrderAddress(_order);
                _AddressModified = false;
            }

            if (_NotesModified)
            {
                _mcMain.dbMan.kdbOrders.UpdateOrderNotes(_order);
                _NotesModified = false;
            }

            ((KMainForm)MdiParent).InvoiceWhereChanged(this, new System.Guid[] { _order.wo.orderId });
            this.Close();
        }

        private void BtnCancel_Click(object sender, System.EventArgs e)
        {
            // Goes through the normal close, so FormClosing still asks for confirmation when there
            // are unsaved changes.
            base.Close();
        }

        /// <summary>
        /// Only enables saving when the text differs from the order's ext ref; BtnSave_Click
        /// compares the text again anyway.
        /// </summary>
        private void txtExtRef_Leave(object sender, System.EventArgs e)
        {
            if (!txtExtRef.Text.RelaxedEqual(_order.vExtRef))
            {
                BtnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Marks the bound note at the edited row as modified, so the save writes it.
        /// </summary>
        private void gridNotes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            BtnSave.Enabled = true;
            _NotesModified = true;
            _bindedNotes[e.RowIndex].modified = true;
        }

        /// <summary>
        /// Marking paid asks for details in a dialog and stores the entered text as a new note. The
        /// paid flag is changed only in memory; the server and database see it when the invoice is
        /// saved.
        /// </summary>
        private void btnPaid_Click(object sender, System.EventArgs e)
        {
            LanguageManager l = LanguageManager.Instance;
            ActionDetails a = new ActionDetails("\uf155", l.GetAppText("MarkPaid"), l.GetAppText("Inv2Shp"), "\uf0d1", l.GetAppText("PayDesc") + " " + l.GetAppText("Txt2Note"));
            if (a.ShowDialog() == DialogResult.OK)
            {
                AddNewNote(a.GetNote());

                btnPaid.Visible = btnCancelBill.Visible = false;
                lbPaid.Text = l.GetAppText("PAID");
                _invoiceCloseAction |= InvoiceCloseAction.paid;
                _order.wo.isPaid = true;
                BtnSave.Enabled = true;
            }
            a.Dispose();
        }

        /// <summary>
        /// Cancelling works like marking paid but sets the cancelled flag. Saving is enabled
        /// through the AddNewNote call rather than directly.
        /// </summary>
        private void btnCancelBill_Click(object sender, System.EventArgs e)
        {
            LanguageManager l = LanguageManager.Instance;
            ActionDetails a = new ActionDetails("\uf014", l.GetAppText("CancelBill"), l.GetAppText("CBDet1"), l.GetAppText("CBDet2"), l.GetAppText("CBWhy") + " " + l.GetAppText("Txt2Note"));
            if (a.ShowDialog() == DialogResult.OK)
            {
                AddNewNote(a.GetNote());

                btnPaid.Visible = btnCancelBill.Visible = false;
                lbPaid.Text = l.GetAppText("Cancelled");
                _invoiceCloseAction |= InvoiceCloseAction.cancelled;
                _order.wo.isCancelled = true;
            }
            a.Dispose();
        }

        /// <summary>
        /// An enabled Save button is the unsaved-changes marker; answering No to the question keeps
        /// the form open.
        /// </summary>
        private void InvoiceDetails_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (BtnSave.Enabled && ValrovexUIHelper.Question(LanguageManager.Instance.GetAppText("ConfCancInv"), MessageBoxButtons.YesNo) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Undoes what Load set up: the form leaves the main form's child list and stops listening
        /// for invoice changes.
        /// </summary>
        private void InvoiceDetails_FormClosed(object sender, FormClosedEventArgs e)
        {
            KMainForm kmf = (KMainForm)MdiParent;
            kmf.RemoveChildForm(this);
            kmf.InvocesChanged -= kmf_InvocesChanged;
        }

        /// <summary>
        /// The buyer window is keyed by "B-" plus the account id, so an open one is brought forward
        /// instead of a duplicate being opened. The user name is passed only for non-Valrovex
        /// orders.
        /// </summary>
        private void kRatedUser1_UserClicked(object sender, System.EventArgs e)
        {
            KMainForm kmf = (KMainForm)MdiParent;
            if (!kmf.ActivateSubWindow("B-" + _order.wo.buyerAccountId.ToString()))
            {
                Buyers b = new Buyers(_mcMain, _order.wo.buyerAccountId, _order.IsOriginValrovex ? "" : _order.wo.buyerUsername);
                kmf.AddChildFormFa(b, "\uf007", "B-" + _order.wo.buyerAccountId.ToString());
            }
        }

        /// <summary>
        /// Unlike the Leave handler, this also sets _OrderModified, so a changed ext ref forces the
        /// order write.
        /// </summary>
        private void txtExtRef_TextChanged(object sender, System.EventArgs e)
        {
            if (!txtExtRef.Text.RelaxedEqual(_order.vExtRef))
            {
                _OrderModified = true;
                BtnSave.Enabled = true;
            }
        }

        /// <summary>
        /// Fires even when the text did not change; it marks the note for saving but leaves the
        /// Save button to CellValueChanged.
        /// </summary>
        private void gridNotes_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            _NotesModified = true;
            _bindedNotes[e.RowIndex].modified = true;
        }

        /// <summary>
        /// Relies on the form being an MDI child of KMainForm; the data is shown before the
        /// subscription starts.
        /// </summary>
        private void InvoiceDetails_Load(object sender, System.EventArgs e)
        {
            ShowOrderData();
            ((KMainForm)MdiParent).InvocesChanged += kmf_InvocesChanged;
        }

        /// <summary>
        /// Reacts only to changes reported by other windows for this order. It reloads the order
        /// from the database and then puts back unsaved edits from this form: notes, status and the
        /// typed ext ref.
        /// </summary>
        private void kmf_InvocesChanged(object sender, InvoicesChangedArgs e)
        {
            if (sender != this)
            {
                if (e.OrderIds.Contains(_order.wo.orderId))
                {
                    // The typed ext ref is kept aside, because ShowOrderData overwrites the text
                    // box from the reloaded order.
                    string extref = txtExtRef.Text;
                    _order = _mcMain.dbMan.kdbOrders.GetOrder(_order.wo.orderId);
                    if (_bindedNotes != null && _bindedNotes.Count > 0)
                    {
                        if (_order.History == null)
                        {
                            _order.History = new List<OrderHistory>();
                        }
                        foreach (OrderHistory o in _bindedNotes)
                        {
                            if (o.modified)
                            {
                                // A DBId of -1 marks a note not yet stored, so it is appended. A
                                // stored note gets its edited text copied onto the reloaded entry
                                // with the same DBId.
                                if (o.DBId == -1)
                                {
                                    _order.History.Add(o);
                                }
                                else
                                {
                                    foreach (OrderHistory opt in _order.History)
                                    {
                                        if (o.DBId == opt.DBId)
                                        {
                                            opt.Notes = o.Notes;
                                            opt.modified = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A status marked here and not yet saved stays on the reloaded order.
                    _order.wo.isPaid |= _invoiceCloseAction.HasFlag(InvoiceCloseAction.paid);
                    _order.wo.isCancelled |= _invoiceCloseAction.HasFlag(InvoiceCloseAction.cancelled);
                    ShowOrderData();
                    txtExtRef.Text = extref;
                }
            }
        }

        /// <summary>
        /// Opens the address editor prefilled from the order. Changes apply only when the dialog
        /// returns OK and reports a modification.
        /// </summary>
        private void btnEditAddr_Click(object sender, System.EventArgs e)
        {
            global::PelritixLib.UI.EditAddress ed = new global::PelritixLib.UI.EditAddress();
            ed.AddrName = _order.wo.buyerFullName;
            ed.AddrLn1 = _order.wo.shippingAddress.addressLine1;
            ed.AddrLn2 = _order.wo.shippingAddress.addressLine2;
            ed.AddrCity = _order.wo.shippingAddress.city;
            ed.AddrState = _order.wo.shippingAddress.state;
            ed.AddrCountry = _order.wo.shippingAddress.countryCode;
            ed.AddrPostal = _order.wo.shippingAddress.postalCode;

            // Captured before the edit, so the note added below records the previous name and
            // address.
            string SaveAddr = _order.wo.buyerFullName + System.Environment.NewLine + _order.vAddress;

            if (ed.ShowDialog() == DialogResult.OK && ed.modified)
            {
                _order.wo.buyerFullName = ed.AddrName;
                _order.wo.shippingAddress.addressLine1 = ed.AddrLn1;
                _order.wo.shippingAddress.addressLine2 = ed.AddrLn2;
                _order.wo.shippingAddress.city = ed.AddrCity;
                _order.wo.shippingAddress.state = ed.AddrState;
                _order.wo.shippingAddress.countryCode = ed.AddrCountry;
                _order.wo.shippingAddress.postalCode = ed.AddrPostal;

                _AddressModified = true;
                AddNewNote(LanguageManager.Instance.GetCommonText("ModAddr") + SaveAddr);
                BtnSave.Enabled = true;

                //update address
                lbName.Text = _order.wo.buyerFullName;
                // The labels are refreshed directly rather than through ShowOrderData, which would
                // rebuild every part of the screen.
                lbAddress.Text = _order.vAddress;
            }
            ed.Dispose();
        }
    }
}
