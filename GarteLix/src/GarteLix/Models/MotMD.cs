/*
 * Holds one Mot string together with an integer ID_Phrase reference.
 */
namespace GarteLix.Models {
    public class MotMD {
        public string Mot { get; set; } // varchar
        public int ID_Phrase { get; set; } //int
    }
}
