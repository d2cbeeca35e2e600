/*
 * A Windows Forms editor for a batch of cards: a bound grid lists the cards, the selected row's
 * front and back images show in two image boxes, and a details panel edits that row's card field
 * by field. Every grid edit, paste, delete, context-menu choice and detail-panel change first
 * records the old value with the undo manager. It then re-runs DetectProblems on the touched rows,
 * which recolours them and locks any that may no longer be edited. Grid rows and `_cards` are
 * linked only through the Index column (column 1), so each handler reads that cell to find its
 * card, even after sorting. Saving checks the whole batch, reports problems, and then takes one of
 * three paths: documenter, administrator, or normal user with eBay and documentation prompts.
 */
using Cyotek.Windows.Forms;
using Valrovex.DB;
using Valrovex.Helpers;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using PelritixLib.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;


using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    public class CardEdit : Form
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Orders grid rows by the text of one column. Each value is right-aligned in 20 characters
        /// before the string compare. The fields are static, so the column and direction set by the
        /// last comparer constructed apply to every instance.
        /// </summary>
        class RowComparer : System.Collections.IComparer
        {
            static int sortOrderModifier = 1;
            static int sortColunm = 0;

            /// <summary>
            /// Any direction other than Descending or Ascending leaves the modifier as it was.
            /// </summary>
            public RowComparer(ListSortDirection sortOrder, int column)
            {
                sortColunm = column;
                if (sortOrder == ListSortDirection.Descending)
                {
                    sortOrderModifier = -1;
                }
                else if (sortOrder == ListSortDirection.Ascending)
                {
                    sortOrderModifier = 1;
                }
            }

            /// <summary>
            /// Returns the string comparison, negated when descending. For example, "9" and "10"
            /// are padded to the same width, so the shorter number sorts first instead of comparing
            /// '9' with '1'.
            /// </summary>
            public int Compare(object x, object y)
            {
                DataGridViewRow DataGridViewRow1 = (DataGridViewRow)x;
                DataGridViewRow DataGridViewRow2 = (DataGridViewRow)y;

                return String.Compare(
                    String.Format("{0,20}",DataGridViewRow1.Cells[sortColunm].Value),
                    String.Format("{0,20}", DataGridViewRow2.Cells[sortColunm].Value))
                    * sortOrderModifier;
            }
        }

        /// <summary>
        /// Application root that supplies the databases, managers, settings and seller info this
        /// form uses. It is set to null when the form closes.
        /// </summary>
        private MCMain _mcMain;
        private DBManager _dbMan;
        
        private Valrovex.PelritixLib.LanguageManager lm;
        /// <summary>
        /// AI data store, used once in EditCards to fill AI data and SKU into the incoming cards
        /// before they are bound.
        /// </summary>
        internal Valrovex.AI.AIDataDB _aiDataDB;

        /// <summary>
        /// Drives the front and back image panels and holds the card currently shown (`curCard`).
        /// </summary>
        private RectoVersoView _rvView;
        /// <summary>
        /// Autocomplete for grid cells, shown in `listBox1`. Its candidate list is reset on every
        /// cell change by `_gridAC_CellChanged`.
        /// </summary>
        private kGridAutoCompleteHelper _gridAC;


        /// <summary>
        /// The bound list. The grid's Index column holds a position in this list, which never
        /// changes when the grid is sorted.
        /// </summary>
        private List<Card> _cards;
        /// <summary>
        /// Position in `_cards` of the card shown in the details panel. -1 until a row has been
        /// entered.
        /// </summary>
        private int _curCardIndex = -1;
        /// <summary>
        /// Grid row currently entered. It stays the same row number after a sort, even though a
        /// different card may now sit there.
        /// </summary>
        private int _curRowIndex = -1;
        /// <summary>
        /// Row last painted Bisque, so it can be reset to white when another row is entered.
        /// </summary>
        private int _prevRowIndex = -1;
        /// <summary>
        /// Localised label of the product-lookup menu item. Clicks are matched against this exact
        /// text.
        /// </summary>
        private string _product_lookup;
        private ContextMenuStrip _gridCtm;
        private GridUndoManager _undoMan;
        /// <summary>
        /// Cell value captured in CellBeginEdit, so CellEndEdit can detect a change and store it
        /// for undo.
        /// </summary>
        private object _oldCellValue;
        /// <summary>
        /// Set from the QR instructions; passed to CreateDocGroups when new documentation requests
        /// are published.
        /// </summary>
        public bool _QRCodeDefinesSerie= false;
        private string _forwardInfo= null;
        /// <summary>
        /// Parsed from the forward info in SetGroupOfCard. While it is null, field changes never
        /// spread to the other rows.
        /// </summary>
        private QRCodeInstructions _qrCodeInstructions = null;
        private bool _IsDocumenter;
        private Guid _DocumenterGroupId;
        private bool _IsAdmin;
        private bool _AdminLocalDB;
        private Label lbQrCodeCommon;
        private ListBox listBox1;
        /// <summary>
        /// Number of new documentation requests whose year or product is not yet defined.
        /// Recomputed by every call to DocumentationAskedOk.
        /// </summary>
        private int _NbProductsToDocument;
        /// <summary>
        /// Description validator used in administrator mode. Every use is guarded by a null check,
        /// except in SaveNewDescriptions.
        /// </summary>
        internal ValidatesManager ValMan;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private KActionPanel kapCard;
        private KActionPanel kapVerso;
        private ImageBox imageBoxVerso;
        private KActionPanel kapRecto;
        private ImageBox imageBoxRecto;
        private DataGridView gridCards;
        private ComboBox cbZoomVerso;
        private ComboBox cbZoomRecto;
        private SplitContainer splitContainer1;
        private KActionPanel kapGrid;
        private ToolTip toolTip1;
        private kEditDetails kEditDetails1;
        private kFaButton BtnSave;
        private kFaButton BtnCancel;

        public Guid DocumenterGroupId
        {
            get { return _DocumenterGroupId; }
            set { _DocumenterGroupId = value; }
        }

        internal bool IsAdmin
        {
            get { return _IsAdmin; }
            set { _IsAdmin = value; }
        }

        internal bool AdminLocalDB
        {
            get { return _AdminLocalDB; }
            set { _AdminLocalDB = value; }
        }

        /// <summary>
        /// The order matters here. Controls must exist before the language manager labels them.
        /// RectoVersoView must exist before CustomizeComponents calls CompleteUI on it. The grid
        /// columns must be set up before the undo and autocomplete helpers attach to the grid.
        /// </summary>
        public CardEdit(MCMain mcMain,bool IsDocumenter)
        {
            _IsDocumenter = IsDocumenter;

            _mcMain = mcMain;
            _dbMan = mcMain.dbMan;
            _aiDataDB = mcMain.aiDataDB;
            
            InitializeComponent();
            
            lm = LanguageManager.Instance;
            lm.SetControlsText(this);

            _rvView = new RectoVersoView(kapRecto, kapVerso,tableLayoutPanel1,imageBoxRecto,imageBoxVerso);
            _rvView.ImageRotated += _rvView_ImageRotated;
            _rvView.SetTooltip(toolTip1);

            CustomizeComponents();

            // The designer sets DocumenterMode to true, so this line only repeats that value for
            // documenters.
            if (_IsDocumenter) kEditDetails1.DocumenterMode = true;
            
            SetupDataGridView();
            kEditDetails1.LocationClicked += kEditDetails1_LocationClicked;
            _undoMan = new GridUndoManager(gridCards, 1);

            _gridAC = new kGridAutoCompleteHelper(gridCards,listBox1);
            _gridAC.CellChanged += new System.EventHandler<CellChangedChangedArgs> (_gridAC_CellChanged);
            kEditDetails1.SetACM(_mcMain.AutoCompleteMan);
        }
        /// <summary>
        /// While the autocomplete list is open, the form consumes Tab, Return, Up, Down and Escape
        /// so the grid does not act on them. Escape, Tab and Return also close the list. Up and
        /// Down leave it open.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (_gridAC.Active)
            {
                switch (keyData)
                {
                    case Keys.Tab:
                    case Keys.Return:
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Escape:
                        if (keyData == Keys.Escape || keyData == Keys.Tab || keyData == Keys.Return)
                            _gridAC.Active = false;
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }


        private void kEditDetails1_LocationClicked(object sender, EventArgs e)
        {
            ((KMainForm)MdiParent).ViewInLoc(kEditDetails1.card);
        }

        /// <summary>
        /// Chooses autocomplete candidates for the column just entered. SpaceStop and StartOnly are
        /// set per column, and columns without a case get no list.
        /// </summary>
        private void _gridAC_CellChanged(object sender, CellChangedChangedArgs e)
        {
            switch (e.col)
            {
                case 9: //names
                    _gridAC.SpaceStop = true;
                    _gridAC.StartOnly = true;
                    _gridAC.AutoCompleteValues = _mcMain.AutoCompleteMan.GetArray(ResNames.A_NAMES);
                    break;
                case 16: //memorabilia
                        _gridAC.SpaceStop = true;
                    _gridAC.StartOnly = false;
                    _gridAC.AutoCompleteValues = _mcMain.AutoCompleteMan.GetArray(ResNames.A_MEMORABILIA);
                    break;
                case 18: //special
                    _gridAC.SpaceStop = true;
                    _gridAC.StartOnly = false;
                    _gridAC.AutoCompleteValues = _mcMain.AutoCompleteMan.GetArray(ResNames.A_SPECIALFEATURE);
                    break;
                // Product and team lists depend on the row's category (column 2). The category is
                // mapped to its list category, and the key is a prefix letter plus that name in
                // lower case. For example, list category "Foo" gives "Pfoo" for products and
                // "Tfoo" for teams. Without a category there is no list.
                case 5: //product
                    { 
                        string category = (string)gridCards[2, e.row].Value;
                        if (!string.IsNullOrEmpty(category))
                        {
                            _gridAC.SpaceStop = false;
                            _gridAC.StartOnly = false;
                            category = _mcMain.km.Categs.GetKListCateg(category);
                            _gridAC.AutoCompleteValues = _mcMain.AutoCompleteMan.GetArray("P" + category.ToLowerInvariant());
                        }
                        else
                            _gridAC.AutoCompleteValues = null;
                    }
                    break;
                case 6://programm
                    _gridAC.SpaceStop = true;
                    _gridAC.StartOnly = true;
                    _gridAC.AutoCompleteValues = _mcMain.AutoCompleteMan.GetArray(ResNames.A_SETWORDS);
                    break;
                case 7://Team
                    {
                        string category = (string)gridCards[2, e.row].Value;
                        if (!string.IsNullOrEmpty(category))
                        {
                            _gridAC.SpaceStop = false;
                            _gridAC.StartOnly = false;
                            category = _mcMain.km.Categs.GetKListCateg(category);
                            _gridAC.AutoCompleteValues = _mcMain.AutoCompleteMan.GetArray("T" + category.ToLowerInvariant());
                        }
                        else
                            _gridAC.AutoCompleteValues = null;
                    }
                    break;
                case 21://subtitle
                    _gridAC.SpaceStop = true;
                    _gridAC.StartOnly = false;
                    _gridAC.AutoCompleteValues = _mcMain.AutoCompleteMan.GetArray(ResNames.A_SUBTITLES);
                    break;
                default:
                    _gridAC.AutoCompleteValues = null;
                    break;
            }
        }

        /// <summary>
        /// Stores the forwarded group info and, when it is non-empty, parses it into QR
        /// instructions. These set `_QRCodeDefinesSerie` and the orange banner text. A null or
        /// empty value leaves the previous instructions in place.
        /// </summary>
        public void SetGroupOfCard(string forwardInfo)
        {
            _forwardInfo = forwardInfo;
            if (!string.IsNullOrEmpty(_forwardInfo))
            {
                _qrCodeInstructions = new QRCodeInstructions(_forwardInfo);
                if (_qrCodeInstructions != null)
                {
                    _QRCodeDefinesSerie = _qrCodeInstructions.CommonYrProductSet();
                    lbQrCodeCommon.Text = _qrCodeInstructions.ToString();
                }
            }
        }

        /// <summary>
        /// Binds the batch to the grid. AI data and SKU are merged into the list passed by ref
        /// before binding. The cell-change handler is attached only after the DataSource is set,
        /// and every later cell change then marks its card modified.
        /// </summary>
        public void EditCards(List<Card> cards)
        {
            _aiDataDB.kdbAIData.SetAIDataAndSKUToExistingCards(ref cards);
            _cards = cards;
            var src =  new SortableBindingList<Card>(_cards);
            gridCards.DataSource = src;

            gridCards.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(gridCards_CellValueChanged);
        }
            
        /// <summary>
        /// Builds the toolbar. Each grid button's Name is the key that GridBtn_Click switches on,
        /// so renaming a button breaks its action. The image-to-clipboard and export buttons appear
        /// only when the seller has the matching web products.
        /// </summary>
        private void CustomizeComponents()
        {
            _product_lookup = lm.GetCommonText("ProLook");
            var kui = new ValrovexUiUtil();
            kapGrid.Text = lm.GetCommonText("Cards");
            gridCards.Font = this.Font;
            kEditDetails1.CompleteInitialisation(_mcMain.km,_mcMain.DictionnaryMan,_mcMain.AutoCompleteMan, _mcMain.ProductsMan);
            kapCard.Text = lm.GetCommonText("Card");

            _rvView.CompleteUI(cbZoomRecto, cbZoomVerso);

            kapGrid.innerActionsPanel.Controls.Add(BtnCancel);
            kapGrid.innerActionsPanel.Controls.Add(BtnSave);


            Button btn = kui.ValrovexButton("WantHelp", "\uf059", 36, 20);
            btn.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(btn);
            toolTip1.SetToolTip(btn, lm.GetAppText("CShelp"));


            Button redo = kui.ValrovexButton("Redo", "\uf064", 36, 20);
            redo.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(redo);
            toolTip1.SetToolTip(redo, lm.GetCommonText("REDO"));

            Button undo = kui.ValrovexButton("Undo", "\uf112", 36, 20);
            undo.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(undo);
            toolTip1.SetToolTip(undo, lm.GetCommonText("UNDO"));

            Button wantKDS = kui.ValrovexButton("WantKDS", "\uF0D0", 36, 20);
            wantKDS.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(wantKDS);
            toolTip1.SetToolTip(wantKDS, lm.GetAppText("C2ASK"));

            Button notStatus = kui.ValrovexButton("WantNotStatus", "\uf023", 36, 20);
            notStatus.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(notStatus);
            toolTip1.SetToolTip(notStatus, lm.GetAppText("WantNotStatus"));

            Button wantSale = kui.ValrovexButton("WantSale", "\uF155", 36, 20);
            wantSale.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(wantSale);
            toolTip1.SetToolTip(wantSale, lm.GetAppText("C2BUY"));

            if (_mcMain.seller.webProducts.HaveProduct("INTERNAL"))
            {
                Button Img2Clip = kui.ValrovexButton("Img2Clip", "\uF030", 36, 20);
                Img2Clip.Click += new EventHandler(GridBtn_Click);
                kapGrid.innerActionsPanel.Controls.Add(Img2Clip);
                toolTip1.SetToolTip(Img2Clip, lm.GetAppText("Img2Clip"));
            }

            Button wantEBaySale = kui.ValrovexButton("WantEBaySale", "\uE901", 36, 20);
            wantEBaySale.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(wantEBaySale);
            toolTip1.SetToolTip(wantEBaySale, lm.GetAppText("WantEBaySale"));

            Button wantEBayAuction = kui.ValrovexButton("WantEBayAuction", "\uE902", 36, 20);
            wantEBayAuction.Click += new EventHandler(GridBtn_Click);
            kapGrid.innerActionsPanel.Controls.Add(wantEBayAuction);
            toolTip1.SetToolTip(wantEBayAuction, lm.GetAppText("WantEBayAuction"));

            if (_mcMain.seller.webProducts.HaveProduct("INTERNAL") || _mcMain.seller.webProducts.HaveProduct("SCANEXP"))
            {
                Button expData = kui.ValrovexButton("ExpData", "\uF0EE", 36, 20);
                expData.Click += new EventHandler(GridBtn_Click);
                kapGrid.innerActionsPanel.Controls.Add(expData);
                toolTip1.SetToolTip(expData, lm.GetAppText("c2EXP"));
            }

            // This is the only button routed to CardBtn_Click, and it sits on the card panel
            // rather than the grid panel.
            Button wantCardWeb = kui.ValrovexButton("CardWeb", "\uE600", 26, 13);
            wantCardWeb.Click += new EventHandler(CardBtn_Click);
            kapCard.innerActionsPanel.Controls.Add(wantCardWeb);
            toolTip1.SetToolTip(wantCardWeb, lm.GetAppText("CardWeb"));

            lbQrCodeCommon.Top = 0;
            lbQrCodeCommon.Left = 100;
            lbQrCodeCommon.BringToFront();
        }

        /// <summary>
        /// Runs after an image is rotated in the viewer. With several rows selected and a Yes
        /// answer, the same rotation is added to the selected cards. The current row is skipped,
        /// and sold cards are rotated but not flagged modified. Problems are then rechecked from
        /// the lowest to the highest selected row.
        /// </summary>
        private void _rvView_ImageRotated(object sender, EventArgs e)
        {
            bool isRecto;
            float rot;
            if (e is RectoVersoViewEventArgs)
            {
                var v = (RectoVersoViewEventArgs)e;
                isRecto = v.IsRecto;
                rot = v.RotDegrees;
            }
            else
            {
                // Without typed event args, the side and angle come from the sender's name. The
                // first two characters "AR" mean front, and the text from index 3 being "RotLeft"
                // means -90. For example, a name like "AR_RotLeft" gives front and -90.
                var ctrl = (Control)sender;
                isRecto = (ctrl.Name.Substring(0, 2) == "AR");
                rot = ctrl.Name.Substring(3) == "RotLeft" ? -90 : 90;
            }

            BtnSave.Enabled = true;
            // Distinct row numbers of the selected cells. Selecting three cells in one row counts
            // as one row.
            int[] selRows = gridCards.SelectedCells.Cast<DataGridViewCell>().Select(sc => sc.RowIndex).Distinct().ToArray<int>();
            if (selRows.Length > 1)
            {
               if (ValrovexUIHelper.Question(lm.GetAppText("RotAll"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // Seeded from the first two entries and widened in the loop to the lowest and
                    // highest selected row. This requires at least two entries, which the Length >
                    // 1 check ensures.
                    int from = selRows[0];
                    int to = selRows[1];

                    for (int i = 0; i < selRows.Length; i++)
                    {
                        if (selRows[i] < from) from = selRows[i];
                        if (selRows[i] > to) to = selRows[i];

                        bool equals = (selRows[i] == _curRowIndex);

                        if (!equals)
                        {
                            int curIndx = (int)gridCards[1, selRows[i]].Value;

                            if (isRecto)
                                _cards[curIndx].recto.rotation += rot;
                            else
                                _cards[curIndx].verso.rotation += rot;

                            if (_cards[curIndx].ActualSaleStatus != CardStatuses.SLD)
                                _cards[curIndx].modified = true;
                        }
                    }

                    DetectProblems(from, to);
                }
            }
            else
                DetectProblems(_curRowIndex, _curRowIndex);
        }
        
        private void CardBtn_Click(object sender, EventArgs e) 
        {
            if (((Control)sender).Name == "CardWeb")
                System.Diagnostics.Process.Start(ValrovexMain.CardsRootUrl + kEditDetails1.card.guidTxt);
        }

        /// <summary>
        /// Dispatches the toolbar buttons by control Name. Each status action changes only rows
        /// currently holding the given old status. For example, "WantSale" moves RDY and EBF rows
        /// to BUY and leaves DOC rows alone.
        /// </summary>
        private void GridBtn_Click(object sender, EventArgs e)
        {
            switch (((Control)sender).Name)
            {
                case "Undo":
                    {
                        // The undo manager reports the affected row range through `from` and `to`.
                        // The MaxValue/MinValue sentinel means nothing was undone, so no recheck
                        // runs.
                        _undoMan.Undo(out int from, out int to);//can return int.MaxValue and int.MinValue if nothing to undo
                        if (from == int.MaxValue || to == int.MinValue)
                            break;
                        DetectProblems(from, to);
                        break;
                    }
                case "Redo":
                    {
                        _undoMan.Redo(out int from, out int to);
                        if (from == int.MaxValue || to == int.MinValue)
                            break;
                        DetectProblems(from, to);
                        break;
                    }
                case "WantSale":
                    ChangeStatus(CardStatuses.RDY, CardStatuses.BUY);
                    ChangeStatus(CardStatuses.EBF, CardStatuses.BUY);
                    break;
                case "WantKDS":
                    ChangeStatus(CardStatuses.DOC, CardStatuses.ASK);
                    break;
                case "WantHelp":
                    System.Diagnostics.Process.Start("https://help.example/");
                    break;
                case "WantEBaySale":
                    ChangeStatus(CardStatuses.RDY, CardStatuses.EBF);
                    ChangeStatus(CardStatuses.BUY, CardStatuses.EBF);
                    break;
                case "WantEBayAuction":
                    ChangeStatus(CardStatuses.RDY, CardStatuses.EBA);
                    ChangeStatus(CardStatuses.BUY, CardStatuses.EBA);
                    break;
                case "WantNotStatus":
                    ChangeStatus(CardStatuses.BUY, CardStatuses.NOT);
                    ChangeStatus(CardStatuses.RDY, CardStatuses.NOT);
                    ChangeStatus(CardStatuses.EBF, CardStatuses.NOT);
                    break;


                case "ExpData":
                    ExportData();
                    break;
                case "Img2Clip":
                    if (imageBoxRecto.Image != null)
                        Clipboard.SetImage(imageBoxRecto.Image);
                    break;
            }
        }

        /// <summary>
        /// Replaces `oldStatus` with `newStatus` in the Status column (10) of every editable row.
        /// The old value is pushed for undo first. Writing the cell raises CellValueChanged, which
        /// marks the card modified. Each changed row is rechecked on its own.
        /// </summary>
        private void ChangeStatus(string oldStatus,string newStatus)
        {
            for(int i=0;i<gridCards.Rows.Count;i++)
            {
                if(!gridCards.Rows[i].ReadOnly)
                {
                    if (((string)gridCards[10, i].Value) == oldStatus)
                    {
                        GridUndoElem uElem = new GridUndoElem(
                                            (int)gridCards[1, i].Value,
                                            10, gridCards[10, i].Value);
                        _undoMan.AddUndoElem(uElem);
                        gridCards[10, i].Value = newStatus;

                        DetectProblems(i, i);
                    }
                }
            }
        }

        private void SetupDataGridView()
        {
            gridCards.AutoGenerateColumns = false;
            gridCards.RowHeadersWidth = 60;
            string[,] cols  = _IsDocumenter? GetDocumenterColumns() : GetNormalColumns();

            ValrovexUIHelper.InitializeGridColunms(gridCards, cols);
            _gridCtm?.Dispose();
            _gridCtm = new ContextMenuStrip();
            _gridCtm.ItemClicked += _gridCtm_ItemClicked;
            gridCards.ContextMenuStrip = _gridCtm;
        }

        /// <summary>
        /// Before switching rows, it pulls pending edits from the details panel into the previous
        /// card. If that card is now modified, it refreshes the grid, rechecks that row and enables
        /// Save. It then loads the new row's card and moves the Bisque highlight.
        /// </summary>
        private void gridCards_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            // RowEnter can fire twice for the same row. Without this guard the details would be
            // read back and reloaded again.
            if (_curRowIndex == e.RowIndex) return;//! sometimes event is doubled

            if (kEditDetails1.card != null && kEditDetails1.ReadFieldsUpdateCard() && kEditDetails1.card.modified)
            {
                gridCards.Refresh();
                if (_curRowIndex != -1)
                    DetectProblems(_curRowIndex, _curRowIndex);
                
                BtnSave.Enabled = true;
            }

            _curRowIndex = e.RowIndex;
            _curCardIndex = (int)gridCards[1, _curRowIndex].Value;
            _rvView.curCard = _cards[_curCardIndex];

            if (_prevRowIndex != -1)
                gridCards.Rows[_prevRowIndex].DefaultCellStyle.BackColor = Color.White;

            gridCards.Rows[_curRowIndex].DefaultCellStyle.BackColor = Color.Bisque;
            _prevRowIndex = _curRowIndex;

            ShowCurCardFields();
        }


        /// <summary>
        /// Shows the current card in the details panel and loads both images asynchronously.
        /// Outside documenter mode, editing is disabled for cards awaiting documentation (ASK) and
        /// for sold or shipped cards.
        /// </summary>
        private async void ShowCurCardFields()
        {
            kEditDetails1.card = _rvView.curCard;
            if (!_IsDocumenter)
                kEditDetails1.EditEnabled = _rvView.curCard.ActualSaleStatus != CardStatuses.ASK
                && _rvView.curCard.SaleStatus != CardStatuses.SLD 
                && _rvView.curCard.SaleStatus != CardStatuses.SHP;

            // The previous bitmaps are disposed before the new ones load, so switching rows does
            // not keep old images in memory.
            if (imageBoxRecto.Image != null)
            {
                imageBoxRecto.Image.Dispose();
                imageBoxRecto.Image = null;
            }

            if (imageBoxVerso.Image != null)
            {
                imageBoxVerso.Image.Dispose();
                imageBoxVerso.Image = null;
            }

            // The file name is stored in Tag before awaiting. If the user moves to another row
            // meanwhile, Tag no longer matches the loaded file, and the late bitmap is disposed
            // instead of shown.
            imageBoxRecto.Tag = _rvView.curCard.recto.fileName;
            ImageAsync iat = await ImageManager.GetImageAsync(_rvView.curCard.recto.fileName, 1, (int)_rvView.curCard.recto.rotation);
            
            if (iat.filename == (string)imageBoxRecto.Tag)
            {
                imageBoxRecto.Image = iat.bmp;
                imageBoxRecto.Refresh(); //refresh only after full operation


                imageBoxVerso.Tag = _rvView.curCard.verso.fileName;
                // The back image is requested only after the front was accepted. A front image
                // that arrives for a stale row therefore skips the back load as well.
                ImageAsync iav = await ImageManager.GetImageAsync(_rvView.curCard.verso.fileName, 1, (int)_rvView.curCard.verso.rotation);
                
                if (iav.filename == (string)imageBoxVerso.Tag)
                {
                    imageBoxVerso.Image = iav.bmp;
                    imageBoxVerso.Refresh();
                }//only once after full operation
                else
                    iav.bmp.Dispose();  //dispose transparent image
            }
            else
                iat.bmp.Dispose();  //dispose transparent image
        }

        /// <summary>
        /// Frees images, the bound list, the undo manager and the viewer. It then stores the
        /// splitter position as a percentage of the container height, written only when the value
        /// changed. For example, a distance of 479 in 631 pixels gives 75 after integer truncation.
        /// </summary>
        private void CardEdit_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (imageBoxRecto.Image != null)
                imageBoxRecto.Image.Dispose();

            if (imageBoxVerso.Image != null)
                imageBoxVerso.Image.Dispose();

            ((KMainForm)MdiParent).RemoveCardsChild(this);

            gridCards.DataSource = null;
            // Clearing `_cards` empties the list object passed to EditCards, since the form holds
            // that same reference.
            _cards.Clear();

            _undoMan.Dispose();
            _rvView.ImageRotated -= _rvView_ImageRotated;
            _rvView.Dispose();

            _gridCtm?.Dispose();

            if(_IsAdmin)
                _mcMain.FlushDocumentalisteCache();

            int oldPercentPos = _mcMain.km.Ini.ReadInt(ResNames.I_WINDOW, "CardEditSplit", 75);
            int newPercentPos = (int)(100.0 * splitContainer1.SplitterDistance / splitContainer1.Height);
            
            if (oldPercentPos != newPercentPos)
            {
                _mcMain.km.Ini.Write(ResNames.I_WINDOW, "CardEditSplit", newPercentPos.ToString());
                _mcMain.km.Ini.Save();
            }

            _mcMain = null;
            _dbMan = null;
        }

        /// <summary>
        /// Refills the right-click menu each time it opens. There are suggestions only when the
        /// selection covers one editable column. The choices depend on the column: category names,
        /// the column's existing values, the product lookup entry, quality letters A–D, reachable
        /// statuses, two price-change modes, or Yes/No for the two boolean columns.
        /// </summary>
        private void gridCards_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            _gridCtm.Items.Clear();
            KDataGridViewHelper.getSelectedCellsFromToIndexes(gridCards, out int colFrom, out int colTo, out int rowFrom, out int rowTo);

            string[] vals = null;
            if (colFrom == colTo && ColunmEditable(colFrom))
            {
                switch (colFrom)
                {
                    case 2: //categ
                        vals = _mcMain.km.Categs.GetNames();
                        break;
                    case 7://team
                    case 8://car number
                    case 9://playername
                    case 16://memorabilia
                    case 17://serial number
                    case 18://special
                    case 19://grader note
                    case 20://grading
                    case 21:
                        vals = KDataGridViewHelper.getColunmUniqueValues(gridCards, colFrom);
                        break;
                    case 4://year
                    case 5://product
                    case 6://programm
                        vals = new string[] { _product_lookup };
                        vals = KDataGridViewHelper.getColunmUniqueValues(gridCards, colFrom, vals);
                        break;
                    case 3://quality
                        vals = new string[] { "A", "B", "C", "D" };
                        break;
                    case 10://status
                        // Status choices are the union of the next statuses allowed for every card
                        // in the selected rows.
                        vals = GetMixedPossibleStatuses(rowFrom, rowTo);
                        break;
                    case 13://notes
                        vals = new string[] { lm.GetAppText("CBugRep"), lm.GetAppText("CSugDet") };
                        vals = KDataGridViewHelper.getColunmUniqueValues(gridCards, colFrom, vals);
                        break;
                    case 11://value
                    case 12://suggested price
                            vals = new string[] { lm.GetAppText("CPcPr"), lm.GetAppText("CMntPr") };
                        vals = KDataGridViewHelper.getColunmUniqueValues(gridCards, colFrom, vals);
                        break;
                    case 14:
                    case 15://rc, Auto
                        vals = new string[] { lm.GetCommonText("Yes"), lm.GetCommonText("No") };
                        break;
                }
            }

            if(vals!=null)
            {
                foreach (var val in vals)
                    _gridCtm.Items.Add(val);
            }
        }

        /// <summary>
        /// Adds each selected card's allowed next statuses into one shared list, then maps those
        /// keys to display strings from the card-status dictionary. The item click handler relies
        /// on each display string starting with its three-letter status code.
        /// </summary>
        private string[] GetMixedPossibleStatuses(int rowFrom,int rowTo)
        {
            var sv = new List<string>();

            for (int rowIndex = rowFrom; rowIndex <= rowTo; rowIndex++)
            {
                int cardIndex= (int)gridCards[1, rowIndex].Value;
                _mcMain.CardRules.NextPossibleUserStatuses(_cards[cardIndex],sv);
            }

            return _mcMain.DictionnaryMan.getKeysValsFromKeys(ResNames.D_CARDSTATUSES, sv);
        }

        /// <summary>
        /// Applies a context-menu choice to every editable row in the selected range. Each write is
        /// recorded for undo, and the range is rechecked afterwards. The two price modes and the
        /// two note entries return early, after doing their own recheck or showing a message.
        /// </summary>
        private void _gridCtm_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            string v = e.ClickedItem.Text;
            KDataGridViewHelper.getSelectedCellsFromToIndexes(gridCards, out int colFrom, out int colTo, out int rowFrom, out int rowTo);

            if (colFrom == colTo)
            {
                // Status items carry display text after the code, so only the first three letters
                // are written to the cell.
                if (colFrom == 10)//status
                    v = v.Substring(0, 3);//firsts 3 letters are the translate free

                if (colFrom == 14 || colFrom == 15)//rc, auto
                {
                    // The two boolean columns store true or false. Only these two literal texts
                    // count as yes, so any other translation of "Yes" writes false.
                    bool isYes = v == "Yes" || v == "Oui";// "Oui" is the value added by translator
                    for (int i = rowFrom; i <= rowTo; i++)
                    {
                        if (!gridCards.Rows[i].ReadOnly)
                        {
                            GridUndoElem uElem = new GridUndoElem(
                                            (int)gridCards[1, i].Value,
                                            colFrom, gridCards[colFrom, i].Value);
                            _undoMan.AddUndoElem(uElem);
                            gridCards[colFrom, i].Value = isYes;
                        }
                    }
                }
                else if (v == _product_lookup)//product lookup
                {
                    // Opens the product lookup without blocking, pre-filled from the current card.
                    // The chosen year, product and set return through GridProduckLookupCallback,
                    // which applies them to the selection at that moment.
                    new ProductLookup(_mcMain.ProductsMan.GetCategProduct(_mcMain.km.Categs.GetKListCateg(_rvView.curCard.category)), GridProduckLookupCallback)
                    {
                        txYear = _rvView.curCard.yearTxt,
                        txProduct = Util.noNull(_rvView.curCard.product),
                        txSerie = Util.noNull(_rvView.curCard.serie),
                        Owner = this
                    }.Show();
                }
                else
                {
                    if (colFrom == 11 || colFrom == 12)//price
                    {
                        if (v == lm.GetAppText("CPcPr"))//percentage
                        {
                            ChangePrices(colFrom, rowFrom, rowTo, true);
                            DetectProblems(rowFrom, rowTo);
                            return;
                        }
                        else if (v == lm.GetAppText("CMntPr"))//money
                        {
                            ChangePrices(colFrom, rowFrom, rowTo, false);
                            DetectProblems(rowFrom, rowTo);
                            return;
                        }
                    }
                    else if (colFrom == 13)//diaglog
                    {
                        if (v == lm.GetAppText("CBugRep") || v == lm.GetAppText("CSugDet"))
                        {
                            ValrovexUIHelper.MsgBoxWarn(lm.GetAppText("NotAvail"));
                            return;
                        }
                    }

                    //common paste
                    for (int i = rowFrom; i <= rowTo; i++)
                    {
                        if (!gridCards.Rows[i].ReadOnly)
                        {
                            GridUndoElem uElem = new GridUndoElem(
                                            (int)gridCards[1, i].Value,
                                            colFrom, gridCards[colFrom, i].Value);
                            _undoMan.AddUndoElem(uElem);
                            gridCards[colFrom, i].Value = v;
                        }
                    }
                }

                DetectProblems(rowFrom, rowTo);
            }
        }


        /// <summary>
        /// Applies a percentage or a fixed amount to each editable selected row whose suggested
        /// price is above zero, and writes the result into the chosen column. For example, 80
        /// percent of 10.00 gives 8.00. An amount of -15 on 10.00 gives -5, which is raised to the
        /// 0.01 floor. Cancelling the dialog changes nothing.
        /// </summary>
        private void ChangePrices(int colFrom,int rowFrom, int rowTo, bool Percentage)
        {
            var dlg = new PriceChange(Percentage);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                double pcPrice = dlg.value();
                for (int i = rowFrom; i <= rowTo; i++)
                {
                    if (!gridCards.Rows[i].ReadOnly)
                    {
                        int cardIndex = (int)gridCards[1, i].Value;
                        if (_cards[cardIndex].PriceSuggested > 0)
                        {
                            double newPrice = Percentage?
                            _cards[cardIndex].PriceSuggested * pcPrice / 100 :
                            _cards[cardIndex].PriceSuggested + pcPrice;

                            if (newPrice < 0.01) newPrice = 0.01;

                            GridUndoElem uElem = new GridUndoElem(cardIndex, colFrom, gridCards[colFrom, i].Value);
                            _undoMan.AddUndoElem(uElem);

                            gridCards[colFrom, i].Value = newPrice;
                        }
                    }
                }
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Full check used by Save: it collects problems into a report instead of colouring rows.
        /// It returns true when the save must stop. That happens when a status change was refused,
        /// or when the report opened with Save set was cancelled. When nothing is found and Save is
        /// false, it shows a no-problem message instead.
        /// </summary>
        private bool DetectProblemsWithReport(int rowFrom, int rowTo, bool Save)
        {
            List<CardEditReportElem> reportList = new List<CardEditReportElem>();
            bool ret;
            bool canceled = false;
            List<int[]> titleCheckList = new List<int[]>();

            for (int rowIndex = rowFrom; rowIndex <= rowTo; rowIndex++)
            {
                int cardIndex = (int)gridCards[1, rowIndex].Value;

                if (_cards[cardIndex].modified)
                { 
                    // ChangeCardStatus can return false with a reason, which blocks saving. It can
                    // also return true with a reason, which is only a warning.
                    ret = _mcMain.CardRules.ChangeCardStatus(_cards[cardIndex], out string reason, false);

                    if (!string.IsNullOrEmpty(reason))
                    {
                        if (!ret && _curCardIndex == cardIndex)
                            kEditDetails1.UpdateSpecificField(10);
                        var repElem = new CardEditReportElem(
                        cardIndex, rowIndex + 1,
                        _cards[cardIndex].Title(),
                        reason);
                        reportList.Add(repElem);
                    }

                    if (!ret)
                        canceled = true;
                    else if (CardStatuses.IsEBay(_cards[cardIndex].SaleStatus) && !CardStatuses.IsEBay(_cards[cardIndex].ActualSaleStatus))
                        titleCheckList.Add(new int[] { cardIndex, rowIndex });
                }

                // In administrator mode, a description not known as a whole is split on the name
                // separators, and each part is checked. For example, with parts "A" and "B" both
                // known, "A / B" passes, while one unknown part reports the description.
                if (_IsAdmin && ValMan != null && !string.IsNullOrEmpty(_cards[cardIndex].category) && !string.IsNullOrEmpty(_cards[cardIndex].description) && !ValMan.contains(_cards[cardIndex].category, _cards[cardIndex].description))
                {
                    bool predefined = true; //check each name because a description like "name1 / name2" is valid
                    string[] names = _cards[cardIndex].description.Split(ValrovexConst.NAMESEPARATORS,System.StringSplitOptions.RemoveEmptyEntries);
                    for(int i=0;names!=null && i<names.Length;i++)
                    {
                        predefined = ValMan.contains(_cards[cardIndex].category, names[i].Trim());
                        if (!predefined) break;
                    }
                    if(!predefined)
                    { 
                        var repElem = new CardEditReportElem(
                        cardIndex, rowIndex + 1,
                        _cards[cardIndex].Title(),
                        "Description à valider: " + _cards[cardIndex].description);
                        reportList.Add(repElem);
                    }
                }
            }

            //E_BAY Duplicated check on Title
            if (titleCheckList.Count > 0)
            {
                var dbeTitlesHash = _mcMain.EBayDB.GetActiveTitlesCrc32(true);
                var ebaTitlesHash = new HashSet<uint>();

                var titleMan = new Valrovex.PelritixLib.EBTitleManager(_mcMain.KE.iniEbay);

                foreach (int[] cardpair in titleCheckList)
                {
                    Card card = _cards[cardpair[0]];
                        uint curCrc = titleMan.eBayTitleCrc32(card);
                        if ((dbeTitlesHash.Contains(curCrc)) || (ebaTitlesHash.Contains(curCrc)))
                        {
                            var repElem = new CardEditReportElem(
                                cardpair[0], cardpair[1] + 1,titleMan.eBayTitle(card),
                                lm.GetAppText("EBTitleDbl"));
                            reportList.Add(repElem);
                        }
                        else
                            ebaTitlesHash.Add(curCrc);
                }
            }

            if (reportList.Count > 0)
            {
                // The report can offer to proceed only when this is a save and no card was
                // refused.
                var cer = new CardEditReport(reportList, Save && !canceled);
                var dlgResult = cer.ShowDialog();
                cer.Dispose();

                if (Save && dlgResult == DialogResult.Cancel) canceled = true;// reset all transactions
            }
            else if (!Save)
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetCommonText("NoProblem"));

            return canceled;
        }

        /// <summary>
        /// Quick per-range check run after every edit. It only visits modified cards, and the row
        /// colour records the outcome. Red means the status change was refused, purple means
        /// accepted with a warning, blue means fine, and gray means fine but locked.
        /// </summary>
        private void DetectProblems(int rowFrom, int rowTo)
        {
            bool ret = false;
            EBTitleManager titleMan =null;

            for (int rowIndex = rowFrom; rowIndex <= rowTo; rowIndex++)
            {
                int cardIndex = (int)gridCards[1, rowIndex].Value;

                if (_cards[cardIndex].modified)
                {
                    ret = _mcMain.CardRules.ChangeCardStatus(_cards[cardIndex], out string reason, false);

                    // An unknown description only counts when the status rules gave no reason.
                    // Unlike the report, the description is not split into names here.
                    if (_IsAdmin && string.IsNullOrEmpty(reason) && ValMan != null && !string.IsNullOrEmpty(_cards[cardIndex].category) && !string.IsNullOrEmpty(_cards[cardIndex].description) && !ValMan.contains(_cards[cardIndex].category, _cards[cardIndex].description))
                            reason = "Description non reconnue";

                    //if ok check eBay
                    if (_mcMain.KE.Active && CardStatuses.IsEBay(_cards[cardIndex].SaleStatus)&& !CardStatuses.IsEBay(_cards[cardIndex].ActualSaleStatus)&&string.IsNullOrEmpty(reason))
                    {
                        // The title manager is created once per call and reused for every card in
                        // the range.
                        if (titleMan == null)
                            titleMan = new EBTitleManager(_mcMain.KE.iniEbay);

                        if (_mcMain.EBayDB.GetActiveTitlesCrc32(false).Contains(titleMan.eBayTitleCrc32(_cards[cardIndex])))
                            reason = LanguageManager.Instance.GetAppText("EBTitleDbl");
                    }

                    if (!string.IsNullOrEmpty(reason))
                    {
                        gridCards.Rows[rowIndex].DefaultCellStyle.ForeColor = ret ? Color.Purple : Color.Red;

                        if (!ret && _curCardIndex == cardIndex)
                            kEditDetails1.UpdateSpecificField(10);
                    }
                    else
                    {
                        // Cards awaiting documentation, sold or shipped are shown gray and made
                        // read-only. Rows with a problem keep their previous ReadOnly state.
                        gridCards.Rows[rowIndex].DefaultCellStyle.ForeColor = _cards[cardIndex].ActualSaleStatus == CardStatuses.ASK 
                            || _cards[cardIndex].SaleStatus == CardStatuses.SLD 
                            || _cards[cardIndex].SaleStatus == CardStatuses.SHP? Color.Gray : Color.Blue;

                        gridCards.Rows[rowIndex].ReadOnly = _cards[cardIndex].ActualSaleStatus == CardStatuses.ASK 
                            || _cards[cardIndex].SaleStatus == CardStatuses.SLD 
                            || _cards[cardIndex].SaleStatus == CardStatuses.SHP;
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation before discarding modified cards, but only when the user or the
        /// MDI parent closes the form. The form is activated first so the question appears over it.
        /// </summary>
        private void CardEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CardsWereModified())
            {
                if (e.CloseReason == CloseReason.UserClosing || e.CloseReason==CloseReason.MdiFormClosing)
                {
                    ((KMainForm)MdiParent).MakeActive(this);
                    if (Valrovex.PelritixUILib.ValrovexUIHelper.Question(lm.GetAppText("CCancelConf"), MessageBoxButtons.YesNo) == DialogResult.No)
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Reacts to any bound cell change, including those made by code, undo and paste. It marks
        /// the card modified, enables Save and mirrors the column into the details panel when it is
        /// the current card.
        /// </summary>
        private void gridCards_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == -1) return;

            int cardIndex = (int)gridCards[1, e.RowIndex].Value;
            //quick helper just if description is empty for automatic change 
            if (e.ColumnIndex == 8 && string.IsNullOrEmpty(_cards[cardIndex].description) && !string.IsNullOrEmpty(_cards[cardIndex].cardNumber))
            {
                string newDesc = FoundDescription(cardIndex);
                if (!String.IsNullOrEmpty(newDesc))
                    gridCards[9, e.RowIndex].Value = newDesc;
            }

            // A description on a fully identified card (number, product, non-zero year) is copied
            // to matching cards without a description. Only rows below this one are considered.
            if (e.ColumnIndex == 9 && !string.IsNullOrEmpty(_cards[cardIndex].description) && !string.IsNullOrEmpty(_cards[cardIndex].cardNumber) && !string.IsNullOrEmpty(_cards[cardIndex].product) && _cards[cardIndex].year != 0)
            {
                ApplyToSimilarCards(e.RowIndex + 1, cardIndex);
            }

            _cards[cardIndex].modified = true;
            BtnSave.Enabled = true;

            if (cardIndex == _curCardIndex) //also update all columns from current card
                kEditDetails1.UpdateSpecificField(e.ColumnIndex);

            int colndx = e.ColumnIndex;

            // These columns feed BasicDocumentation, so a change can move the status between
            // documented and undocumented states.
            if (colndx == 2 || colndx == 3 || colndx == 5 || colndx == 9 || colndx == 4)//categ, quality, product, description, year change
            {
                if (AutoUpdateStatus(_cards[cardIndex]))
                {
                    if (cardIndex == _curCardIndex)
                        kEditDetails1.UpdateSpecificField(10);
                }
            }
        }
        /// <summary>
        /// Copies the current card's description to every later row whose card has no description
        /// and whose year, number, product, set and category all match loosely. It writes to the
        /// Card objects, not to grid cells, so these copies are not recorded for undo and do not
        /// raise CellValueChanged.
        /// </summary>
        private void ApplyToSimilarCards(int rowStart, int curIndex)
        {
            for (int rowIndex = rowStart; rowIndex < gridCards.RowCount; rowIndex++)
            {
                int cardIndex = (int)gridCards[1, rowIndex].Value;

                if (string.IsNullOrEmpty(_cards[cardIndex].description) &&
                    _cards[curIndex].year == _cards[cardIndex].year &&
                    Util.RelaxedEqualNoCase(_cards[curIndex].cardNumber, _cards[cardIndex].cardNumber) &&
                    Util.RelaxedEqualNoCase(_cards[curIndex].product, _cards[cardIndex].product) && 
                    Util.RelaxedEqualNoCase(_cards[curIndex].serie, _cards[cardIndex].serie) &&
                    Util.RelaxedEqualNoCase(_cards[curIndex].category, _cards[cardIndex].category))
                {
                    //is similar
                    _cards[cardIndex].description = _cards[curIndex].description;
                    _cards[cardIndex].modified = true;
                    AutoUpdateStatus(_cards[cardIndex]);
                }
            }
        }

        /// <summary>
        /// Returns the description of the first other card in list order with the same non-zero
        /// year, number, product, set and category, using loose matching. That card must also have
        /// a product and a description. Returns null when no such card exists.
        /// </summary>
        private string FoundDescription(int Index)
        {
            string ret = null;
            for (int i = 0; i < _cards.Count; i++)
            {
                if (i == Index) continue;
                if (_cards[i].year != 0 &&
                    _cards[i].year == _cards[Index].year &&
                    Util.RelaxedEqualNoCase(_cards[i].cardNumber, _cards[Index].cardNumber) &&
                    !String.IsNullOrEmpty(_cards[i].product) &&
                    !String.IsNullOrEmpty(_cards[i].description))
                {
                    if (Util.RelaxedEqualNoCase(_cards[i].product, _cards[Index].product) &&
                        Util.RelaxedEqualNoCase(_cards[i].serie, _cards[Index].serie) &&
                        Util.RelaxedEqualNoCase(_cards[i].category, _cards[Index].category))
                    {
                        ret = _cards[i].description;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Keeps the status in step with the documentation. DOC or ASK becomes RDY once the basic
        /// documentation is complete. RDY falls back to ASK for documenters or DOC otherwise when
        /// it is no longer complete. Returns whether the status changed, and returns false for
        /// null.
        /// </summary>
        private bool AutoUpdateStatus(Card c)
        {
            if (c == null) return false;
            bool ret = false;
            if ((c.SaleStatus == CardStatuses.DOC || c.SaleStatus == CardStatuses.ASK) && c.BasicDocumentation())
            {
                c.SaleStatus = CardStatuses.RDY;
                ret = true;
            }
            else if (c.SaleStatus == CardStatuses.RDY && !c.BasicDocumentation())
            {
                c.SaleStatus = _IsDocumenter ? CardStatuses.ASK : CardStatuses.DOC;
                ret = true;
            }
            return ret;
        }



        /// <summary>
        /// Clicking a header selects every cell of that column, so context-menu actions and paste
        /// then apply to all rows.
        /// </summary>
        private void gridCards_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            gridCards.ClearSelection();

            int colndx = e.ColumnIndex;

            for (int rowIndex = 0; rowIndex < gridCards.RowCount; rowIndex++)
                gridCards[colndx, rowIndex].Selected = true;
        }

        /// <summary>
        /// Writes the lookup's year, product and set (columns 4–6) into every editable row of the
        /// current selection. Three undo entries are recorded per row before any of the writes.
        /// Then it closes the lookup and rechecks the range.
        /// </summary>
        public void GridProduckLookupCallback(ProductLookup pl)
        {
            KDataGridViewHelper.getSelectedCellsFromToIndexes(gridCards, out int colFrom, out int colTo, out int rowFrom, out int rowTo);

            for (int i = rowFrom; i <= rowTo; i++)
            {
                if (!gridCards.Rows[i].ReadOnly)
                {
                    int cardIndex = (int)gridCards[1, i].Value;

                    GridUndoElem uElem = new GridUndoElem(
                                    cardIndex, 4, gridCards[4, i].Value);
                    _undoMan.AddUndoElem(uElem);
                    uElem = new GridUndoElem(
                                    cardIndex, 5, gridCards[5, i].Value);
                    _undoMan.AddUndoElem(uElem);
                    uElem = new GridUndoElem(
                                    cardIndex, 6, gridCards[6, i].Value);
                    _undoMan.AddUndoElem(uElem);

                    gridCards[4, i].Value = pl.txYear;
                    gridCards[5, i].Value = pl.txProduct;
                    gridCards[6, i].Value = pl.txSerie;
                }
            }
            pl.Close();
            DetectProblems(rowFrom, rowTo);
        }

        /// <summary>
        /// After binding, it numbers the row headers from 1 and locks rows whose cards await
        /// documentation or are sold or shipped. For cards currently listed on eBay, only the
        /// sold-price column (23) is locked.
        /// </summary>
        private void gridCards_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow row in gridCards.Rows)
            {
                row.HeaderCell.Value = (row.Index+1).ToString();

                int cardIndex = (int)gridCards[1, row.Index].Value;
                if (_cards[cardIndex].ActualSaleStatus == CardStatuses.ASK || _cards[cardIndex].SaleStatus == CardStatuses.SLD || _cards[cardIndex].SaleStatus == CardStatuses.SHP)
                {
                    row.ReadOnly = true;
                    row.DefaultCellStyle.ForeColor = Color.Gray;
                }

                if( _cards[cardIndex].ActualSaleStatus == CardStatuses.EBA || _cards[cardIndex].ActualSaleStatus == CardStatuses.EBF )
                {
                    gridCards[23, row.Index].ReadOnly=true;// soldprice
                }
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Commits the details panel into the current card first, so an edit not yet read back
        /// still counts as a modification.
        /// </summary>
        private bool CardsWereModified()
        {
            kEditDetails1.ReadFieldsUpdateCard(); //force current card

            bool cardsMustBeUpdated = false;
            foreach (Card c in _cards)//check
                if (c.modified)
                {
                    cardsMustBeUpdated = true;
                    break;
                }

            return cardsMustBeUpdated;
        }

        /// <summary>
        /// Commits pending edits, offers any new product sets, and runs the full problem report
        /// over all rows. Only if nothing stops it does it save. Documenters save locally and
        /// close. Administrators register new descriptions and save to the web. Other users confirm
        /// documentation and eBay actions, then save and close.
        /// </summary>
        private void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                kEditDetails1.ReadFieldsUpdateCard(); //force current card
                SaveNewSeries();
                int from = 0;
                int to = gridCards.Rows.Count - 1;
                if (!DetectProblemsWithReport(from, to, true))
                {
                    if (_IsDocumenter)
                    {
                        if (_IsAdmin)
                        {
                            SaveNewDescriptions();
                            if (_AdminLocalDB)
                                SaveDocumenterCards();
                                // Runs for every administrator save, whether or not the local save
                                // above ran. It closes the form itself only when the web save
                                // fully succeeds.
                                SaveAdministratorCards();//save to WEB only current
                        }
                        else
                        {
                            SaveDocumenterCards();//save to local DB
                            this.Close();
                        }
                    }
                    else
                    {
                        if (DocumentationAskedOk() && EbayAskedOk())
                        {
                            SaveCards();//save to local DB to WEB
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes modified cards in one local transaction. For non-administrators it then stores
        /// the count of documented cards for the group. The count covers every card in the batch
        /// whose status is neither DOC nor ASK, not only the modified ones.
        /// </summary>
        private void SaveDocumenterCards()
        {
            int snndocced = 0;
            using (var trans = _dbMan.GetTransaction())
            {
                foreach (Card c in _cards)
                {
                    if (c.modified)
                    {
                        _dbMan.kdbCards.UpdateDocumenterCard(c, trans);
                        if (_IsAdmin)
                            c.modified = true;//for web saving
                    }
                        


                    if (c.SaleStatus != CardStatuses.DOC && c.SaleStatus != CardStatuses.ASK)
                        snndocced++;
                }
                _dbMan.EndTransaction(trans);
            }

            if (!_IsAdmin)
            {
                _dbMan.kdbDocGroups.UpdateDocCnt(_DocumenterGroupId, snndocced);
                ((KMainForm)MdiParent).UpdateGroupDocCnt(_DocumenterGroupId, snndocced);
            }
        }

        /// <summary>
        /// Sends the modified cards to the web in one batch. Partial success is possible, so only
        /// cards not listed in `failed` lose their modified flag. On failure the grid is refreshed
        /// and the last error is shown, and the form stays open with the failed cards still
        /// modified.
        /// </summary>
        private void SaveAdministratorCards()
        {
            var webCards = new List<CommLib.WebCard>();
            foreach (Card c in _cards)
            {
                if (c.modified)
                {
                    webCards.Add(new CommLib.WebCard(c,_mcMain.km.Categs));
                }
            }

            if (webCards.Count > 0)
            {
                List<Guid> failed = new List<Guid>();
                bool ret = _mcMain.wrt.SaveCardsBatch(webCards, ref failed); //partial success is possible

                foreach (Card c in _cards)
                {
                    if (c.modified && !failed.Contains(c.guid))
                        c.modified = false;
                }

               if(!ret)
               {
                    gridCards.Refresh();
                    ValrovexUIHelper.MsgBoxWarn(_mcMain.wrt.GetLastError);
               }
                else
                { 
                    ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetCommonText("CardSaved"));
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Collects the year/product/set strings of modified cards per list category. It asks once
        /// about any sets the products manager reports as new, then commits them on Yes or clears
        /// the collected list on No.
        /// </summary>
        private void SaveNewSeries()
        {
            foreach (Card c in _cards)
            {
                if (c.modified)
                {
                    string Tab = c.YearTabProTabSerie();
                    if (Tab != null)
                        _mcMain.ProductsMan.AutoUpdateDicAccumulate(_mcMain.km.Categs.GetKListCateg(c.category), Tab);
                }
            }

            string[] newProducts = _mcMain.ProductsMan.AutomaticUpdateGetNewSeries();
            if (newProducts.Length > 0)
            {
                var sb = new StringBuilder();
                if (newProducts.Length == 1)
                { 
                    sb.AppendLine(newProducts[0]).AppendLine();
                    sb.Append(LanguageManager.Instance.GetAppText("NewSet"));
                }
                else
                {
                    sb.Append(LanguageManager.Instance.GetAppText("NewSets")).AppendLine();
                    foreach (string s in newProducts)
                    {
                        sb.AppendLine(s);
                    }
                }

                if (ValrovexUIHelper.Question(sb.ToString(), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    _mcMain.ProductsMan.AutoUpdateDicUpdate();
                }
                else
                {
                    _mcMain.ProductsMan.AutoUpdateDicClear();
                }
            }
        }

        /// <summary>
        /// Collects description names unknown to the validator, with keys of the form
        /// category|lowercased name. Case variants within one category therefore appear once. A
        /// sorted list keeps the dialog order stable, so the selected indexes can be mapped back
        /// with ElementAt and the category read from before the bar.
        /// </summary>
        private void SaveNewDescriptions()
        {
            var news = new System.Collections.Generic.SortedList<string, string>();//key-> category(value)/description , value-> list item view

            foreach (var c in _cards)
            {
                if (!string.IsNullOrEmpty(c.category) && !string.IsNullOrEmpty(c.description) && !ValMan.contains(c.category, c.description))
                {
                    string[] descs = c.description.Split(ValrovexConst.NAMESEPARATORS, StringSplitOptions.RemoveEmptyEntries);
                    for (int di = 0; descs != null && di < descs.Length; di++)
                    {
                        string desc = descs[di].Trim();
                        if (!ValMan.contains(c.category, desc))
                        {
                            string key = c.category + "|" + desc.ToLowerInvariant();
                            if (!news.ContainsKey(key))
                            {
                                news.Add(key, desc);
                            }
                        }
                    }
                }
            }

            if (news.Count > 0)// show and ask for another option
            {
                var dlg = new GenericCheckedList(news);
                if (dlg.ShowDialog() == DialogResult.Yes)
                {
                    foreach (var si in dlg.selecteds)
                    {
                        var kv = news.ElementAt(si);
                        string[] s = kv.Key.Split('|');
                        ValMan.Add(s[0], kv.Value);
                    }
                }
                dlg.Dispose();
            }
        }

        /// <summary>
        /// Saves every modified card to the local and shared databases inside two nested
        /// transactions. New documentation requests with a valid category are gathered for
        /// publishing. Those with an invalid category fall back to their actual status but are
        /// still saved. Pro sellers then transfer cards, and document groups are created for the
        /// gathered requests.
        /// </summary>
        private void SaveCards()
        {
            bool cardsMustBePublish = false;
            var cardsToPublish = new List<Card>();
            using (var transactionWeb = _mcMain.commDbMan.GetTransaction())
            {
                using (var transaction = _dbMan.GetTransaction())
                {
                    if(!MCHelpers.IsValidCategories(_cards))
                        ValrovexUIHelper.MsgBoxError(string.Format(lm.GetCommonText("IsNotValidCategories")));

                    foreach (Card c in _cards)
                    {
                        if (c.modified)
                        {
                            if (c.ActualSaleStatus != CardStatuses.ASK && c.SaleStatus == CardStatuses.ASK)
                            {
                                //new documentation request correct category
                                if (MCHelpers.IsValidCategory(c.category))
                                    cardsToPublish.Add(c);
                                else
                                {
                                    //shown a modal error msg before save all to lcoal db
                                    c.SaleStatus = c.ActualSaleStatus;
                                    if (kEditDetails1.card == c)
                                        kEditDetails1.card.SaleStatus = c.ActualSaleStatus;
                                }
                                
                                _dbMan.kdbCards.UpdateCardInfos(c, true, transaction, transactionWeb);
                                cardsMustBePublish = true;
                            }
                            else if (_dbMan.kdbCards.UpdateCardInfos(c, true, transaction, transactionWeb))
                                cardsMustBePublish = true;
                        }
                    }
                    _dbMan.EndTransaction(transaction);
                    _mcMain.commDbMan.EndTransaction(transactionWeb);
                }
            }

            if (cardsMustBePublish && MCHelpers.IsProProduct(_mcMain.seller))
                _mcMain.CardsToTransfer();

            if (cardsToPublish.Count > 0)
            {
                _mcMain.CreateDocGroups(cardsToPublish, _QRCodeDefinesSerie, _forwardInfo);
                
                // The activity entry is written only when the seller's StoreValid has every
                // StepStoreValid flag set.
                if (Enum.GetValues(typeof(StepStoreValid)).Cast<StepStoreValid>().All(v => _mcMain.seller.StoreValid.HasFlag(v)))
                    _mcMain.commDbMan.AddActivity(new ActivityModel()
                    {
                        LogKey = ActivityLogKeys.DOCCARDS,
                        LogValue = cardsToPublish.Count.ToString(),
                        Details = ""
                    });
            }

            _mcMain.CardsWhereUpdated(false);//update top documentation counter
        }

        /// <summary>
        /// Edits the current card's status in a modal dialog. On OK, the card is assigned to itself
        /// so the panel's card setter runs again. Save is enabled, and editing is re-gated outside
        /// documenter mode, here using only the actual status.
        /// </summary>
        private void kEditDetails1_StatusButtonClicked(object sender, EventArgs e)
        {
            kEditDetails1.ReadFieldsUpdateCard();
            var dlg = new OneCardStatus(_mcMain, kEditDetails1.card, false);
            DialogResult res = dlg.ShowDialog();
            dlg.Dispose();

            if (res == DialogResult.OK)
            {
                kEditDetails1.card = kEditDetails1.card;
                BtnSave.Enabled = true;

                if (!_IsDocumenter)
                    kEditDetails1.EditEnabled = kEditDetails1.card.ActualSaleStatus != CardStatuses.ASK
                                             && kEditDetails1.card.ActualSaleStatus != CardStatuses.SLD 
                                             && kEditDetails1.card.ActualSaleStatus != CardStatuses.SHP;

                gridCards.Refresh();
            }
        }
        
        /// <summary>
        /// A details-panel field changed. The control's Tag holds a prefix character followed by
        /// the grid column number. The old grid value is recorded for undo, the change may be
        /// offered to all rows, and the new value is written to the grid, which raises
        /// CellValueChanged.
        /// </summary>
        private void kEditDetails1_FieldChanged(object sender, EventArgs e)
        {
            Control ctrl = (Control)sender;
            int colndx = Util.Parse(((string)ctrl.Tag).Substring(1));

            // Column 24 is skipped entirely, so no undo entry or grid write happens for it.
            if (colndx == 24) //ignored cols
                return;

            //undo management
            int rownr = _undoMan.FindGridRowFromIndex(_curCardIndex);
            GridUndoElem uElem = new GridUndoElem(
                        _curCardIndex, colndx, gridCards[colndx, rownr].Value);
            _undoMan.AddUndoElem(uElem);


            verifyCommonInfosChange(colndx, ctrl.Text);//apply on all cards if necessary

            //new value
            if (ctrl is CheckBox)
            {
                CheckBox chk = (CheckBox)ctrl;
                gridCards[colndx, rownr].Value = chk.Checked;
            }
            else if (colndx == 17)//serial number special case
                gridCards[colndx, rownr].Value = kEditDetails1.card.serialNumbered;
            else
                gridCards[colndx, rownr].Value = ctrl.Text;



            DetectProblems(rownr, rownr);
        }

        //this patch enables the documenter do repetitive work without having to tell the admin everything verbosely
        private void verifyCommonInfosChange(int col, string newValue)
        {
            if (_qrCodeInstructions != null)
            {
                if ((col == 4 && _qrCodeInstructions.SameYear) ||
                    (col == 5 && _qrCodeInstructions.SameProduct) ||
                    (col == 6 && _qrCodeInstructions.SameSet) ||
                    (col == 9 && _qrCodeInstructions.SameDescription))
                {
                    if (ValrovexUIHelper.Question(LanguageManager.Instance.GetAppText("QrCodeField"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        ChangeAllValuesOfColunms(col, newValue);
                    }
                }
            }
        }

        /// <summary>
        /// Writes `newValue` into column `col` of every editable row whose value differs, recording
        /// each old value for undo. It then rechecks every row. The cells are read as strings, so
        /// this suits the text columns passed by verifyCommonInfosChange.
        /// </summary>
        private void ChangeAllValuesOfColunms(int col, string newValue)
        {
            for (int rownr = 0; rownr < gridCards.RowCount; rownr++)
            {
                if(!gridCards.Rows[rownr].ReadOnly)
                {
                    string oldValue = (string)gridCards[col, rownr].Value;

                    if (newValue != oldValue)
                    { 
                        GridUndoElem uElem = new GridUndoElem(
                                        (int)gridCards[1, rownr].Value, col, oldValue);
                        _undoMan.AddUndoElem(uElem);

                        gridCards[col, rownr].Value = newValue;
                    }
                }
            }
            DetectProblems(0, gridCards.RowCount - 1);
        }

        private void gridCards_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            _oldCellValue = gridCards[e.ColumnIndex, e.RowIndex].Value;
        }

        /// <summary>
        /// Records an undo entry only when the cell value changed since CellBeginEdit, comparing
        /// booleans by value. In every case it rechecks the row.
        /// </summary>
        private void gridCards_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bool mustAdd = false;
            if (_oldCellValue is bool)
            {
                if ((bool)_oldCellValue != (bool)gridCards[e.ColumnIndex, e.RowIndex].Value)
                    mustAdd = true;
            }
            else if (_oldCellValue != gridCards[e.ColumnIndex, e.RowIndex].Value)
                mustAdd = true;

            if (mustAdd)
            {
                // A two-digit year goes to this century when it is at most the current year's last
                // two digits, and to the previous century otherwise. For example, 05 becomes 2005
                // once the current year ends in 05 or later, while 99 becomes 1999 unless the
                // current year ends in 99. The cell turns red outside the MinYear–NextYear range.
                if (e.ColumnIndex == 4)//zero padding double for year year 99 means 1999, 00 mean 2000
                {
                    string tx = (string)gridCards[e.ColumnIndex, e.RowIndex].Value;
                    int year = Util.Parse(tx);
                    if (tx.Trim().Length == 2)
                    {
                        if (year <= DateTime.Now.Year % 100)//up to the current year belongs to this century
                            year += 2000;
                        else
                            year += 1900;
                        gridCards[e.ColumnIndex, e.RowIndex].Value = year.ToString();
                    }

                    gridCards.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.ForeColor = (year >= ValrovexMain.MinYear && year <= ValrovexMain.NextYear) ? Color.Blue : Color.Red;
                }

                GridUndoElem uElem = new GridUndoElem(
                                (int)gridCards[1, e.RowIndex].Value, e.ColumnIndex, _oldCellValue);
                _undoMan.AddUndoElem(uElem);

                string value = "";
                if (gridCards[e.ColumnIndex, e.RowIndex].Value != null) value = gridCards[e.ColumnIndex, e.RowIndex].Value.ToString();
                verifyCommonInfosChange(e.ColumnIndex, value);
            }
            DetectProblems(e.RowIndex, e.RowIndex);
        }

        /// <summary>
        /// Grid clipboard shortcuts. Ctrl+C copies, Ctrl+V pastes, and Ctrl+X copies then clears.
        /// Delete clears the selection. Combinations with Shift are ignored, and errors are logged.
        /// </summary>
        private void gridCards_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control && !e.Shift)
                {
                    if (e.KeyCode == Keys.C)
                    {
                        Clipboard.SetDataObject(gridCards.GetClipboardContent());
                        e.Handled = true;
                    }
                    else if (e.KeyCode == Keys.V)
                    {
                        PasteClipBoard();
                    }
                    else if (e.KeyCode == Keys.X)
                    {
                        Clipboard.SetDataObject(gridCards.GetClipboardContent());
                        DeleteGridSelection();
                    }
                }
                else if (e.KeyCode == Keys.Delete && !e.Shift && !e.Control)
                {
                    DeleteGridSelection();
                }
            }
            catch (Exception xc)
            {
                log.Error("gridCards KeyDown Error", xc);
            }
        }

        /// <summary>
        /// Clears the selected cells in editable rows, recording each old value for undo.
        /// Documenters can clear only columns 4–9. Other users can clear any column except
        /// database, Index, category, quality and status (0, 1, 2, 3 and 10).
        /// </summary>
        private void DeleteGridSelection()
        {
            try
            {
                KDataGridViewHelper.getSelectedCellsFromToIndexes(gridCards, out int colFrom, out int colTo, out int rowFrom, out int rowTo);

                int[] cols = new int[] { 0, 1, 2, 10, 3 };
                for (int rowIndex = rowFrom; rowIndex <= rowTo; rowIndex++)
                {
                    if (!gridCards.Rows[rowIndex].ReadOnly)
                    {
                        int cardIndex = (int)gridCards[1, rowIndex].Value;
                        //!read only colunms
                        for (int colIndex = colFrom; colIndex <= colTo; colIndex++)
                        {
                            if ((!_IsDocumenter && !cols.Contains(colIndex)) || (colIndex >= 4 && colIndex <= 9))
                            {
                                GridUndoElem uElem = new GridUndoElem(
                                                cardIndex, colIndex, gridCards[colIndex, rowIndex].Value);
                                _undoMan.AddUndoElem(uElem);
                                gridCards[colIndex, rowIndex].Value = null;
                            }
                        }
                    }
                }
                DetectProblems(rowFrom, rowTo);
            }
            catch (Exception e)
            {
                log.Error("DeleteGridSelection Error", e);
            }
        }

        /// <summary>
        /// Pastes tab-separated clipboard text starting at the top-left selected cell. Several
        /// lines fill successive rows, capped at the grid end. A single line is repeated into every
        /// selected row. For example, "A\tB" pasted over three rows starting at column 5 fills
        /// columns 5 and 6 of each row.
        /// </summary>
        private void PasteClipBoard()
        {
            try
            {
                KDataGridViewHelper.getSelectedCellsFromToIndexes(gridCards, out int colFrom, out int colTo, out int rowFrom, out int rowTo);
                string[] lines = Clipboard.GetText().Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);
                string[] fwdTab = lines[0].Split(new char[] { '\t' });

                //fix gridsize
                colTo = Math.Min(gridCards.Columns.Count - 1, colFrom + fwdTab.Length - 1);

                bool headerMode = false;//avoids exception at copy & paste from other cards
                if (lines.Length == 1)
                    headerMode = true;
                else
                    rowTo = Math.Min(gridCards.Rows.Count - 1, rowFrom + lines.Length - 1);

                for (int rowIndex = rowFrom; rowIndex <= rowTo; rowIndex++)
                {
                    if (rowIndex != rowFrom)
                        fwdTab = lines[headerMode ? 0 : rowIndex - rowFrom].Split(new char[] { '\t' });

                    int cardIndex = (int)gridCards[1, rowIndex].Value;

                    //!read only colunms
                    for (int colIndex = colFrom; colIndex <= colTo; colIndex++)
                    {
                        string val = null;
                        if (colIndex - colFrom < fwdTab.Length)
                            val = fwdTab[colIndex - colFrom].Trim();

                        if (val != null)
                        {
                            bool okWrite = false;
                            if (_IsDocumenter)
                                okWrite = ColunmEditable(colIndex);
                            else
                            {
                                switch (colIndex)
                                {
                                    case 0:
                                    case 1:
                                        break;
                                    // Outside documenter mode, a category is accepted only if it
                                    // resolves to a known category code, and quality only as A–D.
                                    // Columns 25 and higher are never written.
                                    case 2://category->machine category
                                        if (_mcMain.km.Categs.GetCodeFromName(val) != null)
                                            okWrite = true;
                                        break;
                                    case 3: //quality
                                        if (val == "A" || val == "B" || val == "C" || val == "D")
                                            okWrite = true;
                                        break;
                                    case 10://Status
                                        okWrite = true;
                                        break;
                                    default:
                                        if (colIndex < 25)
                                            okWrite = true;
                                        break;
                                }
                            }

                            if (okWrite && !gridCards.Rows[rowIndex].ReadOnly)
                            {
                                GridUndoElem uElem = new GridUndoElem(
                                                    cardIndex, colIndex, gridCards[colIndex, rowIndex].Value);
                                _undoMan.AddUndoElem(uElem);
                                if (colIndex == 14 || colIndex == 15)
                                {
                                    // The two boolean columns become true only for the text
                                    // "TRUE", ignoring case. Money columns are cleaned through
                                    // Util.MoneyClean before being stored.
                                    gridCards[colIndex, rowIndex].Value = (val.ToUpper() == "TRUE") ? true : false;
                                }
                                else if (colIndex == 11 || colIndex == 13 || colIndex == 12) //money columns
                                    gridCards[colIndex, rowIndex].Value = Util.MoneyClean(val);
                                else
                                    gridCards[colIndex, rowIndex].Value = val;
                            }
                        } 
                    }
                }
                DetectProblems(rowFrom, rowTo);
            }
            catch (Exception e)
            {
                log.Error("PasteClipBoard", e);
            }
        }

        /// <summary>
        /// With KeyPreview on, the form sees these keys first. F3 moves to the next row and
        /// Shift+F3 to the previous one, keeping the column and stopping at the ends. F5–F8 rotate
        /// an image.
        /// </summary>
        private void CardEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F3 && e.Modifiers == Keys.Shift && _curRowIndex > 0)
            {
                gridCards.CurrentCell =
                            gridCards.Rows[_curRowIndex - 1]
                                .Cells[gridCards.CurrentCell.ColumnIndex];
            }
            else if (e.KeyCode == Keys.F3 && e.Modifiers != Keys.Shift && _curRowIndex < gridCards.Rows.Count - 1)
            {
                gridCards.CurrentCell =
                            gridCards.Rows[_curRowIndex + 1].
                                Cells[gridCards.CurrentCell.ColumnIndex];
            }
            else if (e.KeyCode == Keys.F5 || e.KeyCode == Keys.F6 || e.KeyCode == Keys.F7 || e.KeyCode == Keys.F8)
            {
                RotateCardFromKbd(e.KeyCode);
            }
        }

        /// <summary>
        /// F5 and F6 rotate the front image by -90 and 90 degrees, and F7 and F8 do the same for
        /// the back.
        /// </summary>
        private void RotateCardFromKbd(Keys key)
        {
            switch (key)
            {
                case Keys.F5: _rvView.RotateImage(true, -90); break;
                case Keys.F6: _rvView.RotateImage(true, 90); break;
                case Keys.F7: _rvView.RotateImage(false, -90); break;
                case Keys.F8: _rvView.RotateImage(false, 90); break;
            }
        }

        private void CardEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Counts cards newly moved to ASK. Cards with year and product defined count as
        /// documentation requests, and the rest as products to document. If there are any, a dialog
        /// shows the counts. Cancel there returns false, which stops the save.
        /// </summary>
        private bool DocumentationAskedOk()
        {
            int nDocAsk = 0;
            _NbProductsToDocument = 0;
            foreach (Card card in _cards)
                if (card.ActualSaleStatus != CardStatuses.ASK && card.SaleStatus == CardStatuses.ASK)
                {
                    if (card.YearProductAreDefined())
                        nDocAsk++;
                    else
                        _NbProductsToDocument++;
                }

            if (nDocAsk + _NbProductsToDocument > 0)
            {
                var dlg = new DemandeKDS(_mcMain,nDocAsk,_NbProductsToDocument,_cards);
                DialogResult res = dlg.ShowDialog();
                dlg.Dispose();

                if(res== DialogResult.Cancel) 
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Confirms eBay actions before a normal save. Returns false, and stops the save, if the
        /// user cancels ending listings or the listing options.
        /// </summary>
        private bool EbayAskedOk()
        {
            int cardsNotInTrash = 0;
            var curTitles = new List<Card>();
            var ending = new List<Card>();

            foreach (Card c in _cards)
                if (c.modified)
                {
                    if (CardStatuses.IsEBay(c.SaleStatus))
                    {
                        cardsNotInTrash++;
                        curTitles.Add(c);
                    }

                    // Counts modified cards leaving a fixed-price or auction listing status. The
                    // user confirms ending those listings before anything is saved; their REMOVE
                    // tasks are queued once nothing more can cancel the save.
                    if ((c.ActualSaleStatus == CardStatuses.EBF && c.SaleStatus != CardStatuses.EBF)
                        || (c.ActualSaleStatus == CardStatuses.EBA && c.SaleStatus != CardStatuses.EBA))
                        ending.Add(c);
                }

            if (ending.Count > 0
                && ValrovexUIHelper.Question(string.Format(lm.GetAppText("EBDelList"),ending.Count), MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                return false;

            // Cards in an eBay status go through the listing-options step. The status field is
            // then refreshed because that step can change it.
            if (cardsNotInTrash > 0)
            {
                var ebayDatas = _mcMain.EBayDB.GetEbayData(curTitles);
                if (!eBayHelpers.ListWithEbayOptions(_mcMain, ebayDatas))
                    return false;

                kEditDetails1.UpdateSpecificField(10);//10->statut champ
            }
            // These REMOVE tasks are queued only after both confirmations, because every return
            // false above comes first.
            foreach (Card c in ending)
                _mcMain.EBayDB.UpsertEbayTask(c.guid, eBayTasksDef.REMOVE, null);
            return true;
        }

        /// <summary>
        /// Each row defines one grid column in display order: bound property, header, type ("t"
        /// text or "b" boolean), width and flags. A row's position is its column index, and all the
        /// numeric column checks in this form depend on that order.
        /// </summary>
        private string[,] GetNormalColumns() // !! rather belongs to helper
        {
            return new string[,]
            {
                { "guidTxt", "database", "t", "0", "o"},
                {"Index", "Index", "t", "0", "o"}, 
                {"category", lm.GetCommonText("Category"), "t", "70", "o" },
                {"quality", "Q", "t", "20" , "o"},
                {"yearTxt", lm.GetCommonText("Year"), "t", "40", "" },
                {"product", lm.GetCommonText("Product"), "t", "140", "" },
                {"serie", lm.GetCommonText("Set"), "t", "100", ""  },
                {"Team", lm.GetCommonText("Team"), "t", "100", ""  },
                {"cardNumber", "No.", "t", "40", "" },
                {"description", lm.GetCommonText("PlayDesc"), "t", "140", ""  },
                {"SaleStatus", lm.GetCommonText("Status"), "t", "50", "o"  },
                {"txtPriceBuyNow", lm.GetCommonText("SaleP"), "t", "60", "r" },
                {"txtPriceAuction", lm.GetCommonText("AuctP"), "t", "60", "r"  },
                {"txtPriceSuggested", lm.GetCommonText("Value$"), "t", "60", "r"  },
                {"rookie", "RC", "b", "30", "c"},
                {"handSigned", "AUT", "b", "30", "c"},
                {"memorabilia", lm.GetCommonText("Memor"), "t", "100", ""},
                {"serialNumbered", lm.GetCommonText("Serialn"), "t", "90", "" },
                {"special", lm.GetCommonText("Special"), "t", "100", ""},
                {"txtGrade", lm.GetCommonText("Grd"), "t", "32", "" },
                {"Grader", lm.GetCommonText("GrdCie"), "t", "40 ", "" },
                { "subTitle",lm.GetCommonText("SubTitle"), "t", "160",""},
                { "CSKU","SKU", "t", "160",""},
                { "SoldPrice","Sold Price", "t", "80","r"},
                { "AiDocumented","AI Doc", "b", "30","o"},
                { "ConfidenceLevel","AI Conf", "t", "60","o"},
                { "PriceLow","AI $Low", "t", "60","o"},
                { "PriceMed","AI $Med", "t", "60","o"},
                { "PriceHigh","AI $High", "t", "60","o"}

            };

        }
        /// <summary>
        /// Same columns and order as the normal set, so indexes match. It differs in hiding the
        /// three price columns and the subtitle with width 0, and in adding the "o" flag to the
        /// columns from rookie through grader.
        /// </summary>
        private string[,] GetDocumenterColumns()
        {
            return new string[,]
            {
                { "guidTxt", "database", "t", "0", "o"},
                {"Index", "Index", "t", "0", "o"}, 
                {"category", lm.GetCommonText("Category"), "t", "70", "o" },
                {"quality", "Q", "t", "20" , "o"},
                {"yearTxt", lm.GetCommonText("Year"), "t", "40", "" },
                {"product", lm.GetCommonText("Product"), "t", "140", "" },
                {"serie", lm.GetCommonText("Set"), "t", "100", ""  },
                {"Team", lm.GetCommonText("Team"), "t", "100", ""  },
                {"cardNumber", "No.", "t", "40", "" },
                {"description", lm.GetCommonText("PlayDesc"), "t", "140", ""  },
                {"SaleStatus", lm.GetCommonText("Status"), "t", "50", "o"  },
                {"txtPriceBuyNow", lm.GetCommonText("SaleP"), "t", "0", "r" },
                {"txtPriceAuction", lm.GetCommonText("AuctP"), "t", "0", "r"  },
                {"txtPriceSuggested", lm.GetCommonText("Value$"), "t", "0", "or"  },
                { "rookie", "RC", "b", "30", "o"},
                { "handSigned", "AUT", "b", "30", "o"},
                {"memorabilia", lm.GetCommonText("Memor"), "t", "100", "o"},
                { "serialNumbered", lm.GetCommonText("Serialn"), "t", "90", "o" },
                { "special", lm.GetCommonText("Special"), "t", "100", "o"},
                {"txtGrade", lm.GetCommonText("Grd"), "t", "32", "o" },
                {"Grader", lm.GetCommonText("GrdCie"), "t", "40", "o" },
                { "subTitle",lm.GetCommonText("SubTitle"), "t", "0",""},
                { "CSKU","SKU", "t", "160",""},
                { "SoldPrice","Sold Price", "t", "80","r"}, 
                { "AiDocumented","AI Doc", "b", "30","o"},
                { "ConfidenceLevel","AI Conf", "t", "60","o"},
                { "PriceLow","AI $Low", "t", "60","o"},
                { "PriceMed","AI $Med", "t", "60","o"},
                { "PriceHigh","AI $High", "t", "60","o"}
            };
        }

        /// <summary>
        /// Decides which columns get context-menu suggestions and, for documenters, which accept
        /// paste. Documenters get year, product, set, number and description. Other users get every
        /// column from category on.
        /// </summary>
        private bool ColunmEditable(int colNo)
        {
            if (_IsDocumenter)
                return colNo == 4 || colNo == 5 || colNo == 6 || colNo == 8 || colNo == 9;

            return colNo >= 2;
        }

        /// <summary>
        /// Sorts by the double-clicked column, choosing descending when the first row's value sorts
        /// before the last row's, and ascending otherwise. Columns 8, 11 and 12 are padded to 20
        /// characters before comparing. After sorting, the same row number holds another card, so
        /// the shown card is reloaded from the Index cell.
        /// </summary>
        private void gridCards_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int colndx = e.ColumnIndex;

            kEditDetails1.ReadFieldsUpdateCard(); //!force current card update


            ListSortDirection dir = ListSortDirection.Ascending;
            string fstVal = (gridCards[colndx, 0].Value ?? "").ToString();

            string lstVal = (gridCards[colndx, gridCards.Rows.Count - 1].Value ?? "").ToString();
            if (colndx == 8 || colndx==12 || colndx==11) //numeric fields
            {
                if (String.Compare(String.Format("{0,20}", fstVal), String.Format("{0,20}", lstVal)) < 0)
                    dir = ListSortDirection.Descending;
            }
            else
            {
                if (String.Compare(fstVal, lstVal) < 0)
                    dir = ListSortDirection.Descending;
            }
            
            gridCards.Sort(gridCards.Columns[colndx], dir);

            _curCardIndex = (int)gridCards[1, _curRowIndex].Value;
            _rvView.curCard = _cards[_curCardIndex];


            ShowCurCardFields();
        }

        /// <summary>
        /// Colours red every row whose card has both a category and a description and whose
        /// description, as a whole, is unknown to the validator.
        /// </summary>
        internal void ValidateDescriptions()
        {
            for (int rowIndex = 0; rowIndex < gridCards.RowCount; rowIndex++)
            {
                int cardIndex = (int)gridCards[1, rowIndex].Value;

                if (!string.IsNullOrEmpty(_cards[cardIndex].category) && !string.IsNullOrEmpty(_cards[cardIndex].description) && !ValMan.contains(_cards[cardIndex].category, _cards[cardIndex].description))
                {
                    gridCards.Rows[rowIndex].DefaultCellStyle.ForeColor = Color.Red;
                }
            }
        }

        /// <summary>
        /// Colours the first `rowCnt` rows red, capped at the grid's row count.
        /// </summary>
        internal void ValidateSetErrorRows(int rowCnt)
        {
            for (int rowIndex = 0; rowIndex < gridCards.RowCount && rowIndex < rowCnt; rowIndex++)
            {
                gridCards.Rows[rowIndex].DefaultCellStyle.ForeColor = Color.Red;
            }
        }

    

        /// <summary>
        /// When eBay is active, the active-title hashes are requested once and the result is
        /// discarded. The splitter is restored from the stored percentage. For example, 75 of a
        /// 631-pixel height gives 473. Any exception from a bad stored value is ignored.
        /// </summary>
        private void CardEdit_Load(object sender, EventArgs e)
        {
            if (_mcMain.KE.Active)
            {
                _mcMain.EBayDB.GetActiveTitlesCrc32(false);
            }

            try //avoid index outofbound if file modified externally
            {
                splitContainer1.SplitterDistance = (int)(0.01 * _mcMain.km.Ini.ReadInt(ResNames.I_WINDOW, "CardEditSplit", 75) * splitContainer1.Height);
            }
            catch { }
        }

        /// <summary>
        /// Exports the cards of the selected row range as one node of a simple export, shown in a
        /// modal dialog.
        /// </summary>
        private void ExportData()
        {
            var CurrentCardList = new List<Card>();

            KDataGridViewHelper.getSelectedCellsFromToIndexes(gridCards, out int colFrom, out int colTo, out int rowFrom, out int rowTo);

            for (int rowIndex = rowFrom; rowIndex <= rowTo; rowIndex++)
            {
                int cardIndex = (int)gridCards[1, rowIndex].Value;
                CurrentCardList.Add(_cards[cardIndex]);
            }

            var expModel = new LocationExportModel()
            {
                Nodes = new List<LocationExportNode>()
                {
                    new LocationExportNode()
                    {
                        Cards = CurrentCardList //all selected cards
                    }
                },
                IsSimpleExport= true
            };



            Export export = new Export(_mcMain, expModel);
            export.ShowDialog();
            export.Dispose();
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
        /// Lays out the form. The upper split panel holds a three-column table: front images at 50
        /// percent, back images at 50 percent, and a fixed 300-pixel details column. The lower
        /// panel holds the grid, buttons, QR banner and autocomplete list. Save starts disabled,
        /// and KeyPreview routes keys to the form first.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.kapVerso = new Valrovex.PelritixUILib.KActionPanel();
            this.cbZoomVerso = new System.Windows.Forms.ComboBox();
            this.imageBoxVerso = new Cyotek.Windows.Forms.ImageBox();
            this.kapRecto = new Valrovex.PelritixUILib.KActionPanel();
            this.cbZoomRecto = new System.Windows.Forms.ComboBox();
            this.imageBoxRecto = new Cyotek.Windows.Forms.ImageBox();
            this.kapCard = new Valrovex.PelritixUILib.KActionPanel();
            this.kEditDetails1 = new Valrovex.PelritixUILib.kEditDetails();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.kapGrid = new Valrovex.PelritixUILib.KActionPanel();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.lbQrCodeCommon = new System.Windows.Forms.Label();
            this.BtnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.BtnSave = new Valrovex.PelritixUILib.kFaButton();
            this.gridCards = new System.Windows.Forms.DataGridView();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.kapVerso.SuspendLayout();
            this.kapRecto.SuspendLayout();
            this.kapCard.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.kapGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCards)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel1.Controls.Add(this.kapVerso, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.kapRecto, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.kapCard, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1152, 479);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // kapVerso
            // 
            this.kapVerso.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.kapVerso.Controls.Add(this.cbZoomVerso);
            this.kapVerso.Controls.Add(this.imageBoxVerso);
            this.kapVerso.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapVerso.LabelHeight = 26;
            this.kapVerso.Location = new System.Drawing.Point(429, 3);
            this.kapVerso.Name = "kapVerso";
            this.kapVerso.Size = new System.Drawing.Size(420, 473);
            this.kapVerso.TabIndex = 1;
            this.kapVerso.Text = "Text";
            // 
            // cbZoomVerso
            // 
            this.cbZoomVerso.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbZoomVerso.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbZoomVerso.FormattingEnabled = true;
            this.cbZoomVerso.Items.AddRange(new object[] {
            "Fit",
            "Full",
            "200",
            "150",
            "100",
            "75",
            "50",
            "33",
            "25",
            "10"});
            this.cbZoomVerso.Location = new System.Drawing.Point(350, 32);
            this.cbZoomVerso.Margin = new System.Windows.Forms.Padding(0);
            this.cbZoomVerso.Name = "cbZoomVerso";
            this.cbZoomVerso.Size = new System.Drawing.Size(58, 21);
            this.cbZoomVerso.TabIndex = 1;
            this.cbZoomVerso.Text = "Fit";
            // 
            // imageBoxVerso
            // 
            this.imageBoxVerso.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imageBoxVerso.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.imageBoxVerso.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            this.imageBoxVerso.Location = new System.Drawing.Point(0, 25);
            this.imageBoxVerso.Margin = new System.Windows.Forms.Padding(0);
            this.imageBoxVerso.Name = "imageBoxVerso";
            this.imageBoxVerso.Size = new System.Drawing.Size(420, 448);
            this.imageBoxVerso.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Stretch;
            this.imageBoxVerso.TabIndex = 0;
            // 
            // kapRecto
            // 
            this.kapRecto.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.kapRecto.Controls.Add(this.cbZoomRecto);
            this.kapRecto.Controls.Add(this.imageBoxRecto);
            this.kapRecto.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapRecto.LabelHeight = 26;
            this.kapRecto.Location = new System.Drawing.Point(3, 3);
            this.kapRecto.Name = "kapRecto";
            this.kapRecto.Size = new System.Drawing.Size(420, 473);
            this.kapRecto.TabIndex = 0;
            this.kapRecto.Text = "Text";
            // 
            // cbZoomRecto
            // 
            this.cbZoomRecto.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.cbZoomRecto.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbZoomRecto.FormattingEnabled = true;
            this.cbZoomRecto.Items.AddRange(new object[] {
            "Fit",
            "Full",
            "200",
            "150",
            "100",
            "75",
            "50",
            "33",
            "25",
            "10"});
            this.cbZoomRecto.Location = new System.Drawing.Point(347, 32);
            this.cbZoomRecto.Margin = new System.Windows.Forms.Padding(0);
            this.cbZoomRecto.Name = "cbZoomRecto";
            this.cbZoomRecto.Size = new System.Drawing.Size(58, 21);
            this.cbZoomRecto.TabIndex = 1;
            this.cbZoomRecto.Text = "Fit";
            // 
            // imageBoxRecto
            // 
            this.imageBoxRecto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imageBoxRecto.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.imageBoxRecto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            this.imageBoxRecto.Location = new System.Drawing.Point(0, 25);
            this.imageBoxRecto.Margin = new System.Windows.Forms.Padding(0);
            this.imageBoxRecto.Name = "imageBoxRecto";
            this.imageBoxRecto.Size = new System.Drawing.Size(420, 448);
            this.imageBoxRecto.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Stretch;
            this.imageBoxRecto.TabIndex = 0;
            // 
            // kapCard
            // 
            this.kapCard.Controls.Add(this.kEditDetails1);
            this.kapCard.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapCard.LabelHeight = 26;
            this.kapCard.Location = new System.Drawing.Point(855, 3);
            this.kapCard.Name = "kapCard";
            this.kapCard.Size = new System.Drawing.Size(294, 473);
            this.kapCard.TabIndex = 2;
            this.kapCard.Text = "Text";
            // 
            // kEditDetails1
            // 
            this.kEditDetails1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kEditDetails1.AutoScroll = true;
            this.kEditDetails1.card = null;
            this.kEditDetails1.DocumenterMode = true;
            this.kEditDetails1.EditEnabled = true;
            this.kEditDetails1.Location = new System.Drawing.Point(1, 25);
            this.kEditDetails1.Name = "kEditDetails1";
            this.kEditDetails1.Size = new System.Drawing.Size(295, 449);
            this.kEditDetails1.TabIndex = 0;
            this.kEditDetails1.FieldChanged += new System.EventHandler(this.kEditDetails1_FieldChanged);
            this.kEditDetails1.StatusButtonClicked += new System.EventHandler(this.kEditDetails1_StatusButtonClicked);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splitContainer1.Panel2.Controls.Add(this.kapGrid);
            this.splitContainer1.Size = new System.Drawing.Size(1152, 631);
            this.splitContainer1.SplitterDistance = 479;
            this.splitContainer1.TabIndex = 1;
            // 
            // kapGrid
            // 
            this.kapGrid.Controls.Add(this.listBox1);
            this.kapGrid.Controls.Add(this.lbQrCodeCommon);
            this.kapGrid.Controls.Add(this.BtnCancel);
            this.kapGrid.Controls.Add(this.BtnSave);
            this.kapGrid.Controls.Add(this.gridCards);
            this.kapGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapGrid.LabelHeight = 36;
            this.kapGrid.Location = new System.Drawing.Point(0, 0);
            this.kapGrid.Name = "kapGrid";
            this.kapGrid.Size = new System.Drawing.Size(1152, 148);
            this.kapGrid.TabIndex = 32;
            this.kapGrid.Text = "Text";
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(470, 41);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(120, 95);
            this.listBox1.TabIndex = 27;
            // 
            // lbQrCodeCommon
            // 
            this.lbQrCodeCommon.BackColor = System.Drawing.Color.DarkOrange;
            this.lbQrCodeCommon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbQrCodeCommon.ForeColor = System.Drawing.Color.White;
            this.lbQrCodeCommon.Location = new System.Drawing.Point(21, 103);
            this.lbQrCodeCommon.Name = "lbQrCodeCommon";
            this.lbQrCodeCommon.Size = new System.Drawing.Size(425, 36);
            this.lbQrCodeCommon.TabIndex = 26;
            // 
            // BtnCancel
            // 
            this.BtnCancel.FaText = "\uF057";
            this.BtnCancel.Location = new System.Drawing.Point(234, 54);
            this.BtnCancel.Margin = new System.Windows.Forms.Padding(3, 2, 2, 0);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(212, 32);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Text = "@CancelClose";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnSave
            // 
            this.BtnSave.Enabled = false;
            this.BtnSave.FaText = "\uF058";
            this.BtnSave.Location = new System.Drawing.Point(21, 54);
            this.BtnSave.Margin = new System.Windows.Forms.Padding(3, 2, 2, 0);
            this.BtnSave.Name = "BtnSave";
            this.BtnSave.Size = new System.Drawing.Size(207, 32);
            this.BtnSave.TabIndex = 1;
            this.BtnSave.Text = "@SaveClose";
            this.BtnSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // gridCards
            // 
            this.gridCards.AllowUserToAddRows = false;
            this.gridCards.AllowUserToDeleteRows = false;
            this.gridCards.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridCards.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.gridCards.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridCards.Location = new System.Drawing.Point(0, 35);
            this.gridCards.Name = "gridCards";
            this.gridCards.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.gridCards.Size = new System.Drawing.Size(1152, 112);
            this.gridCards.TabIndex = 0;
            this.gridCards.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gridCards_CellBeginEdit);
            this.gridCards.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.gridCards_CellContextMenuStripNeeded);
            this.gridCards.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCards_CellEndEdit);
            this.gridCards.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridCards_ColumnHeaderMouseClick);
            this.gridCards.ColumnHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridCards_ColumnHeaderMouseDoubleClick);
            this.gridCards.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.gridCards_DataBindingComplete);
            this.gridCards.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridCards_RowEnter);
            this.gridCards.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridCards_KeyDown);
            // 
            // CardEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1152, 631);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "CardEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CardEdit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CardEdit_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CardEdit_FormClosed);
            this.Load += new System.EventHandler(this.CardEdit_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CardEdit_KeyDown);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CardEdit_KeyPress);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.kapVerso.ResumeLayout(false);
            this.kapVerso.PerformLayout();
            this.kapRecto.ResumeLayout(false);
            this.kapRecto.PerformLayout();
            this.kapCard.ResumeLayout(false);
            this.kapCard.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.kapGrid.ResumeLayout(false);
            this.kapGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCards)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
