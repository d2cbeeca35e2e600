/*
 * Data holder for one activity log entry: a timestamp, a key-value pair and free-text details.
 */
using System;

namespace GarteLix.Models {
    public class ActivityMD {
        public int Id { get; set; } //uint
        public DateTime DtAct { get; set; } // datetime
        public string LogKey { get; set; } // varchar
        public string LogVal { get; set; } // varchar
        public string Details { get; set; } // varchar
    }
}
