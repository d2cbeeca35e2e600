/*
 * Holds one Phrase string with its integer Id.
 */
namespace GarteLix.Models {
    public class PhraseMD {
        public int Id { get; set; } // int
        public string Phrase { get; set; } // varchar
    }
}
