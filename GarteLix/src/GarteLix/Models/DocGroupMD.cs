/*
 * Data holder for a document group: creation, transfer, lock and done dates, a description, type
 * and status, card and product counts, and a card list kept as one string.
 */
using System;

namespace GarteLix.Models {
    public class DocGroupMD {
        public Guid Id { get; set; } // varchar
        /// <summary>
        /// The dates are non-nullable, so an unset one holds DateTime.MinValue.
        /// </summary>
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
    }
}
