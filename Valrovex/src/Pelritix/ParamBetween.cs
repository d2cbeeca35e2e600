/*
 * Edits a numeric comparison, an operator from a fixed list and one or two numbers, read and
 * written as a string array through Params.
 */
using System;
using System.Windows.Forms;

using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Value editor of a BetweenInt/BetweenReal element: p[0] is the comparison text QueryElem maps
	/// ("Is between" takes two values, the others one), then the values.
	/// </summary>
	public class ParamBetween : UserControl
	{
		private static readonly string[] Ops = { "Is between", "Is greater than", "Is greater than or equal to", "Is less than", "Is less than or equal to" };

		private ComboBox cmbOp;
		private TextBox txtFrom;
		private Label lblAnd;
		private TextBox txtTo;

		public ParamBetween()
		{
			InitializeComponent();
			cmbOp.Items.AddRange(Ops);
			reset();
		}

		public string[] Params
		{
			get
			{
				// Between returns three entries, e.g. { "Is between", "1", "10" }; any other
				// operator returns two, e.g. { "Is greater than", "5" }, and txtTo is ignored.
				if ((string)cmbOp.SelectedItem == Ops[0])
					return new string[] { Ops[0], txtFrom.Text.Trim(), txtTo.Text.Trim() };
				return new string[] { (string)cmbOp.SelectedItem, txtFrom.Text.Trim() };
			}
			set
			{
				// Resetting first means entries missing from value stay blank and the operator
				// falls back to between.
				reset();
				if (value == null || value.Length == 0)
					return;
				cmbOp.SelectedItem = value[0];
				if (value.Length > 1) txtFrom.Text = value[1];
				if (value.Length > 2) txtTo.Text = value[2];
			}
		}

		public void reset()
		{
			cmbOp.SelectedIndex = 0;
			txtFrom.Text = "";
			txtTo.Text = "";
		}

		/// <summary>
		/// Null when each value asked is a number.
		/// </summary>
		public string ErrorText()
		{
			double d;
			foreach (TextBox t in cmbOp.SelectedIndex == 0 ? new[] { txtFrom, txtTo } : new[] { txtFrom })
			{
				// A comma is read as the decimal point under the invariant culture, so "3,5"
				// passes as 3.5; an empty box fails.
				if (!double.TryParse(t.Text.Trim().Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
					return LanguageManager.Instance.GetAppText("QErrNum");
			}
			return null;
		}

		private void cmbOp_SelectedIndexChanged(object sender, EventArgs e)
		{
			lblAnd.Visible = txtTo.Visible = cmbOp.SelectedIndex == 0;
		}

		private void InitializeComponent()
		{
			this.cmbOp = new System.Windows.Forms.ComboBox();
			this.txtFrom = new System.Windows.Forms.TextBox();
			this.lblAnd = new System.Windows.Forms.Label();
			this.txtTo = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.cmbOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOp.Location = new System.Drawing.Point(3, 20);
			this.cmbOp.Name = "cmbOp";
			this.cmbOp.Size = new System.Drawing.Size(190, 21);
			this.cmbOp.TabIndex = 0;
			this.cmbOp.SelectedIndexChanged += new System.EventHandler(this.cmbOp_SelectedIndexChanged);
			this.txtFrom.Location = new System.Drawing.Point(200, 20);
			this.txtFrom.Name = "txtFrom";
			this.txtFrom.Size = new System.Drawing.Size(140, 20);
			this.txtFrom.TabIndex = 1;
			this.lblAnd.AutoSize = true;
			this.lblAnd.Location = new System.Drawing.Point(346, 23);
			this.lblAnd.Name = "lblAnd";
			this.lblAnd.Text = "and";
			this.txtTo.Location = new System.Drawing.Point(380, 20);
			this.txtTo.Name = "txtTo";
			this.txtTo.Size = new System.Drawing.Size(140, 20);
			this.txtTo.TabIndex = 2;
			this.Controls.Add(this.cmbOp);
			this.Controls.Add(this.txtFrom);
			this.Controls.Add(this.lblAnd);
			this.Controls.Add(this.txtTo);
			this.Name = "ParamBetween";
			this.Size = new System.Drawing.Size(539, 63);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
