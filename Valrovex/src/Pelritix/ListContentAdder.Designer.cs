using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
    partial class ListContentAdder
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
            this.labelList = new System.Windows.Forms.Label();
            this.txtEntries = new System.Windows.Forms.TextBox();
            this.btnOk = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // labelList
            // 
            this.labelList.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelList.Location = new System.Drawing.Point(12, 9);
            this.labelList.Name = "labelList";
            this.labelList.Size = new System.Drawing.Size(400, 36);
            this.labelList.TabIndex = 0;
            // 
            // txtEntries
            // 
            this.txtEntries.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEntries.Location = new System.Drawing.Point(12, 48);
            this.txtEntries.Multiline = true;
            this.txtEntries.Name = "txtEntries";
            this.txtEntries.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtEntries.Size = new System.Drawing.Size(400, 300);
            this.txtEntries.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.FaText = "\uF055";
            this.btnOk.Location = new System.Drawing.Point(280, 358);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(132, 34);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "Add";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // ListContentAdder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 404);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtEntries);
            this.Controls.Add(this.labelList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListContentAdder";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add content";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelList;
        private System.Windows.Forms.TextBox txtEntries;
        private kFaButton btnOk;
    }
}
