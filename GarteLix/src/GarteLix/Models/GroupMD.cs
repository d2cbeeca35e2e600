/*
 * Data holder for a group. It has an int Id, which GroupsApiClient uses in its request path, and a
 * separate Guid, plus dates, type, status and notes.
 */
using System;

namespace GarteLix.Models {
    public class GroupMD {
        public int Id { get; set; } // int
        public Guid Guid { get; set; } // guid
        public DateTime DtCreate { get; set; } // datetime
        public DateTime DtModif { get; set; } // datetime
        public string Type { get; set; } // varchar
        public string Status { get; set; } // varchar
        public int Documented { get; set; } // int
        public string ForwardInfo { get; set; } // varchar
        public string Description { get; set; } // varchar
        /// <summary>
        /// Year, Month and Day are separate ints; nothing here checks them against each other or
        /// against DtCreate.
        /// </summary>
        public int Year { get; set; } // int
        public int Month { get; set; } // int
        public int Day { get; set; } // int
        public string UserNotes { get; set; } // varchar
    }
}
