/*
 * Builds numbered output paths in DestinationFolder: FileNumber zero-padded to eight digits, then
 * FileExt. With useFrontBack set, a front and a back name share one number, and only
 * getNextBackName advances it.
 */
using System.IO;

namespace Valrovex.Pelritix.Scanner
{
    public class ExportToFile
    {
        public string DestinationFolder;
        public int FileNumber;
        public bool useFrontBack;
        public string FileExt;

        public string getNextFrontName()
        {
            string fname = Path.Combine(DestinationFolder, FileNumber.ToString("D8") + (useFrontBack ? "_front" : "") + FileExt);
            // Without front/back pairing, each front name uses up its own number, so 7 gives
            // "00000007" plus FileExt and then moves to 8.
            if (!useFrontBack)
            {
                FileNumber++;
            }
            return fname;
        }
        public string getNextBackName()
        {
            string fname = Path.Combine(DestinationFolder, FileNumber.ToString("D8") + (useFrontBack ? "_back" : "") + FileExt);
            FileNumber++;
            return fname;
        }
    }
}
