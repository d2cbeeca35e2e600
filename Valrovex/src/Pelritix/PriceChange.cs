/*
 * A small dialog that asks one number, labelled as a percentage or as an amount to add, and
 * returns it parsed through value() once the user presses OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Asks the change CardEdit applies to the suggested value of the selected cards: a percentage
	/// (110 gives 110% of it) or an amount added (-5 takes 5 off). OK with the value typed.
	/// </summary>
	public class PriceChange : Form
	{
		private Label lbUnit;
		private TextBox txtValue;
		private kFaButton btnOk;

		public PriceChange(bool Percentage)
		{
			InitializeComponent();
			LanguageManager.Instance.SetControlsText(this);
			lbUnit.Text = Percentage ? "%" : "+/-";
			// Each default, 100 % or +0, leaves the value unchanged.
			txtValue.Text = Percentage ? "100" : "0";
		}

		public double value()
		{
			return Util.ParseD(txtValue.Text);
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal dialog with OK; closing it any other way gives
			// Cancel.
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.txtValue = new TextBox();
			this.lbUnit = new Label();
			this.btnOk = new kFaButton();
			this.SuspendLayout();
			this.txtValue.Location = new Point(12, 20);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new Size(100, 20);
			this.txtValue.TabIndex = 0;
			this.lbUnit.Location = new Point(118, 23);
			this.lbUnit.Name = "lbUnit";
			this.lbUnit.Size = new Size(40, 20);
			this.btnOk.FaText = "\uF058";
			this.btnOk.Location = new Point(164, 10);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(91, 39);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(267, 60);
			this.Controls.AddRange(new Control[] { this.txtValue, this.lbUnit, this.btnOk });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PriceChange";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "@CPrice";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
