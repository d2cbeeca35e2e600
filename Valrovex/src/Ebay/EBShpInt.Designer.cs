namespace Valrovex.Ebay
{
  partial class EBShpInt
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

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.kapShpInt = new Valrovex.PelritixUILib.KActionPanel();
      this.cbEbayGlobalShipping = new System.Windows.Forms.CheckBox();
      this.label15 = new System.Windows.Forms.Label();
      this.gridCombineInt = new System.Windows.Forms.DataGridView();
      this.gridShpInt = new System.Windows.Forms.DataGridView();
      this.kapShpInt.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridCombineInt)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridShpInt)).BeginInit();
      this.SuspendLayout();
      // 
      // kapShpInt
      // 
      this.kapShpInt.BackColor = System.Drawing.Color.DarkOrange;
      this.kapShpInt.Controls.Add(this.cbEbayGlobalShipping);
      this.kapShpInt.Controls.Add(this.label15);
      this.kapShpInt.Controls.Add(this.gridCombineInt);
      this.kapShpInt.Controls.Add(this.gridShpInt);
      this.kapShpInt.LabelHeight = 25;
      this.kapShpInt.Location = new System.Drawing.Point(3, 3);
      this.kapShpInt.Name = "kapShpInt";
      this.kapShpInt.Size = new System.Drawing.Size(720, 282);
      this.kapShpInt.TabIndex = 28;
      this.kapShpInt.Text = "@EBShpInt";
      // 
      // cbEbayGlobalShipping
      // 
      this.cbEbayGlobalShipping.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.cbEbayGlobalShipping.ForeColor = System.Drawing.Color.White;
      this.cbEbayGlobalShipping.Location = new System.Drawing.Point(259, 1);
      this.cbEbayGlobalShipping.Margin = new System.Windows.Forms.Padding(3, 1, 3, 0);
      this.cbEbayGlobalShipping.Name = "cbEbayGlobalShipping";
      this.cbEbayGlobalShipping.Size = new System.Drawing.Size(300, 22);
      this.cbEbayGlobalShipping.TabIndex = 30;
      this.cbEbayGlobalShipping.Text = "Use eBay Global Shipping Program";
      this.cbEbayGlobalShipping.UseVisualStyleBackColor = true;
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label15.ForeColor = System.Drawing.Color.White;
      this.label15.Location = new System.Drawing.Point(3, 266);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(16, 13);
      this.label15.TabIndex = 29;
      this.label15.Text = "...";
      this.label15.Visible = false;
      // 
      // gridCombineInt
      // 
      this.gridCombineInt.AllowUserToAddRows = false;
      this.gridCombineInt.AllowUserToDeleteRows = false;
      this.gridCombineInt.AllowUserToOrderColumns = true;
      this.gridCombineInt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gridCombineInt.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.gridCombineInt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridCombineInt.Location = new System.Drawing.Point(3, 183);
      this.gridCombineInt.MultiSelect = false;
      this.gridCombineInt.Name = "gridCombineInt";
      this.gridCombineInt.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.gridCombineInt.Size = new System.Drawing.Size(713, 96);
      this.gridCombineInt.TabIndex = 28;
      this.gridCombineInt.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridInt_DataError);
      // 
      // gridShpInt
      // 
      this.gridShpInt.AllowUserToAddRows = false;
      this.gridShpInt.AllowUserToDeleteRows = false;
      this.gridShpInt.AllowUserToOrderColumns = true;
      this.gridShpInt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gridShpInt.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.gridShpInt.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridShpInt.Location = new System.Drawing.Point(3, 25);
      this.gridShpInt.MultiSelect = false;
      this.gridShpInt.Name = "gridShpInt";
      this.gridShpInt.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.gridShpInt.Size = new System.Drawing.Size(714, 152);
      this.gridShpInt.TabIndex = 27;
      this.gridShpInt.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridShpInt_CellContentClick);
      this.gridShpInt.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridShpInt_CellEndEdit);
      this.gridShpInt.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridInt_DataError);
      // 
      // EBShpInt
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.kapShpInt);
      this.Name = "EBShpInt";
      this.Size = new System.Drawing.Size(726, 288);
      this.kapShpInt.ResumeLayout(false);
      this.kapShpInt.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridCombineInt)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridShpInt)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Valrovex.PelritixUILib.KActionPanel kapShpInt;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.DataGridView gridCombineInt;
    private System.Windows.Forms.DataGridView gridShpInt;
    private System.Windows.Forms.CheckBox cbEbayGlobalShipping;
  }
}
