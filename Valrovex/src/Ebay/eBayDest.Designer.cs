using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    partial class eBayDest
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
            this.labelService = new System.Windows.Forms.Label();
            this.clbDest = new System.Windows.Forms.CheckedListBox();
            this.btnOk = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // labelService
            // 
            this.labelService.AutoSize = true;
            this.labelService.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelService.Location = new System.Drawing.Point(12, 12);
            this.labelService.Name = "labelService";
            this.labelService.Size = new System.Drawing.Size(70, 16);
            this.labelService.TabIndex = 0;
            // 
            // clbDest
            // 
            this.clbDest.CheckOnClick = true;
            this.clbDest.FormattingEnabled = true;
            this.clbDest.Location = new System.Drawing.Point(15, 36);
            this.clbDest.Name = "clbDest";
            this.clbDest.Size = new System.Drawing.Size(300, 274);
            this.clbDest.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.FaText = "\uF058";
            this.btnOk.Location = new System.Drawing.Point(183, 320);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(132, 34);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "#Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // eBayDest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 366);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.clbDest);
            this.Controls.Add(this.labelService);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "eBayDest";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "@Destinations";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelService;
        private System.Windows.Forms.CheckedListBox clbDest;
        private kFaButton btnOk;
    }
}
