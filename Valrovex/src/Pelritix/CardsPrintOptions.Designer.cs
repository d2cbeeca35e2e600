namespace Valrovex.Pelritix
{
    partial class CardsPrintOptions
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
            this.rbInvoice = new System.Windows.Forms.RadioButton();
            this.rbPackSlip = new System.Windows.Forms.RadioButton();
            this.btnCancel = new Valrovex.PelritixUILib.kFaButton();
            this.btnPreview = new Valrovex.PelritixUILib.kFaButton();
            this.btnPrint = new Valrovex.PelritixUILib.kFaButton();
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
            this.lbIcon.Text = "\uF02F";
            this.lbIcon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbCount
            // 
            this.lbCount.BackColor = System.Drawing.Color.Gainsboro;
            this.lbCount.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCount.ForeColor = System.Drawing.Color.DimGray;
            this.lbCount.Location = new System.Drawing.Point(80, 0);
            this.lbCount.Name = "lbCount";
            this.lbCount.Size = new System.Drawing.Size(360, 90);
            this.lbCount.TabIndex = 1;
            this.lbCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rbInvoice
            // 
            this.rbInvoice.Location = new System.Drawing.Point(20, 102);
            this.rbInvoice.Name = "rbInvoice";
            this.rbInvoice.Size = new System.Drawing.Size(200, 24);
            this.rbInvoice.TabIndex = 2;
            this.rbInvoice.Text = "@Invoice";
            // 
            // rbPackSlip
            // 
            this.rbPackSlip.Location = new System.Drawing.Point(20, 130);
            this.rbPackSlip.Name = "rbPackSlip";
            this.rbPackSlip.Size = new System.Drawing.Size(200, 24);
            this.rbPackSlip.TabIndex = 3;
            this.rbPackSlip.Text = "@PackSlip";
            // 
            // btnCancel
            // 
            this.btnCancel.FaText = "\uF057";
            this.btnCancel.Location = new System.Drawing.Point(12, 168);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(134, 35);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "#Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnPreview
            // 
            this.btnPreview.FaText = "\uF06E";
            this.btnPreview.Location = new System.Drawing.Point(152, 168);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(134, 35);
            this.btnPreview.TabIndex = 5;
            this.btnPreview.Text = "@Preview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.FaText = "\uF02F";
            this.btnPrint.Location = new System.Drawing.Point(292, 168);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(134, 35);
            this.btnPrint.TabIndex = 4;
            this.btnPrint.Text = "#Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // CardsPrintOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 215);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.rbPackSlip);
            this.Controls.Add(this.rbInvoice);
            this.Controls.Add(this.lbCount);
            this.Controls.Add(this.lbIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CardsPrintOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "#Print";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CardsPrintOptions_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lbIcon;
        private System.Windows.Forms.Label lbCount;
        private System.Windows.Forms.RadioButton rbInvoice;
        private System.Windows.Forms.RadioButton rbPackSlip;
        private Valrovex.PelritixUILib.kFaButton btnCancel;
        private Valrovex.PelritixUILib.kFaButton btnPreview;
        private Valrovex.PelritixUILib.kFaButton btnPrint;
    }
}
