using System;

namespace GarteLix.Models {
    /// <summary>
    /// Storage box location together with per-status counters as of DtStat.
    /// </summary>
    public class LocationMD {
        public int Id { get; set; } // int
        public string SBCateg { get; set; } // varchar
        public string SBHeader { get; set; } // varchar
        public int SBBoxNo { get; set; } // int
        public int SBRowNo { get; set; } // int
        public string SBLetter { get; set; } // varchar
        public DateTime DtStat { get; set; } // datetime
        /// <summary>
        /// Each nXXX field is a card count for one status code at this location.
        /// </summary>
        public int nDOC { get; set; } // int
        public int nASK { get; set; } // int
        public int nRDY { get; set; } // int
        public int nBUY { get; set; } // int
        public int nAUC { get; set; } // int
        public int nSLD { get; set; } // int
        public int nNOT { get; set; } // int
        public int nDEL { get; set; } // int
        public int nSHP { get; set; } // int
        public int nEBF { get; set; } // int
        public int nEBA { get; set; } // int
    }
}
