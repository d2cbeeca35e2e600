using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Valrovex.Ebay
{
	public partial class EBDescTmpl : UserControl
	{
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private IContainer components;

		private void InitializeComponent()
		{
			kapDescTmpl = new Valrovex.PelritixUILib.KActionPanel();
			lbStoreName = new System.Windows.Forms.Label();
			txtStoreName = new System.Windows.Forms.TextBox();
			lbAdPayments = new System.Windows.Forms.Label();
			txtAdPayments = new System.Windows.Forms.TextBox();
			lbAdShipping = new System.Windows.Forms.Label();
			txtAdShipping = new System.Windows.Forms.TextBox();
			lbAdReturns = new System.Windows.Forms.Label();
			txtAdReturns = new System.Windows.Forms.TextBox();
			lbAdAbout = new System.Windows.Forms.Label();
			txtAdAbout = new System.Windows.Forms.TextBox();
			kapDescTmpl.SuspendLayout();
			SuspendLayout();
			// 
			// kapDescTmpl
			// 
			kapDescTmpl.BackColor = System.Drawing.SystemColors.Control;
			kapDescTmpl.Controls.Add(lbStoreName);
			kapDescTmpl.Controls.Add(txtStoreName);
			kapDescTmpl.Controls.Add(lbAdPayments);
			kapDescTmpl.Controls.Add(txtAdPayments);
			kapDescTmpl.Controls.Add(lbAdShipping);
			kapDescTmpl.Controls.Add(txtAdShipping);
			kapDescTmpl.Controls.Add(lbAdReturns);
			kapDescTmpl.Controls.Add(txtAdReturns);
			kapDescTmpl.Controls.Add(lbAdAbout);
			kapDescTmpl.Controls.Add(txtAdAbout);
			kapDescTmpl.LabelHeight = 26;
			kapDescTmpl.Location = new System.Drawing.Point(0, 0);
			kapDescTmpl.Name = "kapDescTmpl";
			kapDescTmpl.Size = new System.Drawing.Size(720, 486);
			kapDescTmpl.TabIndex = 0;
			kapDescTmpl.Text = "Description";
			// 
			// lbStoreName
			// 
			lbStoreName.AutoSize = true;
			lbStoreName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			lbStoreName.Location = new System.Drawing.Point(3, 31);
			lbStoreName.Name = "lbStoreName";
			lbStoreName.Size = new System.Drawing.Size(100, 16);
			lbStoreName.TabIndex = 1;
			lbStoreName.Text = "Store name";
			// 
			// txtStoreName
			// 
			txtStoreName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtStoreName.Location = new System.Drawing.Point(6, 47);
			txtStoreName.Name = "txtStoreName";
			txtStoreName.Size = new System.Drawing.Size(706, 22);
			txtStoreName.TabIndex = 2;
			// 
			// lbAdPayments
			// 
			lbAdPayments.AutoSize = true;
			lbAdPayments.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			lbAdPayments.Location = new System.Drawing.Point(3, 75);
			lbAdPayments.Name = "lbAdPayments";
			lbAdPayments.Size = new System.Drawing.Size(100, 16);
			lbAdPayments.TabIndex = 3;
			lbAdPayments.Text = "Payments";
			// 
			// txtAdPayments
			// 
			txtAdPayments.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtAdPayments.Location = new System.Drawing.Point(6, 91);
			txtAdPayments.Multiline = true;
			txtAdPayments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			txtAdPayments.Name = "txtAdPayments";
			txtAdPayments.Size = new System.Drawing.Size(706, 70);
			txtAdPayments.TabIndex = 4;
			// 
			// lbAdShipping
			// 
			lbAdShipping.AutoSize = true;
			lbAdShipping.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			lbAdShipping.Location = new System.Drawing.Point(3, 167);
			lbAdShipping.Name = "lbAdShipping";
			lbAdShipping.Size = new System.Drawing.Size(100, 16);
			lbAdShipping.TabIndex = 5;
			lbAdShipping.Text = "Shipping";
			// 
			// txtAdShipping
			// 
			txtAdShipping.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtAdShipping.Location = new System.Drawing.Point(6, 183);
			txtAdShipping.Multiline = true;
			txtAdShipping.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			txtAdShipping.Name = "txtAdShipping";
			txtAdShipping.Size = new System.Drawing.Size(706, 70);
			txtAdShipping.TabIndex = 6;
			// 
			// lbAdReturns
			// 
			lbAdReturns.AutoSize = true;
			lbAdReturns.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			lbAdReturns.Location = new System.Drawing.Point(3, 259);
			lbAdReturns.Name = "lbAdReturns";
			lbAdReturns.Size = new System.Drawing.Size(100, 16);
			lbAdReturns.TabIndex = 7;
			lbAdReturns.Text = "Returns";
			// 
			// txtAdReturns
			// 
			txtAdReturns.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtAdReturns.Location = new System.Drawing.Point(6, 275);
			txtAdReturns.Multiline = true;
			txtAdReturns.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			txtAdReturns.Name = "txtAdReturns";
			txtAdReturns.Size = new System.Drawing.Size(706, 70);
			txtAdReturns.TabIndex = 8;
			// 
			// lbAdAbout
			// 
			lbAdAbout.AutoSize = true;
			lbAdAbout.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			lbAdAbout.Location = new System.Drawing.Point(3, 351);
			lbAdAbout.Name = "lbAdAbout";
			lbAdAbout.Size = new System.Drawing.Size(100, 16);
			lbAdAbout.TabIndex = 9;
			lbAdAbout.Text = "About us";
			// 
			// txtAdAbout
			// 
			txtAdAbout.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtAdAbout.Location = new System.Drawing.Point(6, 367);
			txtAdAbout.Multiline = true;
			txtAdAbout.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			txtAdAbout.Name = "txtAdAbout";
			txtAdAbout.Size = new System.Drawing.Size(706, 70);
			txtAdAbout.TabIndex = 10;
			// 
			// EBDescTmpl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(kapDescTmpl);
			Name = "EBDescTmpl";
			Size = new System.Drawing.Size(724, 489);
			kapDescTmpl.ResumeLayout(false);
			kapDescTmpl.PerformLayout();
			ResumeLayout(false);
		}
		private Valrovex.PelritixUILib.KActionPanel kapDescTmpl;
		private Label lbStoreName;
		private TextBox txtStoreName;
		private Label lbAdPayments;
		private TextBox txtAdPayments;
		private Label lbAdShipping;
		private TextBox txtAdShipping;
		private Label lbAdReturns;
		private TextBox txtAdReturns;
		private Label lbAdAbout;
		private TextBox txtAdAbout;
	}
}
