using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Valrovex.Ebay
{
	public partial class EBStore : UserControl
	{
		// UserControl1 overrides dispose to clean up the component list.
		[System.Diagnostics.DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		// Required by the Windows Form Designer
		private IContainer components;

		// NOTE: The following procedure is required by the Windows Form Designer
		// It can be modified using the Windows Form Designer.  
		// Do not modify it using the code editor.

		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			kapStore = new Valrovex.PelritixUILib.KActionPanel();
			label17 = new System.Windows.Forms.Label();
			gridCategMap = new System.Windows.Forms.DataGridView();
			label16 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			txtStoreId = new System.Windows.Forms.TextBox();
			kapStore.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)gridCategMap).BeginInit();
			SuspendLayout();
			// 
			// kapStore
			// 
			kapStore.BackColor = System.Drawing.SystemColors.Control;
			kapStore.Controls.Add(label17);
			kapStore.Controls.Add(gridCategMap);
			kapStore.Controls.Add(label16);
			kapStore.Controls.Add(label1);
			kapStore.Controls.Add(txtStoreId);
			kapStore.LabelHeight = 26;
			kapStore.Location = new System.Drawing.Point(0, 0);
			kapStore.Name = "kapStore";
			kapStore.Size = new System.Drawing.Size(720, 319);
			kapStore.TabIndex = 29;
			kapStore.Text = "@EBStore";
			// 
			// label17
			// 
			label17.AutoSize = true;
			label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			label17.ForeColor = System.Drawing.Color.White;
			label17.Location = new System.Drawing.Point(0, 306);
			label17.Name = "label17";
			label17.Size = new System.Drawing.Size(16, 13);
			label17.TabIndex = 31;
			label17.Text = "...";
			label17.Visible = false;
			// 
			// gridCategMap
			// 
			gridCategMap.AllowUserToAddRows = false;
			gridCategMap.AllowUserToDeleteRows = false;
			gridCategMap.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			gridCategMap.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			gridCategMap.Location = new System.Drawing.Point(6, 100);
			gridCategMap.Name = "gridCategMap";
			gridCategMap.Size = new System.Drawing.Size(706, 213);
			gridCategMap.TabIndex = 29;
			gridCategMap.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(gridCategMap_CellValueChanged);
			gridCategMap.CurrentCellDirtyStateChanged += new System.EventHandler(gridCategMap_CurrentCellDirtyStateChanged);
			gridCategMap.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(gridCategMap_DataError);
			// 
			// label16
			// 
			label16.AutoSize = true;
			label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			label16.Location = new System.Drawing.Point(3, 80);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(96, 16);
			label16.TabIndex = 28;
			label16.Text = "@EBCatMap";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			label1.Location = new System.Drawing.Point(3, 31);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(116, 16);
			label1.TabIndex = 26;
			label1.Text = "@EBEnterStore";
			// 
			// txtStoreId
			// 
			txtStoreId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtStoreId.Location = new System.Drawing.Point(6, 47);
			txtStoreId.MaxLength = 100;
			txtStoreId.Name = "txtStoreId";
			txtStoreId.Size = new System.Drawing.Size(285, 22);
			txtStoreId.TabIndex = 27;
			// 
			// EBStore
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(kapStore);
			Name = "EBStore";
			Size = new System.Drawing.Size(724, 320);
			kapStore.ResumeLayout(false);
			kapStore.PerformLayout();
			((System.ComponentModel.ISupportInitialize)gridCategMap).EndInit();
			ResumeLayout(false);
		}
		private Valrovex.PelritixUILib.KActionPanel kapStore;
		private Label label17;
		private DataGridView gridCategMap;
		private Label label16;
		private Label label1;
		private TextBox txtStoreId;
	}
}
