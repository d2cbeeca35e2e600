namespace Valrovex.Pelritix
{
    partial class LabelExport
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
            this.lbIcon = new System.Windows.Forms.Label();
            this.lbCount = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.btnExport = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // lbIcon
            // 
            this.lbIcon.BackColor = System.Drawing.Color.Gainsboro;
            this.lbIcon.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbIcon.ForeColor = System.Drawing.Color.DarkOrange;
            this.lbIcon.Location = new System.Drawing.Point(0, 0);
            this.lbIcon.Name = "lbIcon";
            this.lbIcon.Size = new System.Drawing.Size(80, 90);
            this.lbIcon.TabIndex = 0;
            this.lbIcon.Text = "\uF02C";
            this.lbIcon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbCount
            // 
            this.lbCount.BackColor = System.Drawing.Color.Gainsboro;
            this.lbCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCount.ForeColor = System.Drawing.Color.DimGray;
            this.lbCount.Location = new System.Drawing.Point(80, 0);
            this.lbCount.Name = "lbCount";
            this.lbCount.Size = new System.Drawing.Size(400, 90);
            this.lbCount.TabIndex = 1;
            this.lbCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(12, 104);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(416, 20);
            this.txtFile.TabIndex = 2;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(434, 102);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(34, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FaText = "\uF057";
            this.btnCancel.Location = new System.Drawing.Point(194, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(134, 35);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "#Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnExport
            // 
            this.btnExport.FaText = "\uF0C7";
            this.btnExport.Location = new System.Drawing.Point(334, 140);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(134, 35);
            this.btnExport.TabIndex = 4;
            this.btnExport.Text = "@Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // LabelExport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 187);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.lbCount);
            this.Controls.Add(this.lbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LabelExport";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "@Labels";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbIcon;
        private System.Windows.Forms.Label lbCount;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button btnBrowse;
        private Valrovex.PelritixUILib.kFaButton btnCancel;
        private Valrovex.PelritixUILib.kFaButton btnExport;
    }
}
