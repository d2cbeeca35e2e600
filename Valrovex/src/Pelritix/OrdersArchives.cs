/*
 * Shows past orders from a chosen date range in a read-only grid, either one row per order or,
 * when the Buyers toggle is on, one row per buyer with that buyer's orders in the range added
 * together. The constructor builds the action buttons, lays out the grid and loads the first
 * month. Every button goes through Actions_Click, which dispatches on the button's Name.
 * InitOrdersGrid and ActionRefresh both read _viewIsBuyers, so the toggle must change before both
 * are called again. Only one of _bindedOrders and _bindedClients holds a list at a time, matching
 * the current view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Valrovex.PelritixLib;
using Valrovex.DB;
using Valrovex.PelritixUILib;
using log4net;


namespace Valrovex.Pelritix
{
  public partial class OrdersArchives : Form
  {
    private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Owner of the database manager used to load orders and of the seller data that decides
    /// whether the Buyers button is offered.
    /// </summary>
    private MCMain _mcMain;
    /// <summary>
    /// List bound to the grid in order view; grid row indexes are used directly as indexes into it.
    /// </summary>
    private SortableBindingList<Order> _bindedOrders;
    private SortableBindingList<ClientOrders> _bindedClients;
    /// <summary>
    /// False shows one row per order, true shows one row per buyer; flipped only by the Buyers
    /// button.
    /// </summary>
    private bool _viewIsBuyers;

    public OrdersArchives(MCMain mcMain)
    {
      _mcMain = mcMain;
      InitializeComponent();
      LanguageManager _lang = LanguageManager.Instance;

      // The pickers' heights are forced to 20 here and again on Load.
      dtpFrom.Height = 20;
      dtpTo.Height = 20;

      kapAllOrders.Text = _lang.GetAppText("OArch");
      ValrovexUiUtil kUti = new ValrovexUiUtil();
      // Button names such as "Close" or "Buyers" are the keys Actions_Click switches on, so
      // renaming one here breaks its action.
      Button UseOrderBtn = kUti.ValrovexButton("Close", "\uf057", 26, 14);
      toolTip1.SetToolTip(UseOrderBtn, _lang.GetCommonText("Close"));
      UseOrderBtn.Click += new EventHandler(this.Actions_Click);
      kapAllOrders.innerActionsPanel.Controls.Add(UseOrderBtn);
      Button BackBtn = kUti.ValrovexButton("EditInvoice", "\ue903", 26, 14);
      toolTip1.SetToolTip(BackBtn, _lang.GetAppText("EditInv"));
      BackBtn.Click += new EventHandler(this.Actions_Click);
      kapAllOrders.innerActionsPanel.Controls.Add(BackBtn);
      // The Buyers toggle is added only for sellers with a pro product; without it the form stays
      // in order view.
      if (_mcMain.seller.webProducts.HaveProProduct())
      {
        BackBtn = kUti.ValrovexButton("Buyers", "\uf05a", 26, 14);
        toolTip1.SetToolTip(BackBtn, _lang.GetAppText("Buyers"));
        BackBtn.Click += new EventHandler(this.Actions_Click);
        kapAllOrders.innerActionsPanel.Controls.Add(BackBtn);
      }
      BackBtn = kUti.ValrovexButton("Buyer", "\uf007", 26, 14);
      toolTip1.SetToolTip(BackBtn, _lang.GetAppText("BuyerInf"));
      BackBtn.Click += new EventHandler(this.Actions_Click);
      kapAllOrders.innerActionsPanel.Controls.Add(BackBtn);
      Button SortBtn = kUti.ValrovexButton("Refresh", "\uf021", 26, 14);
      toolTip1.SetToolTip(SortBtn, _lang.GetCommonText("RefreshLst"));
      SortBtn.Click += new EventHandler(this.Actions_Click);
      kapAllOrders.innerActionsPanel.Controls.Add(SortBtn);

      // The pickers are moved from the panel into its action strip, next to the buttons.
      kapAllOrders.innerActionsPanel.Controls.Add(dtpTo);
      kapAllOrders.innerActionsPanel.Controls.Add(dtpFrom);

      // The grid is built only after the buttons are added, because InitOrdersGrid looks up the
      // "EditInvoice" button by name and changes its visibility.
      InitOrdersGrid();

      dtpTo.Value = DateTime.Now.Date;
      // The default range runs one calendar month back from today; AddMonths clamps the day, so
      // from March 31 the start is the last day of February.
      dtpFrom.Value = dtpTo.Value.AddMonths(-1);
      ActionRefresh();
    }
    private void InitOrdersGrid()
    {
      LanguageManager _lang = LanguageManager.Instance;
      // Columns are rebuilt from nothing on each call, since the two views bind different item
      // types with different columns.
      this.grdAllOrders.Columns.Clear();
      this.grdAllOrders.AutoGenerateColumns = false;
      this.grdAllOrders.Font = this.Font;

      string[,] gridProps;
      // Order view headers come from LanguageManager, while buyer view headers are fixed English
      // text.
      if (_viewIsBuyers)
      {
        gridProps = new string[,] {
              {"vBbuyerId", "buyerId", "t", "0",  ""},
              {"buyerUserName", "User Name", "t", "120",  "s"},
              {"buyerFullName", "Full Name", "t", "120",  "s"},
              {"addr1", "Address ln1", "t", "120",  "s"},
              {"addr2", "Address ln2", "t", "70",  "s"},
              {"city", "city", "t", "100",  "s"},
              {"state", "State", "t", "50",  "cs"},
              {"postalCode", "Postal", "t", "100",  "s"},
              {"countryCode", "Country", "t", "50",  "cs"},
              {"nbOrders", "Orders", "t", "50",  "cs"},
              {"nbCards", "Cards", "t", "50",  "cs"},
              {"txtsubTotal", "Sub Total", "t", "100", "rs"},
              {"txtshipping", "Shipping", "t", "100", "rs"},
              {"txttotal", "Total", "t", "100", "rs"}
          };
        // Invoice editing reads the order list, which is null in buyer view, so the button is
        // hidden there.
        kapAllOrders.innerActionsPanel.Controls["EditInvoice"].Visible = false;

      }
      else
      {
        gridProps = new string[,] {
                {"vOrderId", "orderId", "t", "0",  ""},
                {"vBbuyerId", "buyerId", "t", "0",  ""},
                {"vOrderDate", _lang.GetAppText("Order"), "t", "90",  "cs"},
                {"vBuyerName", _lang.GetAppText("Buyer"), "t", "120",  "s"},
                {"vFullName", _lang.GetAppText("Name"), "t", "120",  "s"},
                {"vPaid", _lang.GetAppText("Paid"), "b", "50",  "cs"},
                {"vCancelled", _lang.GetAppText("Cancelled"), "b", "60",  "cs"},
                {"vShippedDate", _lang.GetAppText("Shipped"), "t", "90",  "cs"},
                {"vNbCards", _lang.GetAppText("NbCards"), "t", "70",  "cs"},
                {"vAmount", _lang.GetAppText("Amount"), "t", "80", "rs"},
                {"vExtRef", _lang.GetAppText("YourRef"), "t", "100",  "cs"},
                {"V2Notes", _lang.GetAppText("Notes"), "t", "200",  "fow"},
              };
        kapAllOrders.innerActionsPanel.Controls["EditInvoice"].Visible = true;
      }
      ValrovexUIHelper.InitializeGridColunms(this.grdAllOrders, gridProps);
      // Replaces the designer's auto-sized headers with a fixed height of 42 once the columns
      // exist.
      this.grdAllOrders.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
      this.grdAllOrders.ColumnHeadersHeight = 42;

    }
    private void OrdersArchives_Load(object sender, EventArgs e)
    {
      dtpFrom.Height = 20;
      dtpTo.Height = 20;
    }
    private void Actions_Click(object sender, EventArgs e)
    {
      switch (((Button)sender).Name)
      {
        case "EditInvoice":
          EditInvoice();
          break;
        case "Buyer":
          ShowBuyer();
          break;
        case "Close":
          this.Close();
          break;
        case "Refresh":
          ActionRefresh();
          break;
        case "Buyers":
          // The grid is unbound before its columns are rebuilt, and the data is reloaded for the
          // new view.
          _viewIsBuyers = !_viewIsBuyers;
          grdAllOrders.DataSource = null;
          InitOrdersGrid();
          ActionRefresh();
          break;

      }
    }
    private void EditInvoice()
    {
      DataGridViewCell cell = grdAllOrders.CurrentCell;
      if (cell != null)
      {
        // Only reachable in order view, where the button is visible; the current row index selects
        // the matching entry of _bindedOrders.
        Order order = _bindedOrders[cell.RowIndex];

        // Assumes the form is shown as an MDI child of KMainForm; the cast fails otherwise.
        KMainForm kmf = (KMainForm)this.MdiParent;
        kmf.EditOrderDetails(order);
      }
    }
    private void ShowBuyer()
    {
      DataGridViewCell cell = grdAllOrders.CurrentCell;
      if (cell != null)
      {
        Guid buyerAccountId;
        bool IsValrovex;
        string BuyerUserName;
        // Buyer id, origin and user name come from the aggregated ClientOrders in buyer view and
        // from the order's wo record in order view.
        if (this._viewIsBuyers)
        {
          ClientOrders clientOrders = _bindedClients[cell.RowIndex];
          buyerAccountId = clientOrders.buyerAccountId;
          IsValrovex = clientOrders.IsValrovex;
          BuyerUserName = clientOrders.buyerUserName;
        }
        else
        {
          Order order = _bindedOrders[cell.RowIndex];
          buyerAccountId = order.wo.buyerAccountId;
          IsValrovex = order.IsOriginValrovex;
          BuyerUserName = order.wo.buyerUsername;
        }
        KMainForm kmf = (KMainForm)this.MdiParent;
        // The key "B-" plus the buyer account id makes each buyer open in at most one window: an
        // existing one is brought forward, otherwise a new Buyers window is added under that key.
        if (!kmf.ActivateSubWindow("B-" + buyerAccountId))
        {
          // The user name is passed only for buyers whose order did not come from Valrovex. For
          // the rest it is an empty string.
          string UserName = IsValrovex ? "" : BuyerUserName;
          Buyers child = new Buyers(_mcMain, buyerAccountId, UserName);
          kmf.AddChildFormFa(child, "\uf007", "B-" + buyerAccountId);
        }
      }
    }
    private void ActionRefresh()
    {
      var filter = new GetOrdersFilter
      {
        MinOrderDate = dtpFrom.Value.Date.ToUniversalTime(),
        MaxOrderDate = dtpTo.Value.Date.ToUniversalTime().AddDays(1),
      };


      var os = _mcMain.dbMan.kdbOrders.GetOrders(filter);
      if (this._viewIsBuyers)
      {
        // The list of the other view is cleared so that only the list matching the grid stays set.
        _bindedOrders = null;
        // Orders are grouped by buyer account id: the first order of a buyer creates its
        // ClientOrders, later ones are added to it. Three orders, two from buyer A and one from B,
        // give two rows, A's holding two orders.
        Dictionary<Guid, ClientOrders> dcos = new Dictionary<Guid, ClientOrders>();
        foreach (Order order in os)
        {
          if (!dcos.ContainsKey(order.wo.buyerAccountId))
          {
            ClientOrders cos = new ClientOrders(order);
            dcos.Add(order.wo.buyerAccountId, cos);
          }
          else
          {
            dcos[order.wo.buyerAccountId].AddOrder(order);
          }
        }
        _bindedClients = new SortableBindingList<ClientOrders>(dcos.Values);
        this.grdAllOrders.DataSource = _bindedClients;
      }
      else
      {
        _bindedClients = null;
        _bindedOrders = new SortableBindingList<Valrovex.DB.Order>(os);
        this.grdAllOrders.DataSource = _bindedOrders;
      }
    }
    private void OrdersArchives_FormClosed(object sender, FormClosedEventArgs e)
    {
      // Tells the MDI parent to drop this form from its list of child windows.
      KMainForm kmf = (KMainForm)this.MdiParent;
      kmf.RemoveChildForm(this);
    }
  }
}
