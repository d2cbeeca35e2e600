/*
 * Entry point. It exits at once when MCHelpers reports a running instance, then builds
 * ValrovexMain and MCMain in turn. If either constructor throws, a message is shown and Main
 * returns without opening a window. With both in place, it shows the pro or standard splash,
 * starts the updater silently, and starts scheduled tasks on a pool thread. It then sends the
 * first pro-access notice and runs the message loop on KMainForm.
 */
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.Quartz;
using Valrovex.StartSetup;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading.Tasks;
using Valrovex.Helpers;

namespace Valrovex.Pelritix
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (MCHelpers.IsValrovexInstanceRuning())
            {
               return;
            }

            // Application init stuff
            Application.EnableVisualStyles();
            // Must be called before any window is created.
            Application.SetCompatibleTextRenderingDefault(false);

            // Start the application modules
            ValrovexMain belvonoMain = null;
            MCMain mcMain = null;

            try
            {
                // Initialise main Valrovex stuffs
                belvonoMain = new ValrovexMain("Pelritix", "MCMain");
            }
            catch (Exception eX)
            {
                MessageBox.Show("Cannot Initialize \n" + eX.Message, "Valrovex MCMain", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // MCMain is attempted only when ValrovexMain was built.
            if(belvonoMain != null)
            {
                try
                {
                    // Initialize PelriTix
                    mcMain = new MCMain(belvonoMain);
                }
                catch (Exception eX)
                {
                    MessageBox.Show("Cannot Initialize \n" + eX.Message, "Valrovex MCMain", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                }
            }
            if (mcMain != null)
            {

                // Show Splash
                try
                {
                    if (MCHelpers.IsProProduct(mcMain.seller)) // Vault
                    {
                        SplashScreenPro splashScreen = new SplashScreenPro();
                        splashScreen.ShowDialog();
                    }
                    else  // Pelritix
                    {
                        SplashScreen splashScreen = new SplashScreen();
                        splashScreen.ShowDialog();
                    }


                    // Check for software update
                    try
                    {
                        // Runs Updater.exe with /s, so no updater UI is shown. A failure to start
                        // it is ignored and the application still opens.
                        Process UpdateProcess = new Process()
                        {
                            StartInfo = new ProcessStartInfo()
                            {
                                FileName = "Updater.exe",
                                Arguments = "/s" // no GUI
                            }
                        };

                        UpdateProcess.Start();
                    }
                    catch (Exception){}

                    // Start scheduled tasks
                    Task.Run(() => BelvonoTasks.Initialize(mcMain));

                    // Notify the first access to the pro product
                    MCHelpers.SendFirstProProductAccessNotification(mcMain);

                    // Finally start the application
                    Application.Run(new KMainForm(mcMain));

                }
                catch(Exception)
                {
                    // Exceptions after the splash are rethrown unchanged.
                    throw; // too late
                }
            }
        }
    }
}
