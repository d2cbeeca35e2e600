using System;
using System.Windows.Forms;

namespace BrateFen
{
    internal static class Program
    {
        /// <summary>
        /// BrateFen's start: the maintenance tool works on the main program's data folder
        /// (VALROVEX_DATA, as the program).
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new BrateFenForm());
        }
    }
}
