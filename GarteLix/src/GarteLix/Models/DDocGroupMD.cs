/*
 * Data holder for a document group that DDocGroupApiClient moves as JSON. It has the same fields
 * as DocGroupMD, plus SellerId and SellerName.
 */
using System;

namespace GarteLix.Models {
    public class DDocGroupMD {
        /// <summary>
        /// This is a Guid despite the varchar note, so System.Text.Json reads it only from a JSON
        /// string in GUID format. The same holds for SellerId.
        /// </summary>
        public Guid Id { get; set; } // varchar
        public DateTime DtCreate { get; set; } // datetime
        public DateTime DtTrans { get; set; } // datetime
        public DateTime DtLock { get; set; } // datetime
        public DateTime DtDone { get; set; } // datetime
        public string Description { get; set; } // varchar
        public string ForwardInfo { get; set; } // varchar
        public string Type { get; set; } // varchar
        public string Status { get; set; } // varchar
        public int NbCards { get; set; } // int
        public int NbProducts { get; set; } // int
        public string LstCards { get; set; } // varchar
        public int DocCnt { get; set; } // int
        public Guid SellerId { get; set; } // guid
        public string SellerName { get; set; } // varchar
    }
}
