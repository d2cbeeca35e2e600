/*
 * Splash form that hides itself five seconds after it is first shown, using a WinForms timer that
 * stops on its first tick.
 */
using System;
using System.Windows.Forms;

namespace Valrovex.StartSetup
{
    public partial class SplashScreen : Form
    {
        System.Windows.Forms.Timer tmr = null;

        public SplashScreen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The timer starts only from Shown, so the five seconds count from display, not from
        /// construction.
        /// </summary>
        private void SplashScreen_Shown(object sender, EventArgs e)
        {
            this.tmr = new Timer();
            this.tmr.Interval = 5000;
            this.tmr.Start();

            this.tmr.Tick += tmr_Tick;
        }

        private void tmr_Tick(object sender, EventArgs e)
        {
            this.tmr.Stop();
            this.Hide();
        }
    }
}
