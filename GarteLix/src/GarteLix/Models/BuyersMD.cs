/*
 * Data holder that pairs a Guid identifier with a user ID string.
 */
using System;

namespace GarteLix.Models {
    public class BuyersMD {
        public Guid Id { get; set; } // varchar
        public string UserID { get; set; } // varchar
    }
}
