/*
 * Data holder for one eBay listing of a card: identifiers, start and end dates, fees and price,
 * order links, title, site, currency and scheduling details.
 */
using System;

namespace GarteLix.Models {
    public class ListingsMD {
        public int Id { get; set; } // int
        public Guid CardId { get; set; } // guid
        public string EbayID { get; set; } // varchar
        public Guid EbayUUID { get; set; } // guid
        public DateTime DtStart { get; set; } // datetime
        /// <summary>
        /// DtEnd, DtModif and Scheduled are non-nullable DateTime values, so unset ones read as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DtEnd { get; set; } // datetime
        /// <summary>
        /// Fees and EbayPrice are held as float, which keeps about seven significant digits.
        /// </summary>
        public float Fees { get; set; } // decimal
        public string Status { get; set; } // varchar
        public float EbayPrice { get; set; } // decimal
        public int CardsOrderId { get; set; } // int
        public string EbayOrderID { get; set; } // varchar
        public DateTime DtModif { get; set; } // datetime
        public string Title { get; set; } // varchar
        public int TitleCrc32 { get; set; } // int
        public string Special { get; set; } // varchar
        public string TrId { get; set; } // varchar
        public int Site { get; set; } // int
        public int Currency { get; set; } // int
        public int Flag { get; set; } // int
        public DateTime Scheduled { get; set; } // datetime
        public short Duration { get; set; } // smallint
        public string ShippingConfig { get; set; } // varchar
        /// <summary>
        /// ListingGroupId is Guid.Empty when it is not set.
        /// </summary>
        public Guid ListingGroupId { get; set; } // guid
    }
}
