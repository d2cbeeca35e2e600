/*
 * Data holder for a message with a type, title and details, plus Read and Archive flags that both
 * start false.
 */
using System;

namespace GarteLix.Models {
    public class ServMsgMD {
        public int Id { get; set; } // int
        public DateTime DtTrans { get; set; } // datetime
        public string Type { get; set; } // varchar
        public bool Read { get; set; } // bit
        public bool Archive { get; set; } // bit
        public string Title { get; set; } // varchar
        public string Details { get; set; } // varchar
    }
}
