using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Valrovex.PelritixUILib;

namespace Valrovex.Ebay
{
	public partial class EBSpecInf : UserControl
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
			kapEBay = new KActionPanel();
			cbPRocessTime = new ComboBox();
			chkAllowBuyNow = new CheckBox();
			label13 = new Label();
			lbCanUsEx = new Label();
			txtCanUS = new TextBox();
			lbCanUS = new Label();
			txMinPriceBestOffer = new TextBox();
			kbtnEbaySite = new kFaButton();
			label11 = new Label();
			label2 = new Label();
			txtEbaySellerId = new TextBox();
			label3 = new Label();
			chkAllowBestOffer = new CheckBox();
			txtPaypal = new TextBox();
			label4 = new Label();
			kapEBay.SuspendLayout();
			SuspendLayout();
			// 
			// kapEBay
			// 
			kapEBay.BackColor = System.Drawing.SystemColors.Control;
			kapEBay.Controls.Add(cbPRocessTime);
			kapEBay.Controls.Add(chkAllowBuyNow);
			kapEBay.Controls.Add(label13);
			kapEBay.Controls.Add(lbCanUsEx);
			kapEBay.Controls.Add(txtCanUS);
			kapEBay.Controls.Add(lbCanUS);
			kapEBay.Controls.Add(txMinPriceBestOffer);
			kapEBay.Controls.Add(kbtnEbaySite);
			kapEBay.Controls.Add(label11);
			kapEBay.Controls.Add(label2);
			kapEBay.Controls.Add(txtEbaySellerId);
			kapEBay.Controls.Add(label3);
			kapEBay.Controls.Add(chkAllowBestOffer);
			kapEBay.Controls.Add(txtPaypal);
			kapEBay.Controls.Add(label4);
			kapEBay.LabelHeight = 25;
			kapEBay.Location = new System.Drawing.Point(3, 3);
			kapEBay.Name = "kapEBay";
			kapEBay.Size = new System.Drawing.Size(720, 259);
			kapEBay.TabIndex = 12;
			kapEBay.Text = "@EBSpecInf";
			// 
			// cbPRocessTime
			// 
			cbPRocessTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			cbPRocessTime.FormattingEnabled = true;
			cbPRocessTime.Items.AddRange(new object[] {
			"0",
			"1",
			"2",
			"3",
			"4",
			"5",
			"10",
			"15",
			"20"
        });
			cbPRocessTime.Location = new System.Drawing.Point(507, 115);
			cbPRocessTime.Name = "cbPRocessTime";
			cbPRocessTime.Size = new System.Drawing.Size(69, 23);
			cbPRocessTime.TabIndex = 9;
			// 
			// chkAllowBuyNow
			// 
			chkAllowBuyNow.AutoSize = true;
			chkAllowBuyNow.BackColor = System.Drawing.SystemColors.ControlLightLight;
			chkAllowBuyNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			chkAllowBuyNow.Location = new System.Drawing.Point(14, 231);
			chkAllowBuyNow.Name = "chkAllowBuyNow";
			chkAllowBuyNow.Size = new System.Drawing.Size(102, 20);
			chkAllowBuyNow.TabIndex = 30;
			chkAllowBuyNow.Text = "@EBYesBN";
			chkAllowBuyNow.UseVisualStyleBackColor = false;
			// 
			// label13
			// 
			label13.BackColor = System.Drawing.SystemColors.ControlLightLight;
			label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			label13.Location = new System.Drawing.Point(7, 212);
			label13.Name = "label13";
			label13.Size = new System.Drawing.Size(705, 41);
			label13.TabIndex = 29;
			label13.Text = "@EBBuyNow";
			// 
			// lbCanUsEx
			// 
			lbCanUsEx.AutoSize = true;
			lbCanUsEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			lbCanUsEx.Location = new System.Drawing.Point(344, 47);
			lbCanUsEx.Name = "lbCanUsEx";
			lbCanUsEx.Size = new System.Drawing.Size(80, 16);
			lbCanUsEx.TabIndex = 28;
			lbCanUsEx.Text = "@CanUSEx";
			// 
			// txtCanUS
			// 
			txtCanUS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtCanUS.Location = new System.Drawing.Point(294, 43);
			txtCanUS.Name = "txtCanUS";
			txtCanUS.Size = new System.Drawing.Size(47, 21);
			txtCanUS.TabIndex = 26;
			txtCanUS.Text = "1";
			// 
			// lbCanUS
			// 
			lbCanUS.AutoSize = true;
			lbCanUS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			lbCanUS.Location = new System.Drawing.Point(291, 27);
			lbCanUS.Name = "lbCanUS";
			lbCanUS.Size = new System.Drawing.Size(65, 16);
			lbCanUS.TabIndex = 27;
			lbCanUS.Text = "@CanUS";
			// 
			// txMinPriceBestOffer
			// 
			txMinPriceBestOffer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txMinPriceBestOffer.Location = new System.Drawing.Point(32, 183);
			txMinPriceBestOffer.Name = "txMinPriceBestOffer";
			txMinPriceBestOffer.Size = new System.Drawing.Size(47, 21);
			txMinPriceBestOffer.TabIndex = 7;
			txMinPriceBestOffer.Text = "2.00";
			// 
			// kbtnEbaySite
			// 
			kbtnEbaySite.FaText = "\uF05A";
			kbtnEbaySite.Location = new System.Drawing.Point(4, 30);
			kbtnEbaySite.Name = "kbtnEbaySite";
			kbtnEbaySite.Size = new System.Drawing.Size(265, 34);
			kbtnEbaySite.TabIndex = 0;
			kbtnEbaySite.Text = "eBay Site";
			// 
			// label11
			// 
			label11.AutoSize = true;
			label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			label11.Location = new System.Drawing.Point(3, 69);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(91, 16);
			label11.TabIndex = 1;
			label11.Text = "@EBUserID";
			// 
			// label2
			// 
			label2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			label2.Location = new System.Drawing.Point(9, 112);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(570, 29);
			label2.TabIndex = 8;
			label2.Text = "@EBProTime";
			// 
			// txtEbaySellerId
			// 
			txtEbaySellerId.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtEbaySellerId.Location = new System.Drawing.Point(6, 85);
			txtEbaySellerId.MaxLength = 150;
			txtEbaySellerId.Name = "txtEbaySellerId";
			txtEbaySellerId.Size = new System.Drawing.Size(285, 22);
			txtEbaySellerId.TabIndex = 2;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			label3.Location = new System.Drawing.Point(291, 69);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(89, 16);
			label3.TabIndex = 3;
			label3.Text = "@EBPPEml";
			// 
			// chkAllowBestOffer
			// 
			chkAllowBestOffer.AutoSize = true;
			chkAllowBestOffer.BackColor = System.Drawing.SystemColors.ControlLightLight;
			chkAllowBestOffer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			chkAllowBestOffer.Location = new System.Drawing.Point(14, 164);
			chkAllowBestOffer.Name = "chkAllowBestOffer";
			chkAllowBestOffer.Size = new System.Drawing.Size(102, 20);
			chkAllowBestOffer.TabIndex = 6;
			chkAllowBestOffer.Text = "@EBYesBO";
			chkAllowBestOffer.UseVisualStyleBackColor = false;
			// 
			// txtPaypal
			// 
			txtPaypal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular, GraphicsUnit.Point, ((byte)0));
			txtPaypal.Location = new System.Drawing.Point(294, 85);
			txtPaypal.MaxLength = 150;
			txtPaypal.Name = "txtPaypal";
			txtPaypal.Size = new System.Drawing.Size(285, 22);
			txtPaypal.TabIndex = 4;
			// 
			// label4
			// 
			label4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, ((byte)0));
			label4.Location = new System.Drawing.Point(9, 147);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(703, 59);
			label4.TabIndex = 5;
			label4.Text = "@EBBestOffer";
			// 
			// EBSpecInf
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(kapEBay);
			Name = "EBSpecInf";
			Size = new System.Drawing.Size(727, 261);
			kapEBay.ResumeLayout(false);
			kapEBay.PerformLayout();
			ResumeLayout(false);
		}
		private KActionPanel kapEBay;
		private ComboBox cbPRocessTime;
		private CheckBox chkAllowBuyNow;
		private Label label13;
		private Label lbCanUsEx;
		private TextBox txtCanUS;
		private Label lbCanUS;
		private TextBox txMinPriceBestOffer;
		private kFaButton kbtnEbaySite;
		private Label label11;
		private Label label2;
		private TextBox txtEbaySellerId;
		private Label label3;
		private CheckBox chkAllowBestOffer;
		private TextBox txtPaypal;
		private Label label4;
	}
}
