/*
 * Holds one paper size entry with its Vintasoft TWAIN page size; display shows the name followed
 * by the size in parentheses.
 */
namespace Valrovex.Pelritix.Scanner
{
    public class KPaperSize
    {
        public string display
        {
            get
            {
                return name + " (" + size + ")";
            }
        }
        public string name;
        public string size;
        public double area;
        public Vintasoft.Twain.PageSize imageManTwainPaperSize;
    }
}
