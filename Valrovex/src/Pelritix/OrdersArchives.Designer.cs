namespace Valrovex.Pelritix
{
  partial class OrdersArchives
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

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.dtpTo = new System.Windows.Forms.DateTimePicker();
      this.dtpFrom = new System.Windows.Forms.DateTimePicker();
      this.grdAllOrders = new System.Windows.Forms.DataGridView();
      this.kapAllOrders = new Valrovex.PelritixUILib.KActionPanel();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.grdAllOrders)).BeginInit();
      this.kapAllOrders.SuspendLayout();
      this.SuspendLayout();
      // 
      // dtpTo
      // 
      this.dtpTo.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dtpTo.Location = new System.Drawing.Point(361, 26);
      this.dtpTo.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.dtpTo.MaxDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
      this.dtpTo.MinDate = new System.DateTime(2015, 1, 1, 0, 0, 0, 0);
      this.dtpTo.Name = "dtpTo";
      this.dtpTo.Size = new System.Drawing.Size(200, 31);
      this.dtpTo.TabIndex = 28;
      // 
      // dtpFrom
      // 
      this.dtpFrom.CalendarFont = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.dtpFrom.Location = new System.Drawing.Point(146, 26);
      this.dtpFrom.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.dtpFrom.MaxDate = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
      this.dtpFrom.MinDate = new System.DateTime(2015, 1, 1, 0, 0, 0, 0);
      this.dtpFrom.Name = "dtpFrom";
      this.dtpFrom.Size = new System.Drawing.Size(200, 31);
      this.dtpFrom.TabIndex = 27;
      // 
      // grdAllOrders
      // 
      this.grdAllOrders.AllowUserToAddRows = false;
      this.grdAllOrders.AllowUserToDeleteRows = false;
      this.grdAllOrders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.grdAllOrders.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.grdAllOrders.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.grdAllOrders.Location = new System.Drawing.Point(0, 26);
      this.grdAllOrders.Name = "grdAllOrders";
      this.grdAllOrders.ReadOnly = true;
      this.grdAllOrders.Size = new System.Drawing.Size(897, 538);
      this.grdAllOrders.TabIndex = 26;
      // 
      // kapAllOrders
      // 
      this.kapAllOrders.Controls.Add(this.dtpTo);
      this.kapAllOrders.Controls.Add(this.dtpFrom);
      this.kapAllOrders.Controls.Add(this.grdAllOrders);
      this.kapAllOrders.Dock = System.Windows.Forms.DockStyle.Fill;
      this.kapAllOrders.LabelHeight = 26;
      this.kapAllOrders.Location = new System.Drawing.Point(0, 0);
      this.kapAllOrders.Name = "kapAllOrders";
      this.kapAllOrders.Size = new System.Drawing.Size(897, 564);
      this.kapAllOrders.TabIndex = 2;
      // 
      // OrdersArchives
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(897, 564);
      this.Controls.Add(this.kapAllOrders);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "OrdersArchives";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "OrdersArchives";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OrdersArchives_FormClosed);
      this.Load += new System.EventHandler(this.OrdersArchives_Load);
      ((System.ComponentModel.ISupportInitialize)(this.grdAllOrders)).EndInit();
      this.kapAllOrders.ResumeLayout(false);
      this.kapAllOrders.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.DateTimePicker dtpTo;
    private System.Windows.Forms.DateTimePicker dtpFrom;
    private System.Windows.Forms.DataGridView grdAllOrders;
    private Valrovex.PelritixUILib.KActionPanel kapAllOrders;
    private System.Windows.Forms.ToolTip toolTip1;
  }
}
