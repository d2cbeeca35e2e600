/*
 * Lists paid, uncancelled, unshipped orders in a grid and lets the user act on the selected rows,
 * and also prints orders as invoices or packing slips. Each toolbar button in Shipping goes
 * through Actions_Click to a handler. Those handlers edit an order, open the sales report or the
 * archives, mark orders shipped, or group orders into numbered shipping plates for a Shipper
 * window. The main form's InvocesChanged event only sets a flag when another sender raises it, and
 * the grid reloads the next time this form is activated. CardsPrint drives a PrintDocument:
 * BeginPrint resets fonts and the position to the first card of the first order, and each
 * PrintPage draws a header plus as many card rows as fit before moving on to the next order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// Every handler casts MdiParent to KMainForm, so this form only works when it is shown as an
    /// MDI child of a KMainForm.
    /// </summary>
    public class Shipping : Form
    {
        MCMain _mcMain;
        /// <summary>
        /// The grid's data source; row indexes taken from the grid are used directly as indexes
        /// into this list, and the list is replaced on every refresh.
        /// </summary>
        SortableBindingList<Order> _bindedOrders;
        /// <summary>
        /// Set when another window reports invoice changes; Shipping_Activated reads it to reload
        /// the grid once and then clears it.
        /// </summary>
        bool _invoiceWhereChanged;

        private IContainer components = null;
        private DataGridView gridToShip;
        private KActionPanel kapFacture;
        private ToolTip toolTip1;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Actions_Click dispatches on the clicked button's Name, and its case labels match the
        /// first argument given to each ValrovexButton call here.
        /// </summary>
        public Shipping(MCMain mcMain) {
            _mcMain = mcMain;
            InitializeComponent();

            LanguageManager lman = LanguageManager.Instance;
            kapFacture.Text = lman.GetAppText("ShipInv");

            ValrovexUiUtil ku = new ValrovexUiUtil();
            Button btn = ku.ValrovexButton("Refresh", "\uF021", 26, 14);
            toolTip1.SetToolTip(btn, lman.GetCommonText("RefreshLst"));
            btn.Click += new System.EventHandler(this.Actions_Click);
            kapFacture.innerActionsPanel.Controls.Add(btn);

            // The Sales button is added only for sellers with a pro product; without it the
            // "Sales" case is never reached from this form.
            if (_mcMain.seller.webProducts.HaveProProduct()) {
                btn = ku.ValrovexButton("Sales", "\uF155", 26, 14);
                toolTip1.SetToolTip(btn, "Sales Report");
                btn.Click += new System.EventHandler(this.Actions_Click);
                kapFacture.innerActionsPanel.Controls.Add(btn);
            }

            btn = ku.ValrovexButton("EditInvoice", "\uE903", 26, 14);
            toolTip1.SetToolTip(btn, lman.GetAppText("EditInv"));
            btn.Click += new System.EventHandler(this.Actions_Click);
            kapFacture.innerActionsPanel.Controls.Add(btn);

            btn = ku.ValrovexButton("Archives", "\uF02D", 26, 14);
            toolTip1.SetToolTip(btn, lman.GetAppText("OArch"));
            btn.Click += new System.EventHandler(this.Actions_Click);
            kapFacture.innerActionsPanel.Controls.Add(btn);

            btn = ku.ValrovexButton("MarkShipped", "\uF0D1", 26, 14);
            toolTip1.SetToolTip(btn, lman.GetAppText("MarkShipped"));
            btn.Click += new System.EventHandler(this.Actions_Click);
            kapFacture.innerActionsPanel.Controls.Add(btn);

            btn = ku.ValrovexButton("Shipper", "\uE603", 26, 14);
            toolTip1.SetToolTip(btn, lman.GetAppText("UseShipper"));
            btn.Click += new System.EventHandler(this.Actions_Click);
            kapFacture.innerActionsPanel.Controls.Add(btn);

            // Runs after InitializeComponent because it configures gridToShip, which
            // InitializeComponent creates.
            InitToShipGrid();
        }


        /// <summary>
        /// MarkAsShipped raises the change with this form as sender and reloads the grid itself, so
        /// its own notice is ignored; any other sender only marks the list stale.
        /// </summary>
        private void kmf_InvocesChanged(object sender, InvoicesChangedArgs e) {
            if (sender != this) {
                _invoiceWhereChanged = true;
            }
        }


        /// <summary>
        /// Each row of the table gives a binding name, a header, a type, a width and a sort flag,
        /// which the helper turns into grid columns; most headers come from LanguageManager.
        /// </summary>
        private void InitToShipGrid() {
            LanguageManager lman = LanguageManager.Instance;

            gridToShip.AutoGenerateColumns = false;
            gridToShip.Font = this.Font;

            //col tiltle, binding prop, type 't'ext, width, orderable 's'
            string[,] arrHeadText = {
                {"vOrderId", "orderId", "t", "0", ""},
                {"vBbuyerId", "buyerId", "t", "0", ""},
                {"vOrderDate", lman.GetCommonText("Date"), "t", "110", "s"},
                {"vBuyerName", lman.GetAppText("Buyer"), "t", "120", "s"},
                {"vNbCards", lman.GetAppText("NbCards"), "t", "70", "s"},
                {"vAmount", lman.GetAppText("Amount"), "t", "100", "s"},
                {"vExtRef", lman.GetAppText("YourRef"), "t", "100", "s"},
                {"V2Notes", lman.GetAppText("Notes"), "t", "200", "fow"},
            };

            ValrovexUIHelper.InitializeGridColunms(gridToShip, arrHeadText);
            gridToShip.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // InitializeComponent leaves the headers in AutoSize mode, where the grid computes
            // their height itself; switching to DisableResizing first lets the fixed height of 42
            // apply.
            gridToShip.ColumnHeadersHeight = 42;
        }


        /// <summary>
        /// Fills the grid first, then subscribes to the main form's change event, which FormClosed
        /// removes again.
        /// </summary>
        private void Shipping_Load(object sender, EventArgs e) {
            ToShipOrdersRefresh();
            ((KMainForm)MdiParent).InvocesChanged += this.kmf_InvocesChanged;
        }




        /// <summary>
        /// Button names that match no case do nothing.
        /// </summary>
        private void Actions_Click(object sender, EventArgs e) {
            string btnName = ((Button)sender).Name;
            switch (btnName) {
                case "EditInvoice":
                    EditInvoice();
                    break;
                case "Shipper":
                    DoShipper();
                    break;
                case "Archives":
                    Archives();
                    break;
                case "Refresh":
                    ToShipOrdersRefresh();
                    break;
                case "MarkShipped":
                    MarkAsShipped();
                    break;
                case "Sales":
                    Sales();
                    break;
            }
        }


        /// <summary>
        /// A single sales report window is kept: if activating it by key fails, a new one is built
        /// and registered under the same key.
        /// </summary>
        private void Sales() {
            KMainForm kmf = (KMainForm)MdiParent;
            if(!kmf.ActivateSubWindow("SalesReport")) {
                SalesReport sr = new SalesReport(_mcMain);
                GenReport repFm = new GenReport(_mcMain, sr);
                kmf.AddChildFormFa(repFm, "\uF155", "SalesReport");
            }
        }


        /// <summary>
        /// Same single-window pattern as Sales, keyed "Archives".
        /// </summary>
        private void Archives() {
            KMainForm kmf = (KMainForm)MdiParent;
            if (!kmf.ActivateSubWindow("Archives")) {
                OrdersArchives oa = new OrdersArchives(_mcMain);
                kmf.AddChildFormFa(oa, "\uF02D", "Archives");
            }
        }


        /// <summary>
        /// Gathers the selected rows' orders; with nothing selected, the user gets a prompt and no
        /// dialog opens.
        /// </summary>
        private void MarkAsShipped() {
            List<Order> orders = new List<Order>();

            foreach (DataGridViewRow r in gridToShip.SelectedRows) {
                orders.Add(_bindedOrders[r.Index]);
            }
            if (orders.Count == 0) {
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("SHSelFac"));
                return;
            }

            MarkShipped markShipped = new MarkShipped(_mcMain, orders);
            DialogResult dre = markShipped.ShowDialog();
            markShipped.Dispose();
            // Yes goes on to DoShipper, which reads the grid selection again. OK tells the main
            // form which orders changed, by their guids, and reloads the grid. Any other result
            // leaves everything as it was.
            if (dre == DialogResult.Yes) {
                DoShipper();
            } else if (dre == DialogResult.OK) {
                ((KMainForm)MdiParent).InvoiceWhereChanged(this, Order.GuidsFromOrders(orders.ToArray()));
                ToShipOrdersRefresh();
            }
        }


        /// <summary>
        /// Groups the selected orders into shipping plates by buyer account and opens a Shipper
        /// window with one entry per card found.
        /// </summary>
        private void DoShipper() {
            KMainForm kmf = (KMainForm)MdiParent;
            // Only one shipping-plate window may exist; if one is already open it is brought
            // forward and no regrouping happens.
            if (kmf.ActivateSubWindow("ShippingPlate")) {
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("SHOne"));
                return;
            }

            List<ShipElem> cardsOrders = new List<ShipElem>();
            List<Order> orders = new List<Order>();

            foreach (DataGridViewRow r in gridToShip.SelectedRows) {
                orders.Add(_bindedOrders[r.Index]);
            }
            if (orders.Count == 0) {
                ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("SHSelFac"));
                return;
            }

            // The comparer fixes the order that plate numbers follow, because numbering starts
            // from the end of the sorted list.
            orders.Sort(new ShipOrderComparer());

            // Resets plate numbers left on these Order objects by an earlier run; without this,
            // the zero test below would skip them. CardsPrint also reads ShippingPlate, where 0
            // prints CasePackingSlip.
            foreach (Order o in orders) {
                o.ShippingPlate = 0;
            }
            int shippingPlate = 1;
            // Walking backwards, each order not yet assigned gets the next number, and every
            // earlier order with the same buyerAccountId gets that number too. For example, sorted
            // [A buyer 7, B buyer 9, C buyer 7] gives C plate 1 with A joining it, then B plate 2,
            // and A is skipped at i=0 as already assigned.
            for (int i = orders.Count - 1; i >= 0; i--) {
                Order o = orders[i];
                if (o.ShippingPlate == 0) {
                    o.ShippingPlate = shippingPlate;
                    AddShippingOrders(ref cardsOrders, o, shippingPlate);
                    for (int z = i - 1; z >= 0; z--) {
                        if (o.wo.buyerAccountId == orders[z].wo.buyerAccountId) {
                            orders[z].ShippingPlate = shippingPlate;
                            AddShippingOrders(ref cardsOrders, orders[z], shippingPlate);
                        }
                    }
                    shippingPlate++;
                }
            }

            // The last argument is the number of orders, not the number of cards.
            Shipper shForm = new Shipper(_mcMain, cardsOrders, orders.Count);
            kmf.AddChildFormFa(shForm, "\uE603", "ShippingPlate");
        }


        /// <summary>
        /// Expands one order's line items into ShipElem entries tagged with the plate number. An
        /// item whose card guid finds no card is left out, and a warning shows that line's amount.
        /// </summary>
        private void AddShippingOrders(ref List<ShipElem> cardsOrders, Order o, int ShippingPlate) {
            for (int i = 0; i < o.wo.lineItems.Length; i++) {
                Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(o.wo.lineItems[i].cardId.ToString(), false);
                if (c != null) {
                    ShipElem cOrder = new ShipElem(c, o);
                    cardsOrders.Add(cOrder);
                    cOrder.ShippingPlate = ShippingPlate;
                }
                else {
                    ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("SHErrCrd") + o.wo.lineItems[i].amount.ToString("F2"));
                }
            }
        }


        /// <summary>
        /// Uses the current cell rather than the selection, so only the focused row is edited; with
        /// no current cell, such as an empty grid, nothing happens.
        /// </summary>
        private void EditInvoice() {
            if (gridToShip.CurrentCell != null) {
                Order orderToEdit = _bindedOrders[gridToShip.CurrentCell.RowIndex];
                KMainForm kmf = (KMainForm)MdiParent;
                kmf.EditOrderDetails(orderToEdit);
            }
        }


        private void ToShipOrdersRefresh() {
            //Get New Packed Orders
            GetOrdersFilter filter = new GetOrdersFilter();
            // An order leaves the list on the next reload once it is shipped, cancelled or no
            // longer paid.
            filter.IsPaid = true;
            filter.IsCancelled = false;
            filter.IsShipped = false;
            Order[] orders = _mcMain.dbMan.kdbOrders.GetOrders(filter);

            // Each refresh replaces the binding list, so any Order taken from the old list is no
            // longer shown in the grid. Under Mono the grid raises SelectionChanged for its old
            // rows while it lets them go, so it lets them go before their list is replaced.
            gridToShip.DataSource = null;
            _bindedOrders = new SortableBindingList<Order>(orders);
            gridToShip.DataSource = _bindedOrders;
        }

 
        /// <summary>
        /// Shows the number of selected rows and the sum of their NbCards as the two format
        /// arguments, for example two rows with 3 and 5 cards give 2 and 8.
        /// </summary>
        private void gridToShip_SelectionChanged(object sender, EventArgs e) {
            int selCnt = 0;
            int selItemCnt = 0;
            foreach (DataGridViewRow r in gridToShip.SelectedRows) {
                selCnt++;
                Order o = _bindedOrders[r.Index];
                selItemCnt += o.NbCards;
            }
            LanguageManager lman = LanguageManager.Instance;
            kapFacture.Text = lman.GetAppText("ShipInv") + " " + string.Format(lman.GetAppText("ShipCnt"), selCnt, selItemCnt);
        }


        /// <summary>
        /// Removes the handler added in Shipping_Load, so the main form does not keep calling into
        /// a closed form.
        /// </summary>
        private void Shipping_FormClosed(object sender, FormClosedEventArgs e) {
            ((KMainForm)MdiParent).InvocesChanged -= this.kmf_InvocesChanged;
        }


        /// <summary>
        /// Runs the reload deferred by kmf_InvocesChanged, so hidden windows do not requery on
        /// every change.
        /// </summary>
        private void Shipping_Activated(object sender, EventArgs e) {
            if (_invoiceWhereChanged) {
                ToShipOrdersRefresh();
                _invoiceWhereChanged = false;
            }
        }


        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// gridToShip sits at y 28 inside kapFacture, matching its LabelHeight of 28. It is
        /// read-only with full-row selection, so SelectedRows holds whole orders.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.gridToShip = new DataGridView();
            this.kapFacture = new KActionPanel();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)(this.gridToShip)).BeginInit();
            this.kapFacture.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridToShip
            // 
            this.gridToShip.AllowUserToAddRows = false;
            this.gridToShip.AllowUserToDeleteRows = false;
            this.gridToShip.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gridToShip.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            this.gridToShip.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridToShip.Location = new Point(0, 28);
            this.gridToShip.Margin = new Padding(0);
            this.gridToShip.Name = "gridToShip";
            this.gridToShip.ReadOnly = true;
            this.gridToShip.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridToShip.Size = new Size(996, 561);
            this.gridToShip.TabIndex = 26;
            this.gridToShip.SelectionChanged += new System.EventHandler(this.gridToShip_SelectionChanged);
            // 
            // kapFacture
            // 
            this.kapFacture.BackColor = SystemColors.AppWorkspace;
            this.kapFacture.Controls.Add(this.gridToShip);
            this.kapFacture.Dock = DockStyle.Fill;
            this.kapFacture.LabelHeight = 28;
            this.kapFacture.Location = new Point(0, 0);
            this.kapFacture.Name = "kapFacture";
            this.kapFacture.Size = new Size(996, 589);
            this.kapFacture.TabIndex = 1;
            // 
            // Shipping
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(996, 589);
            this.Controls.Add(this.kapFacture);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Shipping";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Shipping";
            this.Activated += new System.EventHandler(this.Shipping_Activated);
            this.FormClosed += new FormClosedEventHandler(this.Shipping_FormClosed);
            this.Load += new System.EventHandler(this.Shipping_Load);
            ((ISupportInitialize)(this.gridToShip)).EndInit();
            this.kapFacture.ResumeLayout(false);
            this.kapFacture.PerformLayout();
            this.ResumeLayout(false);
        }

    }




    /// <summary>
    /// Prints a list of orders through one PrintDocument. printType must be set before printing
    /// starts, since BeginPrint and PrintPage branch on it: Invoice draws a priced invoice, and any
    /// other type draws a packing slip with checkboxes. The order list must have at least one
    /// element, because BeginPrint reads the first order.
    /// </summary>
    public class CardsPrint : IDisposable {
        public CardsPrintType printType;
        MCMain _mcMain;
        List<Order> _orders;
        Order _order;
        int _orderIndex;
        List<Card> _cards;
        /// <summary>
        /// Text printed in the large framed box in place of the plate number when an order's
        /// ShippingPlate is 0.
        /// </summary>
        public String CasePackingSlip = "PS";

        System.Drawing.Printing.PrintDocument _printDocument;
        System.Drawing.Printing.PrintAction _printAction;
        /// <summary>
        /// Index in _cards of the next card to print; it survives between PrintPage calls so that a
        /// long order continues on the next page.
        /// </summary>
        int _iCard = 0;
        Graphics g;
        /// <summary>
        /// Pages handed out in this job, blank ones included; on duplex printers its parity decides
        /// where an order may start.
        /// </summary>
        int pageCnt;
        bool rectoversoprint;

        System.Drawing.Font _fontGiant;
        System.Drawing.Font _fontHuge;
        System.Drawing.Font _fontBig;
        System.Drawing.Font _fontNormal;
        System.Drawing.Font _fontSmall;
        System.Drawing.Font _fontTiny;
        System.Drawing.Pen _widePen;
        float _hMargin;
        float _vMargin;
        LanguageManager _lm;


        /// <summary>
        /// Only wires the print events; fonts and the print position are set up in BeginPrint each
        /// time a job starts.
        /// </summary>
        public CardsPrint(MCMain mcMain, List<Order> orders) {
            _mcMain = mcMain;
            _orders = orders;
            _lm = LanguageManager.Instance;
            _printDocument = new System.Drawing.Printing.PrintDocument();
            _printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(_printDocument_BeginPrint);
            _printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(_printDocument_PrintPage);
        }

        /// <summary>
        /// The list can be replaced between print jobs; BeginPrint always restarts at its first
        /// order.
        /// </summary>
        public List<Order> Orders {
            get {
                return _orders;
            }
            set {
                _orders = value;
            }
        }

        /// <summary>
        /// Returns 0 when no list is set.
        /// </summary>
        public int OrdersCount() {
            if (_orders != null) {
                return _orders.Count;
            }
            return 0;
        }

        public void Dispose() {
            Dispose(true);
        }

        /// <summary>
        /// The five fonts from BeginPrint are created together, so one null check covers them.
        /// _fontGiant is created only when a packing slip page is drawn, and _widePen only for
        /// packing slips, so each is checked on its own.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                _printDocument.Dispose();
                if (_fontHuge != null) {
                    _fontHuge.Dispose();
                    _fontBig.Dispose();
                    _fontNormal.Dispose();
                    _fontSmall.Dispose();
                    _fontTiny.Dispose();
                }
                if (_fontGiant != null) {
                    _fontGiant.Dispose();
                }
                if (_widePen != null) {
                    _widePen.Dispose();
                }
            }
        }

        public System.Drawing.Printing.PrintDocument printDocument {
            get {
                return _printDocument;
            }
        }

        /// <summary>
        /// Resets the page setup to zero margins and portrait, and resets the position to the first
        /// card of the first order, so the same document can be previewed and then printed again.
        /// </summary>
        private void _printDocument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e) {
            _printAction = e.PrintAction;
            _printDocument.OriginAtMargins = false;
            _printDocument.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 0);
            _printDocument.DefaultPageSettings.Landscape = false;

            _fontHuge = new System.Drawing.Font("Arial", 20);
            _fontBig = new System.Drawing.Font("Arial", 14);
            _fontNormal = new System.Drawing.Font("Arial", 12);
            _fontSmall = new System.Drawing.Font("Arial", 10);
            _fontTiny = new System.Drawing.Font("Arial", 8);
            if (printType == CardsPrintType.PackingSlip && _widePen == null) {
                _widePen = new System.Drawing.Pen(System.Drawing.Color.Black, 3);
            }

            _hMargin = 30;
            _vMargin = 30;

            _iCard = 0;
            _orderIndex = 0;
            _order = _orders[_orderIndex];
            CurrentOrderSortCards();

            pageCnt = 0;
            // Counts as double-sided only for Horizontal or Vertical duplex; simplex or default
            // leaves it false.
            rectoversoprint = (_printDocument.PrinterSettings.Duplex == System.Drawing.Printing.Duplex.Horizontal 
                            || _printDocument.PrinterSettings.Duplex == System.Drawing.Printing.Duplex.Vertical);
        }

        /// <summary>
        /// Loads the current order's cards and sorts them with Card's own comparison. c.Index keeps
        /// each card's line-item position, so the invoice amount is still read from the right line
        /// after sorting. Lines whose card is not found are not printed.
        /// </summary>
        private void CurrentOrderSortCards() {
            _cards = new List<Card>();
            for (int i = 0; i < _order.wo.lineItems.Length; i++) {
                Card c = _mcMain.dbMan.kdbCards.GetCardFromGuid(_order.wo.lineItems[i].cardId.ToString(), false);
                if (c != null) {
                    c.Index = i;
                    _cards.Add(c);
                }
            }
            _cards.Sort();
        }

        private void _printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e) {
            g = e.Graphics;
            // The page is laid out in 1/100 inch (.NET's printer unit); Mono's printer graphics draw text
            // one unit to a point, so there the unit is given as 0.72 point.
            if (Type.GetType("Mono.Runtime") != null && !_printDocument.PrintController.IsPreview) {
                g.PageUnit = GraphicsUnit.Point;
                g.Transform = new System.Drawing.Drawing2D.Matrix(0.72f, 0, 0, 0.72f, 0, 0);
            }
            // On a duplex printer, when an order is about to start on an even page, that page is
            // left blank so each order starts on a front side. For example, if order 1 fills page
            // 1, call 2 finds _iCard 0 and pageCnt 2, so it emits an empty page, and order 2
            // prints on page 3.
            pageCnt++;
            if (rectoversoprint && _iCard == 0 && (pageCnt % 2) == 0) {
                e.HasMorePages = true;
                return;
            }

            System.Drawing.RectangleF marginBounds = e.MarginBounds;
            System.Drawing.RectangleF printableArea = e.PageSettings.PrintableArea;
            // Mono reports no printable area (empty): the whole page stands for it there.
            if (printableArea.IsEmpty) printableArea = e.PageBounds;
            // Since BeginPrint turns OriginAtMargins off, the printable area is used, with sides
            // swapped in landscape.
            int width = (int)Math.Floor(_printDocument.OriginAtMargins ? marginBounds.Width : (e.PageSettings.Landscape) ? printableArea.Height : printableArea.Width);
            int height = (int)Math.Floor(_printDocument.OriginAtMargins ? marginBounds.Height : (e.PageSettings.Landscape) ? printableArea.Width : printableArea.Height);
            float left = e.PageSettings.Landscape ? printableArea.Y : printableArea.X;
            float top = e.PageSettings.Landscape ? printableArea.X : printableArea.Y;

            // The printable X offset is dropped and only the fixed margin is kept. Three vertical
            // margins come off the height, which leaves room for the footer drawn at bottom. For
            // example, a printable area of 850 by 1100 gives width 790, height 1010 and bottom at
            // top plus 1040.
            left = 0;
            left += _hMargin;
            float top2 = top + _vMargin;
            width -= 2 * (int)_hMargin; 
            height -= 3 * (int)_vMargin;
            float right = left + width;
            float middle = left + width / 2f;
            float bottom = top2 + height;
            float top0 = top2;
            float topInvOrder = top2;
            SizeF sz;

            // Invoice header: store name and title on the first line, seller address and invoice
            // number next, then the buyer block indented by 20. Date and status are drawn in a
            // right column tracked separately by topInvOrder.
            if (printType == CardsPrintType.Invoice) {
                PrintString(_mcMain.seller.StoreName, _fontHuge, left, top2);
                string invoiceTitle = _lm.GetAppText(printType == CardsPrintType.Invoice ? "Invoice" : "PackSlip");
                sz = PrintString(invoiceTitle, _fontHuge, right, top2, "r");
                top2 += sz.Height;
                if (_mcMain.seller.Address != null) {
                    string[] addrs = _mcMain.seller.Address.TextAddress(2);
                    SizeF ad = PrintString(addrs[0], _fontSmall, left, top2);
                    PrintString(addrs[1], _fontSmall, left, top2 + ad.Height);
                    sz = PrintString(_order.wo.invoiceNumber + (string.IsNullOrEmpty(_order.ExtRef) ? "" : " [" + _order.ExtRef + "]"), _fontBig, right, top2, "r");
                    // Leaves half a line of space below the taller of the address and
                    // invoice-number texts.
                    top2 += 1.5f * Math.Max(sz.Height, ad.Height);
                }
                topInvOrder = top2;
                sz = PrintString(_order.wo.buyerFullName + " [" + _order.wo.buyerUsername + "]", _fontNormal, left + 20, top2);
                top2 += sz.Height;
                sz = PrintString(_order.wo.shippingAddress.addressLine1, _fontNormal, left + 20, top2);
                if (!string.IsNullOrEmpty(_order.wo.shippingAddress.addressLine2)) {
                    top2 += sz.Height;
                    sz = PrintString(_order.wo.shippingAddress.addressLine2, _fontNormal, left + 20, top2);
                }
                top2 += sz.Height;
                sz = PrintString(_order.wo.shippingAddress.city + ", " + _order.wo.shippingAddress.state, _fontNormal, left + 20, top2);
                top2 += sz.Height;
                sz = PrintString(_order.wo.shippingAddress.postalCode + "   " + _order.wo.shippingAddress.GetCountry(), _fontNormal, left + 20, top2);
                top2 += sz.Height;

                sz = PrintString(_order.vOrderDate, _fontHuge, right, topInvOrder, "r");
                topInvOrder += sz.Height;
                // Cancelled takes precedence over paid; otherwise the status is PAID or UNPAID.
                sz = PrintString(_lm.GetAppText(_order.wo.isCancelled ? "Cancelled" : _order.wo.isPaid ? "PAID" : "UNPAID"), _fontHuge, right, topInvOrder, "r");
                topInvOrder += sz.Height;
            }
            else {
                // Packing slip header: plate number in a framed 48-point box, drawn twice, with
                // the buyer address to its right.
                if (_fontGiant == null) {
                    _fontGiant = new System.Drawing.Font("Arial", 48);
                }
                SizeF spn = PrintString(_order.ShippingPlate==0 ? CasePackingSlip : _order.ShippingPlate.ToString(), _fontGiant, left+5, top2);
                g.DrawRectangle(Pens.Black, left+2, top2-1, spn.Width+4, spn.Height); //frame around the number
                PrintString(_order.ShippingPlate == 0 ? CasePackingSlip : _order.ShippingPlate.ToString(), _fontGiant, left+5, top2); //we really need bold but not much time lost

                topInvOrder = top2;
                float rsSh = left + spn.Width + 10; //right of Shipping number
                sz = PrintString(_order.wo.buyerFullName, _fontNormal, rsSh, top2);
                top2 += sz.Height;
                sz = PrintString(_order.wo.shippingAddress.addressLine1, _fontNormal, rsSh, top2);
                if (!string.IsNullOrEmpty(_order.wo.shippingAddress.addressLine2)) {
                    top2 += sz.Height;
                    sz = PrintString(_order.wo.shippingAddress.addressLine2, _fontNormal, rsSh, top2);
                }
                top2 += sz.Height;
                sz = PrintString(_order.wo.shippingAddress.city + ", " + _order.wo.shippingAddress.state, _fontNormal, rsSh, top2);
                top2 += sz.Height;
                sz = PrintString(_order.wo.shippingAddress.postalCode + "   " + _order.wo.shippingAddress.GetCountry(), _fontNormal, rsSh, top2);
                top2 += sz.Height;

                // Date, then "#", then the shipping cost formatted invariantly with the dot turned
                // into a dash, for example 12.5 becomes "12-50".
                sz = PrintString(_order.vOrderDate + "#" + _order.wo.shippingCost.ToString("F2", System.Globalization.CultureInfo.InvariantCulture).Replace('.', '-'), _fontHuge, right, topInvOrder, "r");
                topInvOrder += sz.Height;
                // Splits the invoice number and external reference on spaces and prints at most
                // three non-empty pieces, one per line; for example "INV1 [ABC]" gives two lines.
                string[] invNums = (_order.wo.invoiceNumber + (string.IsNullOrEmpty(_order.ExtRef) ? "" : " [" + _order.ExtRef + "]")).Split(new char[] { ' ' });
                for (int i = 0; i < Math.Min(3, invNums.Length); i++) {
                    if (!string.IsNullOrEmpty(invNums[i])) {
                        sz = PrintString(invNums[i], _fontBig, right, topInvOrder, "r");
                        topInvOrder += sz.Height;
                    }
                }
            }

            // The item table starts below whichever header column ends lower.
            top2 = Math.Max(top2, topInvOrder);
            // This height is used only to test whether another row fits above bottom; the actual
            // advance per row is computed after the row is drawn.
            float rowHeight = 2.1f * g.MeasureString("Âp", _fontBig).Height;
            if (printType == CardsPrintType.Invoice) {
                rowHeight = 3.1f * g.MeasureString("Âp", _fontBig).Height;
            }
            // Side of the square checkbox drawn on packing slips.
            float cbSize = g.MeasureString("0", _fontBig).Height - 2;

            top2 += 0.5f * g.MeasureString("0", _fontBig).Height;
            // The count is of line items, which can exceed the cards printed when some are not
            // found.
            PrintString("Items (" + _order.wo.lineItems.Length.ToString() + ")", _fontNormal, left, top2);
            PrintString("Reference", _fontNormal, middle, top2);
            SizeF szYPC = PrintString(_lm.GetAppText(printType == CardsPrintType.Invoice ? "Amount" : "Check"), _fontNormal, right, top2, "r");
            top2 += szYPC.Height;
            g.DrawLine(Pens.Black, left, top2, right, top2);
            top2 += 0.1f * szYPC.Height;
            //Add Items
            while (_iCard < _cards.Count) {
                //Item height
                if (top2 + rowHeight > bottom) {
                    // When the next row would pass bottom, the page ends here with _iCard still on
                    // that card, and the next PrintPage repeats the header and continues from it.
                    e.HasMorePages = true;
                    break;
                }
                Card c = _cards[_iCard];
                SizeF sz1 = PrintString(c.StringYrProSet(), _fontTiny, left, top2);
                PrintString(c.StringNoDesc(), _fontTiny, left, top2 + 1.07f * sz1.Height);
                if (printType == CardsPrintType.Invoice) {
                    PrintString(c.storeBox.ToStringNice(), _fontTiny, middle, top2);
                    PrintString(CardShipping.TextFromCode(c.Shipping, ValrovexMain.Language), _fontTiny, middle, top2 + 1.07f*sz1.Height);
                }
                else {
                    // Packing slips print the storage box in a large font, with an empty wide-pen
                    // box for ticking it off by hand.
                    PrintString(c.storeBox.ToStringNice(), _fontBig, middle, top2);
                    g.DrawRectangle(_widePen, right - cbSize - 5, top2 + 4, cbSize, cbSize);   //Draw Checked BOX
                }
                // Amounts come from the line item the card came from, through c.Index.
                if (printType == CardsPrintType.Invoice) {
                    //Amount
                    szYPC = PrintString("$ " + _order.wo.lineItems[c.Index].amount.ToString("F2"), _fontBig, right, top2, "r");
                }
                // Advances by 1.2 times the taller of the amount text and the two tiny lines; on
                // packing slips szYPC still holds the column header's size.
                top2 += 1.2f * Math.Max(szYPC.Height, 2 * sz1.Height);
                g.DrawLine(Pens.Gray, left, top2-1, right, top2-1);
                _iCard++;
            }

            g.DrawLine(Pens.Black, left, top2, right, top2);
            top2 += 0.1f * szYPC.Height;
            if (printType == CardsPrintType.Invoice) {
                // Total labels are right-aligned at 1.5 times middle. For example, with left 30
                // and width 790, middle is 425, so labels end at 637.5.
                szYPC = PrintString(_lm.GetAppText("Subtotal"), _fontBig, (3.0f * middle) / 2.0f, top2, "r");
                // The amounts are printed only once every card found is printed. On earlier
                // pages of a split order, only the labels appear.
                if (_iCard == _cards.Count) {
                    PrintString("$ " + _order.wo.subTotal.ToString("F2"), _fontBig, right, top2, "r");
                }
                top2 += szYPC.Height;
                szYPC = PrintString(_lm.GetAppText("SH"), _fontBig, (3.0f * middle) / 2.0f, top2, "r");
                if (_iCard == _cards.Count) {
                    PrintString("$ " + _order.wo.shippingCost.ToString("F2"), _fontBig, right, top2, "r");
                }
                top2 += szYPC.Height;
                szYPC = PrintString(_lm.GetAppText("TOTAL"), _fontBig, (3.0f * middle) / 2.0f, top2, "r");
                if (_iCard == _cards.Count) {
                    PrintString("$ " + _order.wo.totalAmount.ToString("F2"), _fontBig, right, top2, "r");
                }
            }
            // Footer with the print date and product version, drawn at bottom on every page.
            PrintString(string.Format(_lm.GetAppText("PrnKro"), DateTime.Now.ToShortDateString(), Application.ProductVersion) + " © Valrovex 2015-" + DateTime.Now.Year.ToString(), _fontTiny, left, bottom);

            // When the order's cards are all printed, the next order is loaded and requested on a
            // fresh page. After the last order HasMorePages stays false, which ends the job; an
            // unfinished order has already set it at the page break.
            if (_iCard == _cards.Count) {
                _orderIndex++;
                if (_orderIndex < _orders.Count) {
                    _iCard = 0;
                    _order = _orders[_orderIndex];
                    CurrentOrderSortCards();
                    e.HasMorePages = true;
                }
            }
        }


        /// <summary>
        /// Measures and draws text in black and returns the measured size, which callers use to
        /// move down the page. With flag "r", x is the right edge; any other non-empty flag draws
        /// nothing but still returns the size. Null text is measured and drawn as empty.
        /// </summary>
        private System.Drawing.SizeF PrintString(string text, System.Drawing.Font font, float x, float y, string flag = null) {
            if (text == null) text = "";
            System.Drawing.SizeF sz = g.MeasureString(text, font);
            if(string.IsNullOrEmpty(flag)) {
                g.DrawString(text, font, Brushes.Black, x, y);
            }else if(flag == "r") {
                g.DrawString(text, font, Brushes.Black, x - sz.Width, y);
            }
            return sz;
        }



    }


}
