namespace Valrovex.Pelritix
{
	partial class CompleteShipper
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
			this.label1 = new System.Windows.Forms.Label();
			this.lbTitle = new System.Windows.Forms.Label();
			this.lbRem1 = new System.Windows.Forms.Label();
			this.lbRem3 = new System.Windows.Forms.Label();
			this.lbRem4 = new System.Windows.Forms.Label();
			this.lbRem2 = new System.Windows.Forms.Label();
			this.lbWarn1 = new System.Windows.Forms.Label();
			this.lbWarn2 = new System.Windows.Forms.Label();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnCancel = new Valrovex.PelritixUILib.kFaButton();
			this.btnValidate = new Valrovex.PelritixUILib.kFaButton();
			this.SuspendLayout();
			// 
			// lbIcon
			// 
			this.lbIcon.BackColor = System.Drawing.Color.Gainsboro;
			this.lbIcon.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbIcon.ForeColor = System.Drawing.Color.DarkOrange;
			this.lbIcon.Location = new System.Drawing.Point(0, 0);
			this.lbIcon.Name = "lbIcon";
			this.lbIcon.Size = new System.Drawing.Size(827, 116);
			this.lbIcon.TabIndex = 9;
			this.lbIcon.Text = "\uE603";
			this.lbIcon.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Gainsboro;
			this.label1.Font = this.CreateCustomFont(36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.ForeColor = System.Drawing.Color.DarkOrange;
			this.label1.Location = new System.Drawing.Point(0, 116);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(827, 116);
			this.label1.TabIndex = 10;
			this.label1.Text = "\uF0D1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbTitle
			// 
			this.lbTitle.AutoSize = true;
			this.lbTitle.BackColor = System.Drawing.Color.Gainsboro;
			this.lbTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbTitle.ForeColor = System.Drawing.Color.DimGray;
			this.lbTitle.Location = new System.Drawing.Point(83, 16);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(84, 25);
			this.lbTitle.TabIndex = 11;
			this.lbTitle.Text = "LbTitle";
			// 
			// lbRem1
			// 
			this.lbRem1.AutoSize = true;
			this.lbRem1.BackColor = System.Drawing.Color.Gainsboro;
			this.lbRem1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRem1.ForeColor = System.Drawing.Color.Black;
			this.lbRem1.Location = new System.Drawing.Point(107, 53);
			this.lbRem1.Name = "lbRem1";
			this.lbRem1.Size = new System.Drawing.Size(61, 16);
			this.lbRem1.TabIndex = 12;
			this.lbRem1.Text = "lbRem1";
			// 
			// lbRem3
			// 
			this.lbRem3.AutoSize = true;
			this.lbRem3.BackColor = System.Drawing.Color.Gainsboro;
			this.lbRem3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRem3.ForeColor = System.Drawing.Color.Black;
			this.lbRem3.Location = new System.Drawing.Point(107, 95);
			this.lbRem3.Name = "lbRem3";
			this.lbRem3.Size = new System.Drawing.Size(61, 16);
			this.lbRem3.TabIndex = 13;
			this.lbRem3.Text = "lbRem3";
			// 
			// lbRem4
			// 
			this.lbRem4.AutoSize = true;
			this.lbRem4.BackColor = System.Drawing.Color.Gainsboro;
			this.lbRem4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRem4.ForeColor = System.Drawing.Color.Black;
			this.lbRem4.Location = new System.Drawing.Point(107, 116);
			this.lbRem4.Name = "lbRem4";
			this.lbRem4.Size = new System.Drawing.Size(94, 16);
			this.lbRem4.TabIndex = 14;
			this.lbRem4.Text = "@SHCClose";
			// 
			// lbRem2
			// 
			this.lbRem2.AutoSize = true;
			this.lbRem2.BackColor = System.Drawing.Color.Gainsboro;
			this.lbRem2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRem2.ForeColor = System.Drawing.Color.Black;
			this.lbRem2.Location = new System.Drawing.Point(107, 74);
			this.lbRem2.Name = "lbRem2";
			this.lbRem2.Size = new System.Drawing.Size(61, 16);
			this.lbRem2.TabIndex = 15;
			this.lbRem2.Text = "lbRem2";
			// 
			// lbWarn1
			// 
			this.lbWarn1.AutoSize = true;
			this.lbWarn1.BackColor = System.Drawing.Color.Gainsboro;
			this.lbWarn1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbWarn1.ForeColor = System.Drawing.Color.DimGray;
			this.lbWarn1.Location = new System.Drawing.Point(245, 152);
			this.lbWarn1.Name = "lbWarn1";
			this.lbWarn1.Size = new System.Drawing.Size(125, 25);
			this.lbWarn1.TabIndex = 16;
			this.lbWarn1.Text = "@SHCPack";
			// 
			// lbWarn2
			// 
			this.lbWarn2.AutoSize = true;
			this.lbWarn2.BackColor = System.Drawing.Color.Gainsboro;
			this.lbWarn2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbWarn2.ForeColor = System.Drawing.Color.DimGray;
			this.lbWarn2.Location = new System.Drawing.Point(245, 187);
			this.lbWarn2.Name = "lbWarn2";
			this.lbWarn2.Size = new System.Drawing.Size(130, 25);
			this.lbWarn2.TabIndex = 17;
			this.lbWarn2.Text = "@SHCLabel";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.BackColor = System.Drawing.Color.White;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 232);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(827, 265);
			this.flowLayoutPanel1.TabIndex = 18;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.FaText = "\uE603";
			this.btnCancel.Location = new System.Drawing.Point(309, 501);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(253, 35);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "@SHCCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnValidate
			// 
			this.btnValidate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnValidate.FaText = "\uF058";
			this.btnValidate.Location = new System.Drawing.Point(568, 501);
			this.btnValidate.Name = "btnValidate";
			this.btnValidate.Size = new System.Drawing.Size(253, 35);
			this.btnValidate.TabIndex = 7;
			this.btnValidate.Text = "@SHCDone";
			this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
			// 
			// CompleteShipper
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(827, 541);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.lbWarn2);
			this.Controls.Add(this.lbWarn1);
			this.Controls.Add(this.lbRem2);
			this.Controls.Add(this.lbRem4);
			this.Controls.Add(this.lbRem3);
			this.Controls.Add(this.lbRem1);
			this.Controls.Add(this.lbTitle);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lbIcon);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnValidate);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CompleteShipper";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "@ShpComplete";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lbIcon;
		private Valrovex.PelritixUILib.kFaButton btnCancel;
		private Valrovex.PelritixUILib.kFaButton btnValidate;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbTitle;
		private System.Windows.Forms.Label lbRem1;
		private System.Windows.Forms.Label lbRem3;
		private System.Windows.Forms.Label lbRem4;
		private System.Windows.Forms.Label lbRem2;
		private System.Windows.Forms.Label lbWarn1;
		private System.Windows.Forms.Label lbWarn2;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
	}
}
