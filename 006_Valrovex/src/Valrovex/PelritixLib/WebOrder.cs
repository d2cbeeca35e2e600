using System;
using System.Globalization;
using System.Text;

namespace Valrovex.PelritixLib
{
    /// <summary>
    /// An order as the web server sends it (JSON), also kept locally in the Orders table.
    /// </summary>
    public class WebOrder
    {
        public Guid orderId;
        public string invoiceNumber;
        public DateTimeOffset orderDate;
        public DateTimeOffset? shippingDate;
        public Guid buyerAccountId;
        public string buyerUsername;
        public string buyerFullName;
        public WebOrderShipping shippingAddress;
        public WebOrderItems[] lineItems;
        public decimal subTotal;
        public decimal shippingCost;
        public decimal totalAmount;
        public bool isShipped;
        public bool isPayPal;
        public bool isPaid;
        public bool isCancelled;

        /// <summary>
        /// The line items as "cardId:amount:cardId:amount...", amounts with '.' as decimal separator
        /// (the layout KdbOrders reads back).
        /// </summary>
        public string DDCardsDDAmt()
        {
            StringBuilder sb = new StringBuilder();
            foreach (WebOrderItems item in lineItems)
            {
                if (sb.Length > 0)
                    sb.Append(':');
                sb.Append(item.cardId.ToString()).Append(':').Append(item.amount.ToString(CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// A copy of the order's fields; the address and the line items are shared with this order.
        /// </summary>
        public WebOrder ShallowCopy()
        {
            return (WebOrder)this.MemberwiseClone();
        }
    }

    public class WebOrderItems
    {
        public Guid cardId;
        public decimal amount;
    }

    public class WebOrderShipping
    {
        public string addressLine1;
        public string addressLine2;
        public string city;
        public string state;
        public string postalCode;
        public string countryCode;

        /// <summary>
        /// The country's English name from its ISO code; the code itself when it is not one.
        /// </summary>
        public string GetCountry()
        {
            if (string.IsNullOrEmpty(countryCode))
                return "";
            try
            {
                return new RegionInfo(countryCode).EnglishName;
            }
            catch (ArgumentException)
            {
                return countryCode;
            }
        }
    }
}
