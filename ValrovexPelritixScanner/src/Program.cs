using System;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix.Scanner
{
    /// <summary>
    /// BelvonoScan.exe, the scanner program the main program starts from its own folder: it opens
    /// the same data folder (ValrovexMain "Pelritix"), then the wizard that picks the scan mode.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            MCScan mcScan = null;
            try
            {
                mcScan = new MCScan(new ValrovexMain("Pelritix", "MCScan"));
            }
            catch (Exception eX)
            {
                MessageBox.Show("Cannot Initialize \n" + eX.Message, "Valrovex MCScan", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            if (mcScan != null)
            {
                Application.Run(new ScanningWizard(mcScan));
            }
        }
    }
}
