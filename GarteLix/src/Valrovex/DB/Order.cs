/*
 * Wraps an incoming web order with local bookkeeping (card count, history notes, external
 * reference, shipping plate, ratings, origin) and exposes read-only string properties that format
 * that data for a grid view. Display properties read the wrapped order on each call rather than
 * caching, so changes to it appear at once. Merge folds another order's items and amounts into
 * this one, and Clone builds a new wrapper around a copy of the wrapped order. A separate comparer
 * sorts orders by card count for shipping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valrovex.PelritixLib;

namespace Valrovex.DB
{
    public class Order
    {
        public WebOrder wo;
        private eBaySaleComplete _esc;
        public int NbCards;
        public List<OrderHistory> History;
        public string ExtRef;
        public int ShippingPlate;
        public int RateFast;
        public int RateEase;
        public string Origin;

        /// <summary>
        /// Creates an empty shipping address because vAddress reads its fields without a null
        /// check.
        /// </summary>
        public Order()
        {
            wo = new WebOrder();
            wo.shippingAddress = new WebOrderShipping();
        }

        public Order(WebOrder webOrder)
        {
            wo = webOrder;
        }

        /// <summary>
        /// Created on first read, so callers always get an object even if none was assigned.
        /// </summary>
        public eBaySaleComplete esc
        {
            get
            {
                if (_esc == null)
                {
                    _esc = new eBaySaleComplete();
                }
                return _esc;
            }
            set
            {
                _esc = value;
            }
        }

        public string InvoiceDetailsFormText()
        {
            return
                LanguageManager.Instance.GetAppText("Invoice") +
                " " + wo.invoiceNumber + "  [ " + wo.buyerUsername + " ]";
        }

	public bool IsOriginValrovex => Origin == "VALROVEX";
        ///////////////////////////////////////////////////////
        // Associated with Grid View
        ///////////////////////////////////////////////////////

        public String vOrderId
        {
            get
            {
                return wo.orderId.ToString();
            }
        }

        public String vBbuyerId
        {
            get
            {
                return wo.buyerAccountId.ToString();
            }
        }
        [KSort("D")]
        public String vOrderDate
        {
            get
            {
                // Converts the offset-aware order date to the machine's local time before
                // formatting it as a short date in the current culture.
                return wo.orderDate.LocalDateTime.ToString("d");
            }
        }
        public String vBuyerName
        {
            get
            {
                return wo.buyerUsername;
            }
        }
        public String vFullName
        {
            get
            {
                return wo.buyerFullName;
            }
        }
        [KSort("N")]
        public string vNbCards
        {
            get
            {
                return NbCards.ToString();
            }
        }

        [KSort("N")]
        public string vAmount
        {
            get
            {
                // Two decimals in the current culture, e.g. 12.5 becomes "12.50".
                return wo.totalAmount.ToString("F2");
            }
        }

        public string vExtRef
        {
            get
            {
                return ExtRef;
            }
        }
        public bool vPaid
        {
            get
            {
                return wo.isPaid;
            }
        }
        public bool vCancelled
        {
            get
            {
                return wo.isCancelled;
            }
        }

        [KSort("D")]
        public string vShippedDate
        {
            get
            {
                // Orders not yet shipped show an empty cell rather than a date.
                if (wo.shippingDate == null)
                {
                    return "";
                }
                return wo.shippingDate.Value.LocalDateTime.ToString("d");
            }
        }
        /// <summary>
        /// Shows up to the two newest history entries, newest first, each as short date plus notes
        /// on its own line. With three entries it shows entries 2 and 1, then the localized "MORE"
        /// text. Returns null when History is null or empty.
        /// </summary>
        public String V2Notes
        {
            get
            {
                String r = null;
                if (History != null && History.Count > 0)
                {
                    int i = History.Count - 1;
                    r = History[i].dt.ToString("d") + " " + History[i].Notes;
                    i--;
                    if (i >= 0)
                    {
                        r = r + Environment.NewLine+
                         History[i].dt.ToString("d") + " " + History[i].Notes;
                        i--;
                        if (i >= 0)
                        {
                            r = r + Environment.NewLine+
                                LanguageManager.Instance.GetCommonText("MORE");
                        }
                    }
                }
                return r;
            }
        }

        public String vAddress
        {
            get
            {
                string r = (string.IsNullOrEmpty(wo.shippingAddress.addressLine1)) ? "" : wo.shippingAddress.addressLine1 + Environment.NewLine;
                r += (string.IsNullOrEmpty(wo.shippingAddress.addressLine2)) ? "" : wo.shippingAddress.addressLine2 + Environment.NewLine;
                r += wo.shippingAddress.city + "  " + wo.shippingAddress.state + Environment.NewLine;
                r += wo.shippingAddress.postalCode.ToUpper() + "  " + wo.shippingAddress.GetCountry();
                return r;
            }
        }

        public static Guid[] GuidsFromOrders(Order[] orders)
        {
            // The result keeps the input order, so index i holds the id of orders[i].
            Guid[] r = new Guid[orders.Length];
            for (int i = 0; i < orders.Length; i++)
            {
                r[i] = orders[i].wo.orderId;
            }
            return r;
        }
        public override string ToString()
        {
            // The plate prefix appears only when it is non-zero, e.g. plate 12 gives "12 ● date ●
            // buyer ●  ref  [invoice]". Unlike vOrderDate, the date here uses the offset's own
            // date without converting to local time.
            String r =
                (ShippingPlate != 0 ? ShippingPlate.ToString() + " ● " : "") +
                wo.orderDate.ToString("d") + " ● " +
                wo.buyerUsername + " ●  " +
                ExtRef + "  [" + wo.invoiceNumber + "]";
            return r;
        }

        /// <summary>
        /// Appends the other order's line items after this one's and joins invoice numbers, e.g.
        /// "101" and "102" become "101, 102". Subtotal, shipping cost and total are summed;
        /// NbCards, History and ExtRef are left unchanged.
        /// </summary>
        public void Merge(Order order)
        {
            wo.lineItems = wo.lineItems.Concat(order.wo.lineItems).ToArray();
            wo.invoiceNumber += ", " + order.wo.invoiceNumber;
            wo.subTotal += order.wo.subTotal;
            wo.shippingCost += order.wo.shippingCost;
            wo.totalAmount +=  order.wo.totalAmount;
        }

        public Order Clone()
        {
            // Only ShippingPlate, NbCards and Origin are carried over; ExtRef, History, the two
            // rates and the sale record start at their defaults.
            return new Order(wo.ShallowCopy()) 
            {
                ShippingPlate = this.ShippingPlate,
                NbCards = this.NbCards,
                Origin = this.Origin
            };
        }
    }

    public class ShipOrderComparer : IComparer<Order>
    {
        /// <summary>
        /// Sort Order list by number of cards in each order in ascending order
        /// </summary>
        public int Compare(Order x, Order y)
        {
            // Equal card counts return 0, so their relative order depends on the sort algorithm
            // used.
            return x.NbCards.CompareTo(y.NbCards);
        }
    }
}
