namespace Valrovex.Pelritix
{
    partial class QueryParam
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
            this.btnOk = new Valrovex.PelritixUILib.kFaButton();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.FaText = "\uF058";
            this.btnOk.Location = new System.Drawing.Point(434, 171);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(91, 39);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // QueryParam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(531, 215);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QueryParam";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "QueryParam";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.QueryParam_FormClosed);
            this.ResumeLayout(false);

        }

        private Valrovex.PelritixUILib.kFaButton btnOk;
    }
}
