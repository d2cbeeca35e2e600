namespace Valrovex.Pelritix
{
    partial class Buyers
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
            this.kapBuyer = new Valrovex.PelritixUILib.KActionPanel();
            this.kRatedUser1 = new Valrovex.Pelritix.kRatedUser();
            this.grdOrders = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.grdOrders)).BeginInit();
            this.kapBuyer.SuspendLayout();
            this.SuspendLayout();
            // 
            // kRatedUser1
            // 
            this.kRatedUser1.BackColor = System.Drawing.Color.Transparent;
            this.kRatedUser1.Location = new System.Drawing.Point(6, 32);
            this.kRatedUser1.Name = "kRatedUser1";
            this.kRatedUser1.Size = new System.Drawing.Size(300, 21);
            this.kRatedUser1.TabIndex = 1;
            // 
            // grdOrders
            // 
            this.grdOrders.AllowUserToAddRows = false;
            this.grdOrders.AllowUserToDeleteRows = false;
            this.grdOrders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdOrders.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grdOrders.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdOrders.Location = new System.Drawing.Point(0, 60);
            this.grdOrders.Name = "grdOrders";
            this.grdOrders.ReadOnly = true;
            this.grdOrders.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdOrders.Size = new System.Drawing.Size(700, 400);
            this.grdOrders.TabIndex = 2;
            this.grdOrders.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdOrders_CellDoubleClick);
            // 
            // kapBuyer
            // 
            this.kapBuyer.Controls.Add(this.kRatedUser1);
            this.kapBuyer.Controls.Add(this.grdOrders);
            this.kapBuyer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kapBuyer.LabelHeight = 26;
            this.kapBuyer.Location = new System.Drawing.Point(0, 0);
            this.kapBuyer.Name = "kapBuyer";
            this.kapBuyer.Size = new System.Drawing.Size(700, 460);
            this.kapBuyer.TabIndex = 0;
            // 
            // Buyers
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 460);
            this.Controls.Add(this.kapBuyer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Buyers";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Buyers";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Buyers_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.grdOrders)).EndInit();
            this.kapBuyer.ResumeLayout(false);
            this.kapBuyer.PerformLayout();
            this.ResumeLayout(false);
        }

        private Valrovex.PelritixUILib.KActionPanel kapBuyer;
        private Valrovex.Pelritix.kRatedUser kRatedUser1;
        private System.Windows.Forms.DataGridView grdOrders;
    }
}
