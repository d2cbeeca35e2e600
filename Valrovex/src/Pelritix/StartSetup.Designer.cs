namespace Valrovex.Pelritix
{
	partial class StartSetup
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.richTextBox1 = new System.Windows.Forms.RichTextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.kFaButAction = new Valrovex.PelritixUILib.kFaButton();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.kFabStoreName = new Valrovex.PelritixUILib.kFaButton();
			this.kFabStoreDetails = new Valrovex.PelritixUILib.kFaButton();
			this.kFabReturns = new Valrovex.PelritixUILib.kFaButton();
			this.kFabShipping = new Valrovex.PelritixUILib.kFaButton();
			this.kFabAutoAnswers = new Valrovex.PelritixUILib.kFaButton();
			this.kFabPayments = new Valrovex.PelritixUILib.kFaButton();
			this.lbError = new System.Windows.Forms.Label();
			this.kFabEbay = new Valrovex.PelritixUILib.kFaButton();
			this.lbTools = new System.Windows.Forms.Label();
			this.picBigLogo = new System.Windows.Forms.PictureBox();
			this.picSplash = new System.Windows.Forms.PictureBox();
			this.tableLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picBigLogo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picSplash)).BeginInit();
			this.SuspendLayout();
			// 
			// richTextBox1
			// 
			this.richTextBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox1.BackColor = System.Drawing.Color.Gainsboro;
			this.richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox1.Cursor = System.Windows.Forms.Cursors.Default;
			this.richTextBox1.Location = new System.Drawing.Point(0, 0);
			this.richTextBox1.Margin = new System.Windows.Forms.Padding(0);
			this.richTextBox1.Name = "richTextBox1";
			this.richTextBox1.ReadOnly = true;
			this.richTextBox1.Size = new System.Drawing.Size(1032, 310);
			this.richTextBox1.TabIndex = 0;
			this.richTextBox1.TabStop = false;
			this.richTextBox1.Text = "";
			this.richTextBox1.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.richTextBox1_LinkClicked);
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.ForeColor = System.Drawing.Color.Gray;
			this.label1.Location = new System.Drawing.Point(5, 633);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(61, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "@WebReq";
			// 
			// kFaButAction
			// 
			this.kFaButAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.kFaButAction.FaText = "\uf058";
			this.kFaButAction.Location = new System.Drawing.Point(823, 610);
			this.kFaButAction.Name = "kFaButAction";
			this.kFaButAction.Size = new System.Drawing.Size(231, 35);
			this.kFaButAction.TabIndex = 1;
			this.kFaButAction.Text = "Save and close";
			this.kFaButAction.Click += new System.EventHandler(this.kFaButton1_Click);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.richTextBox1, 0, 0);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(15, 92);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 2;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 200F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(1032, 510);
			this.tableLayoutPanel1.TabIndex = 10;
			// 
			// kFabStoreName
			// 
			this.kFabStoreName.FaText = "";
			this.kFabStoreName.Location = new System.Drawing.Point(8, 6);
			this.kFabStoreName.Name = "kFabStoreName";
			this.kFabStoreName.Size = new System.Drawing.Size(240, 33);
			this.kFabStoreName.TabIndex = 11;
			this.kFabStoreName.Text = "@StoreN";
			this.kFabStoreName.Visible = false;
			this.kFabStoreName.Click += new System.EventHandler(this.kFabStore_Click);
			// 
			// kFabStoreDetails
			// 
			this.kFabStoreDetails.FaText = "";
			this.kFabStoreDetails.Location = new System.Drawing.Point(8, 45);
			this.kFabStoreDetails.Name = "kFabStoreDetails";
			this.kFabStoreDetails.Size = new System.Drawing.Size(240, 33);
			this.kFabStoreDetails.TabIndex = 12;
			this.kFabStoreDetails.Text = "@StoreD";
			this.kFabStoreDetails.Visible = false;
			this.kFabStoreDetails.Click += new System.EventHandler(this.kFabStore_Click);
			// 
			// kFabReturns
			// 
			this.kFabReturns.Enabled = false;
			this.kFabReturns.FaText = "";
			this.kFabReturns.Location = new System.Drawing.Point(500, 45);
			this.kFabReturns.Name = "kFabReturns";
			this.kFabReturns.Size = new System.Drawing.Size(240, 33);
			this.kFabReturns.TabIndex = 14;
			this.kFabReturns.Text = "@RtrPolicy";
			this.kFabReturns.Visible = false;
			this.kFabReturns.Click += new System.EventHandler(this.kFabStore_Click);
			// 
			// kFabShipping
			// 
			this.kFabShipping.FaText = "";
			this.kFabShipping.Location = new System.Drawing.Point(254, 6);
			this.kFabShipping.Name = "kFabShipping";
			this.kFabShipping.Size = new System.Drawing.Size(240, 33);
			this.kFabShipping.TabIndex = 13;
			this.kFabShipping.Text = "@ShipRules";
			this.kFabShipping.Visible = false;
			this.kFabShipping.Click += new System.EventHandler(this.kFabStore_Click);
			// 
			// kFabAutoAnswers
			// 
			this.kFabAutoAnswers.FaText = "";
			this.kFabAutoAnswers.Location = new System.Drawing.Point(254, 45);
			this.kFabAutoAnswers.Name = "kFabAutoAnswers";
			this.kFabAutoAnswers.Size = new System.Drawing.Size(240, 33);
			this.kFabAutoAnswers.TabIndex = 16;
			this.kFabAutoAnswers.Text = "@AutoAnswers";
			this.kFabAutoAnswers.Visible = false;
			this.kFabAutoAnswers.Click += new System.EventHandler(this.kFabStore_Click);
			// 
			// kFabPayments
			// 
			this.kFabPayments.FaText = "";
			this.kFabPayments.Location = new System.Drawing.Point(500, 6);
			this.kFabPayments.Name = "kFabPayments";
			this.kFabPayments.Size = new System.Drawing.Size(240, 33);
			this.kFabPayments.TabIndex = 15;
			this.kFabPayments.Text = "@PayModes";
			this.kFabPayments.Visible = false;
			this.kFabPayments.Click += new System.EventHandler(this.kFabStore_Click);
			// 
			// lbError
			// 
			this.lbError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lbError.BackColor = System.Drawing.Color.White;
			this.lbError.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbError.ForeColor = System.Drawing.Color.Red;
			this.lbError.Location = new System.Drawing.Point(15, 610);
			this.lbError.Name = "lbError";
			this.lbError.Size = new System.Drawing.Size(802, 35);
			this.lbError.TabIndex = 18;
			this.lbError.Text = "err";
			this.lbError.Visible = false;
			// 
			// kFabEbay
			// 
			this.kFabEbay.FaText = "";
			this.kFabEbay.Location = new System.Drawing.Point(746, 6);
			this.kFabEbay.Name = "kFabEbay";
			this.kFabEbay.Size = new System.Drawing.Size(186, 33);
			this.kFabEbay.TabIndex = 21;
			this.kFabEbay.Text = "@EBSell";
			this.kFabEbay.Visible = false;
			this.kFabEbay.Click += new System.EventHandler(this.kFabEbay_Click);
			// 
			// lbTools
			// 
			this.lbTools.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lbTools.BackColor = System.Drawing.Color.DarkOrange;
			this.lbTools.Cursor = System.Windows.Forms.Cursors.Hand;
			this.lbTools.Font = this.CreateCustomFont(48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbTools.ForeColor = System.Drawing.Color.White;
			this.lbTools.Location = new System.Drawing.Point(979, 5);
			this.lbTools.Name = "lbTools";
			this.lbTools.Size = new System.Drawing.Size(76, 65);
			this.lbTools.TabIndex = 23;
			this.lbTools.Text = "\uf013";
			this.lbTools.Click += new System.EventHandler(this.lbTools_Click);
			// 
			// picBigLogo
			// 
			this.picBigLogo.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.picBigLogo.Image = global::Valrovex.Properties.Resources.picBigLogo4_Image;
			this.picBigLogo.Location = new System.Drawing.Point(341, 5);
			this.picBigLogo.Name = "picBigLogo";
			this.picBigLogo.Size = new System.Drawing.Size(386, 88);
			this.picBigLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picBigLogo.TabIndex = 8;
			this.picBigLogo.TabStop = false;
			// 
			// picSplash
			// 
			this.picSplash.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.picSplash.Location = new System.Drawing.Point(108, 112);
			this.picSplash.Name = "picSplash";
			this.picSplash.Size = new System.Drawing.Size(846, 368);
			this.picSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picSplash.TabIndex = 9;
			this.picSplash.TabStop = false;
			this.picSplash.Visible = false;
			// 
			// StartSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Gainsboro;
			this.ClientSize = new System.Drawing.Size(1060, 651);
			this.Controls.Add(this.lbTools);
			this.Controls.Add(this.kFabEbay);
			this.Controls.Add(this.lbError);
			this.Controls.Add(this.kFabAutoAnswers);
			this.Controls.Add(this.kFabPayments);
			this.Controls.Add(this.kFabReturns);
			this.Controls.Add(this.kFabShipping);
			this.Controls.Add(this.kFabStoreDetails);
			this.Controls.Add(this.kFabStoreName);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.picBigLogo);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.kFaButAction);
			this.Controls.Add(this.picSplash);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "StartSetup";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "StartSetup";
			this.Load += new System.EventHandler(this.StartSetup_Load);
			this.tableLayoutPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picBigLogo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picSplash)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.RichTextBox richTextBox1;
		private Valrovex.PelritixUILib.kFaButton kFaButAction;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox picBigLogo;
		private System.Windows.Forms.PictureBox picSplash;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private Valrovex.PelritixUILib.kFaButton kFabStoreName;
		private Valrovex.PelritixUILib.kFaButton kFabStoreDetails;
		private Valrovex.PelritixUILib.kFaButton kFabReturns;
		private Valrovex.PelritixUILib.kFaButton kFabShipping;
		private Valrovex.PelritixUILib.kFaButton kFabAutoAnswers;
		private Valrovex.PelritixUILib.kFaButton kFabPayments;
		private System.Windows.Forms.Label lbError;
		private Valrovex.PelritixUILib.kFaButton kFabEbay;
		private System.Windows.Forms.Label lbTools;
	}
}
