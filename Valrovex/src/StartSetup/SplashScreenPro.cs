/*
 * Shows a borderless splash window, centred on the screen, with the Pro background image. When the
 * form is first shown, it starts a 5000 ms WinForms timer. The first tick stops the timer and
 * hides the form.
 */
using Valrovex.PelritixLib;
using Valrovex.StartSetup;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;


namespace Valrovex.StartSetup
{
    public class SplashScreenPro : Form
    {
        private System.Windows.Forms.Timer tmr;
        private System.ComponentModel.IContainer components = null;
        public SplashScreenPro()
        {
            InitializeComponent();
        }

        private void SplashScreenPro_Shown(object sender, EventArgs e)
        {
            tmr = new System.Windows.Forms.Timer();
            tmr.Interval = 5000;
            tmr.Start();
            // The handler is attached after Start. This still catches the first tick, which comes
            // only after the interval.
            tmr.Tick += new EventHandler(tmr_Tick);
        }

        void tmr_Tick(object sender, EventArgs e)
        {
            tmr.Stop();
            // Hide only makes the form invisible. It is neither closed nor disposed here.
            this.Hide();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SplashScreenPro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = Valrovex.Properties.Resources.BackgroundImagePro;
            this.ClientSize = new System.Drawing.Size(1201, 627);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreenPro";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreen";
            this.Shown += new System.EventHandler(this.SplashScreenPro_Shown);
            this.ResumeLayout(false);
        }

    }


}
