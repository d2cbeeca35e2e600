/*
 * Shows a fixed dialog telling the user the Pro version is needed. Close sets DialogResult to
 * Cancel, which ends a modal showing. The other button hands a web address to Process.Start and
 * leaves the dialog open. The form holds no state besides its controls.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System.Diagnostics;
using GarteLix;
using Valrovex.Lib;
namespace Valrovex.StartSetup
{
    public class ProProductMessage : Form
    {
        private System.Windows.Forms.PictureBox picBigLogo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Valrovex.PelritixUILib.kFaButton btnClose;
        private Valrovex.PelritixUILib.kFaButton btnGetMoreInformation;
        private System.ComponentModel.IContainer components = null;

        public ProProductMessage()
        {
            InitializeComponent();
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown with ShowDialog.
            DialogResult = DialogResult.Cancel;
            
        }

        protected void ButtonGetMoreInformation_Click(object sender, EventArgs e)
        {
            Process.Start("https://www.cardapp.example");
            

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProProductMessage));
            this.picBigLogo = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btnClose = new Valrovex.PelritixUILib.kFaButton();
            this.btnGetMoreInformation = new Valrovex.PelritixUILib.kFaButton();
            ((System.ComponentModel.ISupportInitialize)(this.picBigLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picBigLogo
            // 
            this.picBigLogo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.picBigLogo.Image = ((System.Drawing.Image)(resources.GetObject("picBigLogo.Image")));
            this.picBigLogo.Location = new System.Drawing.Point(20, 35);
            this.picBigLogo.Name = "picBigLogo";
            this.picBigLogo.Size = new System.Drawing.Size(65, 57);
            this.picBigLogo.TabIndex = 1;
            this.picBigLogo.TabStop = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(92, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(339, 38);
            this.label1.TabIndex = 2;
            this.label1.Text = "To continue, you need Evvavia Pro!";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(18, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(413, 63);
            this.label2.TabIndex = 3;
            this.label2.Text = "If you enjoy Evvavia and you're interested to do a lot more with it, we suggest  you to considere the Pro version!";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnClose
            // 
            this.btnClose.FaText = "\uF057";
            this.btnClose.Location = new System.Drawing.Point(21, 207);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(104, 35);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.ButtonClose_Click);
            // 
            // btnGetMoreInformation
            // 
            this.btnGetMoreInformation.FaText = "\uF058";
            this.btnGetMoreInformation.Location = new System.Drawing.Point(131, 207);
            this.btnGetMoreInformation.Name = "btnGetMoreInformation";
            this.btnGetMoreInformation.Size = new System.Drawing.Size(310, 35);
            this.btnGetMoreInformation.TabIndex = 5;
            this.btnGetMoreInformation.Text = "Click here to get more information!";
            this.btnGetMoreInformation.Click += new System.EventHandler(this.ButtonGetMoreInformation_Click);
            // 
            // ProProductMessage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(453, 257);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnGetMoreInformation);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.picBigLogo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProProductMessage";
            this.ShowIcon = false;
            this.Text = "Purchase pro product";
            ((System.ComponentModel.ISupportInitialize)(this.picBigLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
