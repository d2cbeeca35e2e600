/*
 * Builds a dated sales report in a Windows Forms grid, with one row for each line item of each
 * order in a chosen date range, joined to that item's card for title, status and prices. InitGrid
 * must run first, because it creates the fourteen columns that ActionRefresh later fills by
 * position. ActionRefresh reads orders and cards through the database manager held by the MCMain
 * passed to the constructor. Action has an empty body, so this report does nothing when an action
 * is sent to it.
 */
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
    public class SalesReport : IReport
    {
        /// <summary>
        /// Its dbMan gives ActionRefresh both the order query and the card lookup.
        /// </summary>
        private MCMain _mcMain;

        /// <summary>
        /// C'tor
        /// </summary>
        public SalesReport(MCMain mcMain)
        {
            _mcMain = mcMain;
        }

        public string Title
        {
            get
            {
                return "Sales Report";
            }
        }

        public bool UseDates
        {
            get
            {
                return true;
            }
        }

        public bool ShowRefresh
        {
            get
            {
                return true;
            }
        }

        public bool ShowClose
        {
            get
            {
                return true;
            }
        }

        public bool ShowRowNumbers
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Column 0 is where ActionRefresh stores each line item's card id.
        /// </summary>
        public int ColCardGuid
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// *** IReport interface
        /// </summary>
        public void InitGrid(DataGridView grdReport)
        {
            LanguageManager lm = LanguageManager.Instance;
            //Init report
            string[,] colsReport =
            {
                { "ID", "Card", "t", "0", "" },
                { "Title", lm.GetAppText("Card"), "t", "300", "s" },
                { "CardStatus", lm.GetAppText("Status"), "t", "50", "sc" },
                { "", "Cancelled", "t", "60", "sc" },
                { "", "Sold for", "t", "80", "mrs" },
                { "", "Buy Now", "t", "80", "mrs" },
                { "", "Auction", "t", "80", "mrs" },
                { "", "Value$", "t", "80", "mrs" },
                { "", "Buyer", "t", "120", "s" },
                { "", "Buyer state", "t", "60", "cs" },
                { "", "Paypal", "t", "60", "sc" },
                { "", "Ordered on", "t", "90", "cs" },
                { "", "Shipped on", "t", "90", "cs" },
                { "", "Origin", "t", "80", "cs" },
            };

            ValrovexUIHelper.InitializeGridColunms(grdReport, colsReport);
            grdReport.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // Header resizing is turned off, so the header stays 42 pixels high whatever its text.
            grdReport.ColumnHeadersHeight = 42;
        }
        
        /// <summary>
        /// *** IReport interface method
        /// </summary>
        public void ActionRefresh(DataGridView grdReport, DateTime dtFrom, DateTime dtTo)
        {
            ValrovexUIHelper.ShowWork();

            GetOrdersFilter filter = new GetOrdersFilter();
            // Both bounds start at local midnight and are converted to UTC. The extra day on the
            // upper bound takes in the whole last day: from the 3rd to the 5th gives the start of
            // the 3rd up to the start of the 6th.
            filter.MinOrderDate = dtFrom.Date.ToUniversalTime();
            filter.MaxOrderDate = dtTo.Date.ToUniversalTime().AddDays(1);    //To make it inclusive
            Order[] orders = _mcMain.dbMan.kdbOrders.GetOrders(filter);

            // Rows left from an earlier refresh are cleared. Each order then adds one row per line
            // item before its items are written, so index always points at a row that exists.
            grdReport.RowCount = 0;
            int index = 0;
            foreach (Order order in orders)
            {
                grdReport.RowCount += order.wo.lineItems.Length;
                // Both dates are worked out once per order and repeated on each of its rows. The
                // order date appears only for paid orders, and the ship date only when the order
                // is shipped and has a date.
                string orderedOn = (order.wo.isPaid) ? order.wo.orderDate.LocalDateTime.Date.ToShortDateString() : "";

                string shippedOn = (order.wo.isShipped && order.wo.shippingDate != null) ? order.wo.shippingDate.Value.LocalDateTime.Date.ToShortDateString() : "";

                foreach (WebOrderItems item in order.wo.lineItems)
                {
                    // Order-level fields such as buyer, state, PayPal and origin are copied onto
                    // every line item's row.
                    grdReport[0, index].Value = item.cardId.ToString();
                    grdReport[3, index].Value = order.wo.isCancelled ? "yes" : "";
                    grdReport[4, index].Value = item.amount;     //Sold for
                    grdReport[8, index].Value = order.wo.buyerUsername;
                    grdReport[9, index].Value = order.wo.shippingAddress.state;
                    grdReport[10, index].Value = order.wo.isPayPal ? "yes" : "";
                    grdReport[11, index].Value = orderedOn;
                    grdReport[12, index].Value = shippedOn;
                    grdReport[13, index].Value = order.Origin;

                    // When no card matches the id, the title, status and price cells of that row
                    // stay empty.
                    Card card = _mcMain.dbMan.kdbCards.GetCardFromGuid(item.cardId.ToString(), false);
                    if (card != null)
                    {
                        grdReport[1, index].Value = card.Title();
                        grdReport[2, index].Value = card.SaleStatus;
                        // A price of zero leaves its cell blank instead of showing 0.
                        if (card.PriceBuyNow != 0.0)
                        {
                            grdReport[5, index].Value = card.PriceBuyNow;
                        }
                        if (card.PriceAuction != 0.0)
                        {
                            grdReport[6, index].Value = card.PriceAuction;
                        }
                        if (card.PriceSuggested != 0.0)
                        {
                            grdReport[7, index].Value = card.PriceSuggested;
                        }
                    }

                    index++;
                }
            }
            // Pairs with the ShowWork call at the start of this method.
            ValrovexUIHelper.WorkDone();
        }
     
        /// <summary>
        /// *** IReport interface method
        /// </summary>
        public void Action(string action, DataGridView grdReport)
        {

        }

    }
}
