/*
 * Edits a text test, an operator and, except for the empty tests, one text, read and written as a
 * string array through Params.
 */
using System;
using System.Windows.Forms;

using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Value editor of a Like element: p[0] is the test, found by QueryElem through the words
	/// "empty", "starts", "ends", "contains", "equal" and "not" (from the third character on),
	/// then the text. The empty tests take no text.
	/// </summary>
	public class ParamLike : UserControl
	{
		private static readonly string[] Ops = { "Text contains", "Text not contains", "Text starts with", "Text not starts with",
			"Text ends with", "Text not ends with", "Is equal to", "Is not equal to", "Is empty", "Is not empty" };

		private ComboBox cmbOp;
		private TextBox txtValue;

		public ParamLike()
		{
			InitializeComponent();
			cmbOp.Items.AddRange(Ops);
			reset();
		}

		private bool IsEmptyTest
		{
			// Only the last two operators contain "empty": it sits at index 3 in "Is empty" and 7
			// in "Is not empty", while the others give -1.
			get { return ((string)cmbOp.SelectedItem).IndexOf("empty") > 1; }
		}

		public string[] Params
		{
			get
			{
				// Empty tests return only the operator.
				if (IsEmptyTest)
					return new string[] { (string)cmbOp.SelectedItem };
				return new string[] { (string)cmbOp.SelectedItem, txtValue.Text.Trim() };
			}
			set
			{
				reset();
				// An unknown operator leaves the control reset to "Text contains" with no text.
				if (value == null || value.Length == 0 || !cmbOp.Items.Contains(value[0]))
					return;
				cmbOp.SelectedItem = value[0];
				if (value.Length > 1) txtValue.Text = value[1];
			}
		}

		public void reset()
		{
			cmbOp.SelectedIndex = 0;
			txtValue.Text = "";
		}

		public string ErrorText()
		{
			// Text is required for every test but the empty ones; spaces alone count as none.
			if (!IsEmptyTest && txtValue.Text.Trim().Length == 0)
				return LanguageManager.Instance.GetAppText("QErrText");
			return null;
		}

		private void cmbOp_SelectedIndexChanged(object sender, EventArgs e)
		{
			txtValue.Visible = !IsEmptyTest;
		}

		private void InitializeComponent()
		{
			this.cmbOp = new System.Windows.Forms.ComboBox();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			this.cmbOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOp.Location = new System.Drawing.Point(3, 20);
			this.cmbOp.Name = "cmbOp";
			this.cmbOp.Size = new System.Drawing.Size(190, 21);
			this.cmbOp.TabIndex = 0;
			this.cmbOp.SelectedIndexChanged += new System.EventHandler(this.cmbOp_SelectedIndexChanged);
			this.txtValue.Location = new System.Drawing.Point(200, 20);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(320, 20);
			this.txtValue.TabIndex = 1;
			this.Controls.Add(this.cmbOp);
			this.Controls.Add(this.txtValue);
			this.Name = "ParamLike";
			this.Size = new System.Drawing.Size(539, 63);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
