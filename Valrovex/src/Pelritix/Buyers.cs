/*
 * Shows one buyer's rating and orders in an MDI child window of KMainForm. The constructor loads
 * the buyer's orders, takes the panel heading from the first order (and the shown user id too,
 * unless an eBay user name is given), then either asks kRatedUser1 for the program's own rating or
 * starts an asynchronous eBay feedback lookup that fills the score in later. The orders go into a
 * sortable binding list that the grid displays; a double-clicked row's index picks its order from
 * that list. Closing the window removes it from the main form's children.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    /// <summary>
    /// One buyer's window: the buyer's rating (the program's stars, or the eBay feedback score for
    /// an eBay buyer, whose user name is given) and all the buyer's orders, newest first; a
    /// double-click opens the order's invoice.
    /// </summary>
    public partial class Buyers : Form
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private MCMain _mcMain;
        /// <summary>
        /// Row indexes of grdOrders are used directly as indexes into this list.
        /// </summary>
        private SortableBindingList<Order> _bindedOrders;

        public Buyers(MCMain mcMain, Guid buyerAccountId, string eBayUserName)
        {
            _mcMain = mcMain;
            InitializeComponent();
            LanguageManager lm = LanguageManager.Instance;

            Order[] orders = _mcMain.dbMan.kdbOrders.GetOrders(new GetOrdersFilter { buyerAccountId = buyerAccountId, SortOrderDateAsc = false });
            kapBuyer.Text = lm.GetAppText("Buyer") + " " + (orders.Length > 0 ? orders[0].wo.buyerFullName : "");
            kRatedUser1.Font = this.Font;
            // A caller-given eBay user name wins; otherwise the first order's user name is shown,
            // or an empty string when the buyer has no orders.
            kRatedUser1.UserId = string.IsNullOrEmpty(eBayUserName) ? (orders.Length > 0 ? orders[0].wo.buyerUsername : "") : eBayUserName;
            if (string.IsNullOrEmpty(eBayUserName))
            {
                kRatedUser1.GetBuyerRating(buyerAccountId, _mcMain.wrt);
            }
            else
            {
                // The constructor returns before the score arrives; the lookup finishes on its
                // own.
                GeteBayerRating(eBayUserName);
            }

            grdOrders.AutoGenerateColumns = false;
            grdOrders.Font = this.Font;
            // Each row gives a column's name, header, type code, width and style code to
            // InitializeGridColunms; with AutoGenerateColumns off, only these columns appear.
            string[,] gridProps = {
                {"vOrderId", "orderId", "t", "0",  ""},
                {"vOrderDate", lm.GetAppText("Order"), "t", "90",  "cs"},
                {"vPaid", lm.GetAppText("Paid"), "b", "50",  "cs"},
                {"vCancelled", lm.GetAppText("Cancelled"), "b", "60",  "cs"},
                {"vShippedDate", lm.GetAppText("Shipped"), "t", "90",  "cs"},
                {"vNbCards", lm.GetAppText("NbCards"), "t", "70",  "cs"},
                {"vAmount", lm.GetAppText("Amount"), "t", "80", "rs"},
                {"V2Notes", lm.GetAppText("Notes"), "t", "200",  "fow"},
            };
            ValrovexUIHelper.InitializeGridColunms(grdOrders, gridProps);
            _bindedOrders = new SortableBindingList<Order>(orders);
            grdOrders.DataSource = _bindedOrders;
        }

        /// <summary>
        /// async void: failures are caught inside the task and turned into -1, and the await
        /// resumes on the UI thread, so SeteBayScore may touch the control.
        /// </summary>
        private async void GeteBayerRating(string eBayerId)
        {
            kRatedUser1.eBayClient();
            int bRating = await Task.Run(() =>
            {
                try
                {
                    return _mcMain.KE.GetUserFeedback(eBayerId);
                }
                catch (Exception e)
                {
                    log.Error("GeteBayerRating", e);
                    return -1;
                }
            });
            // On -1 the rating control keeps whatever it already showed.
            if (bRating != -1)
            {
                kRatedUser1.SeteBayScore(bRating);
            }
        }

        private void grdOrders_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a double-click on the column header, which is ignored.
            if (e.RowIndex >= 0)
            {
                ((KMainForm)MdiParent).EditOrderDetails(_bindedOrders[e.RowIndex]);
            }
        }

        /// <summary>
        /// MdiParent must be a KMainForm, as the cast here and in the double-click handler require.
        /// </summary>
        private void Buyers_FormClosed(object sender, FormClosedEventArgs e)
        {
            ((KMainForm)MdiParent).RemoveChildForm(this);
        }
    }
}
