/*
 * Holds one note's text with its int Id and its owner Guid.
 */
using System;

namespace GarteLix.Models {
    public class NoteMD {
        public int Id { get; set; } // int
        public Guid Owner { get; set; } // guid
        public string Note { get; set; } // varchar
    }
}
