/*
 * Records one task for a card, with an attempt counter and a creation time.
 */
using System;

namespace GarteLix.Models {
    public class LMSOperationsMD {
        public int Id { get; set; } // int
        public string TaskId { get; set; } // varchar
        public Guid CardGuid { get; set; } // guid
        public int Attempts { get; set; } // int
        public DateTime CreatedOn { get; set; } // datetime
    }
}
