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

        /// <summary>
        /// The two-letter ISO code of the country ("US"), also when it is given in three letters.
        /// </summary>
        public string Get2LettersCountryCode()
        {
            if (string.IsNullOrEmpty(countryCode) || countryCode.Length == 2)
                return (countryCode ?? "").ToUpperInvariant();
            foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo ri = new RegionInfo(ci.Name);
                if (string.Equals(ri.ThreeLetterISORegionName, countryCode, StringComparison.OrdinalIgnoreCase))
                    return ri.TwoLetterISORegionName;
            }
            return countryCode.ToUpperInvariant();
        }

        /// <summary>
        /// The address in the given number of lines (2: street, then city, state, postal code and
        /// country); the last line takes what does not fit before it.
        /// </summary>
        public string[] TextAddress(int nbLines)
        {
            string street = (addressLine1 + " " + addressLine2).Trim();
            string town = (city + ", " + state + " " + postalCode).Trim(' ', ',') + "   " + GetCountry();
            if (nbLines <= 1)
                return new[] { (street + ", " + town).Trim(' ', ',') };
            string[] res = new string[nbLines];
            res[0] = street;
            for (int i = 1; i < nbLines - 1; i++)
                res[i] = "";
            res[nbLines - 1] = town.Trim();
            return res;
        }
    }
}
