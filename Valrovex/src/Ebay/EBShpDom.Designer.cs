namespace Valrovex.Ebay
{
  partial class EBShpDom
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
      this.kapShpDom = new Valrovex.PelritixUILib.KActionPanel();
      this.label14 = new System.Windows.Forms.Label();
      this.gridCombineDom = new System.Windows.Forms.DataGridView();
      this.gridShpDom = new System.Windows.Forms.DataGridView();
      this.kapShpDom.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridCombineDom)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridShpDom)).BeginInit();
      this.SuspendLayout();
      // 
      // kapShpDom
      // 
      this.kapShpDom.BackColor = System.Drawing.Color.DarkOrange;
      this.kapShpDom.Controls.Add(this.label14);
      this.kapShpDom.Controls.Add(this.gridCombineDom);
      this.kapShpDom.Controls.Add(this.gridShpDom);
      this.kapShpDom.LabelHeight = 25;
      this.kapShpDom.Location = new System.Drawing.Point(3, 3);
      this.kapShpDom.Name = "kapShpDom";
      this.kapShpDom.Size = new System.Drawing.Size(720, 282);
      this.kapShpDom.TabIndex = 27;
      this.kapShpDom.Text = "@EBShpDom";
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label14.ForeColor = System.Drawing.Color.White;
      this.label14.Location = new System.Drawing.Point(3, 265);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(16, 13);
      this.label14.TabIndex = 30;
      this.label14.Text = "...";
      this.label14.Visible = false;
      // 
      // gridCombineDom
      // 
      this.gridCombineDom.AllowUserToAddRows = false;
      this.gridCombineDom.AllowUserToDeleteRows = false;
      this.gridCombineDom.AllowUserToOrderColumns = true;
      this.gridCombineDom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gridCombineDom.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.gridCombineDom.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridCombineDom.Location = new System.Drawing.Point(4, 182);
      this.gridCombineDom.MultiSelect = false;
      this.gridCombineDom.Name = "gridCombineDom";
      this.gridCombineDom.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
      this.gridCombineDom.Size = new System.Drawing.Size(713, 96);
      this.gridCombineDom.TabIndex = 27;
      this.gridCombineDom.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridDom_DataError);
      // 
      // gridShpDom
      // 
      this.gridShpDom.AllowUserToAddRows = false;
      this.gridShpDom.AllowUserToDeleteRows = false;
      this.gridShpDom.AllowUserToOrderColumns = true;
      this.gridShpDom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.gridShpDom.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.gridShpDom.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.gridShpDom.Location = new System.Drawing.Point(3, 25);
      this.gridShpDom.MultiSelect = false;
      this.gridShpDom.Name = "gridShpDom";
      this.gridShpDom.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
      this.gridShpDom.Size = new System.Drawing.Size(714, 151);
      this.gridShpDom.TabIndex = 26;
      this.gridShpDom.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridShpDom_CellEndEdit);
      this.gridShpDom.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.gridDom_DataError);
      // 
      // EBShpDom
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.kapShpDom);
      this.Name = "EBShpDom";
      this.Size = new System.Drawing.Size(726, 288);
      this.kapShpDom.ResumeLayout(false);
      this.kapShpDom.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridCombineDom)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridShpDom)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion

    private Valrovex.PelritixUILib.KActionPanel kapShpDom;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.DataGridView gridCombineDom;
    private System.Windows.Forms.DataGridView gridShpDom;
  }
}
