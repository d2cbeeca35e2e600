/*
 * Records a task on a card, with its time stored as a long Ticks count and with details.
 */
using System;

namespace GarteLix.Models {
    public class OperationsMD {
        public Guid CardGuid { get; set; } // guid
        public string Task { get; set; } // varchar
        public long Ticks { get; set; } // bigint
        public string Details { get; set; } // varchar
    }
}
