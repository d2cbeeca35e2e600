/*
 * Sums the paid, non-cancelled orders passed to it into one buyer summary. The constructor copies
 * the buyer identity and shipping address from the first order only, then counts that order
 * through AddOrder. Each later call to AddOrder adds to the counts and money totals but leaves the
 * identity and address fields unchanged. total and the text properties are derived on every read.
 */
using Valrovex.PelritixLib;
using Newtonsoft.Json.Linq;
using System;

namespace Valrovex.DB
{
    public class ClientOrders
    {
        public Guid buyerAccountId { get; set; }
        public string buyerUserName { get; set; }
        public string buyerFullName { get; set; }
        public string addr1 { get; set; }
        public string addr2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string postalCode { get; set; }
        public string countryCode { get; set; }
        public bool IsValrovex { get; set; }
        public int nbOrders { get; set; }
        public int nbCards { get; set; }
        public double subTotal { get; set; }
        public double shipping { get; set; }
        /// <summary>
        /// For example, a subTotal of 10.5 plus a shipping of 3 gives 13.5, which txttotal renders
        /// as "13.50".
        /// </summary>
        public double total { get { return subTotal + shipping; } }
        public string txtsubTotal { get { return subTotal.ToString("F2"); } }
        public string txtshipping { get { return shipping.ToString("F2"); } }
        public string txttotal { get { return total.ToString("F2"); } }
        /// <summary>
        /// Identity fields are set even when this first order is unpaid or cancelled, in which case
        /// every count and amount stays zero.
        /// </summary>
        public ClientOrders(Order order)
        {
            nbOrders = 0;
            nbCards = 0;
            subTotal = 0;
            shipping = 0;
            buyerAccountId = order.wo.buyerAccountId;
            buyerUserName = order.vBuyerName;
            buyerFullName = order.wo.buyerFullName;
            IsValrovex = order.IsOriginValrovex;
            addr1 = order.wo.shippingAddress.addressLine1;
            addr2 = order.wo.shippingAddress.addressLine2;
            city = order.wo.shippingAddress.city;
            state = order.wo.shippingAddress.state;
            postalCode = order.wo.shippingAddress.postalCode;
            countryCode = order.wo.shippingAddress.countryCode;
            AddOrder(order);
        }

        public void AddOrder(Order order)
        {
            // Orders that are unpaid or cancelled are skipped entirely.
            if (order.wo.isPaid && !order.wo.isCancelled)
            {
                nbOrders++;
                nbCards += order.NbCards;
                subTotal += (double)order.wo.subTotal;
                shipping += (double)order.wo.shippingCost;
            }
        }
    }
}
