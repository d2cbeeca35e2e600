using Valrovex.PelritixUILib;

namespace Valrovex.PelritixService
{
    partial class eBaySearch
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
            this.rbTitle = new System.Windows.Forms.RadioButton();
            this.rbEbayId = new System.Windows.Forms.RadioButton();
            this.txtQuery = new System.Windows.Forms.TextBox();
            this.btnOk = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // rbTitle
            // 
            this.rbTitle.AutoSize = true;
            this.rbTitle.Checked = true;
            this.rbTitle.Location = new System.Drawing.Point(12, 12);
            this.rbTitle.Name = "rbTitle";
            this.rbTitle.Size = new System.Drawing.Size(150, 17);
            this.rbTitle.TabIndex = 0;
            this.rbTitle.TabStop = true;
            this.rbTitle.Text = "Words of the title";
            // 
            // rbEbayId
            // 
            this.rbEbayId.AutoSize = true;
            this.rbEbayId.Location = new System.Drawing.Point(180, 12);
            this.rbEbayId.Name = "rbEbayId";
            this.rbEbayId.Size = new System.Drawing.Size(150, 17);
            this.rbEbayId.TabIndex = 1;
            this.rbEbayId.Text = "eBay item numbers (one a line)";
            // 
            // txtQuery
            // 
            this.txtQuery.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtQuery.Location = new System.Drawing.Point(12, 38);
            this.txtQuery.Multiline = true;
            this.txtQuery.Name = "txtQuery";
            this.txtQuery.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtQuery.Size = new System.Drawing.Size(400, 150);
            this.txtQuery.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.FaText = "\uF002";
            this.btnOk.Location = new System.Drawing.Point(280, 198);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(132, 34);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "Search";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // eBaySearch
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 244);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtQuery);
            this.Controls.Add(this.rbEbayId);
            this.Controls.Add(this.rbTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "eBaySearch";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "@EbaySrch";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rbTitle;
        private System.Windows.Forms.RadioButton rbEbayId;
        private System.Windows.Forms.TextBox txtQuery;
        private kFaButton btnOk;
    }
}
