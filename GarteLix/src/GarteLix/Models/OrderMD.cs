/*
 * Data holder for one customer order: identifiers, dates, buyer and shipping address, amounts,
 * status flags, the cards ordered and rating flags.
 */
using System;

namespace GarteLix.Models {
    public class OrderMD {
        public Guid OrderId { get; set; } // guid
        public string InvoiceNumber { get; set; } // varchar
        public DateTime OrderDate { get; set; } // datetime
        public DateTime ShippingDate { get; set; } // datetime
        public Guid BuyerAccountId { get; set; } // guid
        public string BuyerUsername { get; set; } // varchar
        public string BuyerFullName { get; set; } // varchar
        public string AddressLine1 { get; set; } // varchar
        public string AddressLine2 { get; set; } // varchar
        public string City { get; set; } // varchar
        public string State { get; set; } // varchar
        public string PostalCode { get; set; } // varchar
        public string CountryCode { get; set; } // varchar
        /// <summary>
        /// SubTotal, ShippingCost and TotalAmount are separate floats; nothing here keeps
        /// TotalAmount equal to their sum.
        /// </summary>
        public float SubTotal { get; set; } // decimal
        public float ShippingCost { get; set; } // decimal
        public float TotalAmount { get; set; } // decimal
        /// <summary>
        /// IsShipped, IsPayPal, IsPaid and IsCancelled are independent bools, so there is no single
        /// status value. All of them start false.
        /// </summary>
        public bool IsShipped { get; set; } // bit
        public bool IsPayPal { get; set; } // bit
        public bool IsPaid { get; set; } // bit
        public bool IsCancelled { get; set; } // bit
        /// <summary>
        /// LstCards holds the card list as one string, kept separately from the NbCards count.
        /// </summary>
        public string LstCards { get; set; } // varchar
        public int NbCards { get; set; } // int
        public string ExtRef { get; set; } // varchar
        public bool RateFast { get; set; } // bit
        public bool RateEase { get; set; } // bit
        public string Origin { get; set; } // varchar
    }
}
