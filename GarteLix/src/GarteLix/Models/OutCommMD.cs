/*
 * Same shape as InCommMD: an id, a Guid, a timestamp and a one-character Genre code.
 */
using System;

namespace GarteLix.Models {
    public class OutCommMD {
        public int Id { get; set; } // int
        public Guid Guid { get; set; } // guid
        public DateTime DtTrans { get; set; } // datetime
        public char Genre { get; set; } // char
    }
}
