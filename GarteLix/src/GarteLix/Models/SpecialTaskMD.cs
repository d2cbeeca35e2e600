/*
 * Data holder for a task with an id, a Guid, a timestamp, a Genre string and details.
 */
using System;

namespace GarteLix.Models {
    public class SpecialTaskMD {
        public int Id { get; set; } // int
        public Guid Guid { get; set; } // guid
        public DateTime DtTrans { get; set; } // datetime
        public string Genre { get; set; } // varchar
        public string Details { get; set; } // varchar
    }
}
