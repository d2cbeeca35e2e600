/*
 * Data holder that links a card Guid to an eBay ID, with a timestamp.
 */
using System;

namespace GarteLix.Models {
    public class AddedMD {
        public int Id { get; set; } // int
        public DateTime Dt { get; set; } // datetime
        public Guid Card { get; set; } // guid
        public string EbayID { get; set; } // varchar
    }
}
