using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    partial class eBayDuration
    {
        private System.ComponentModel.IContainer components = null;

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
            this.labelFixed = new System.Windows.Forms.Label();
            this.cbFixed = new System.Windows.Forms.ComboBox();
            this.labelAuction = new System.Windows.Forms.Label();
            this.cbAuction = new System.Windows.Forms.ComboBox();
            this.btnOk = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // labelFixed
            // 
            this.labelFixed.AutoSize = true;
            this.labelFixed.Location = new System.Drawing.Point(12, 18);
            this.labelFixed.Name = "labelFixed";
            this.labelFixed.Size = new System.Drawing.Size(70, 13);
            this.labelFixed.TabIndex = 0;
            // 
            // cbFixed
            // 
            this.cbFixed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFixed.Items.AddRange(new object[] { "GTC", "3", "5", "7", "10", "30" });
            this.cbFixed.Location = new System.Drawing.Point(150, 15);
            this.cbFixed.Name = "cbFixed";
            this.cbFixed.Size = new System.Drawing.Size(80, 21);
            this.cbFixed.TabIndex = 1;
            // 
            // labelAuction
            // 
            this.labelAuction.AutoSize = true;
            this.labelAuction.Location = new System.Drawing.Point(12, 50);
            this.labelAuction.Name = "labelAuction";
            this.labelAuction.Size = new System.Drawing.Size(70, 13);
            this.labelAuction.TabIndex = 2;
            // 
            // cbAuction
            // 
            this.cbAuction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAuction.Items.AddRange(new object[] { "1", "3", "5", "7", "10" });
            this.cbAuction.Location = new System.Drawing.Point(150, 47);
            this.cbAuction.Name = "cbAuction";
            this.cbAuction.Size = new System.Drawing.Size(80, 21);
            this.cbAuction.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.FaText = "\uF058";
            this.btnOk.Location = new System.Drawing.Point(98, 82);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(132, 34);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "#Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // eBayDuration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(244, 128);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cbAuction);
            this.Controls.Add(this.labelAuction);
            this.Controls.Add(this.cbFixed);
            this.Controls.Add(this.labelFixed);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "eBayDuration";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "@DuraBtn";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelFixed;
        private System.Windows.Forms.ComboBox cbFixed;
        private System.Windows.Forms.Label labelAuction;
        private System.Windows.Forms.ComboBox cbAuction;
        private kFaButton btnOk;
    }
}
