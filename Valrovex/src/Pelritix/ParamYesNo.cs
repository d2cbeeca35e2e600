/*
 * Edits a yes/no value as a one-entry array holding "1" or "0".
 */
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Value editor of a YesNo element: p[0] is "1" for yes, "0" for no.
	/// </summary>
	public class ParamYesNo : UserControl
	{
		private RadioButton rbYes;
		private RadioButton rbNo;

		public ParamYesNo()
		{
			InitializeComponent();
			reset();
		}

		public string[] Params
		{
			get { return new string[] { rbYes.Checked ? "1" : "0" }; }
			set
			{
				reset();
				if (value != null && value.Length > 0)
				{
					// Any entry other than "1", such as "0" or "no", selects no; an empty array
					// leaves yes.
					rbYes.Checked = value[0] == "1";
					rbNo.Checked = !rbYes.Checked;
				}
			}
		}

		public void reset()
		{
			rbYes.Checked = true;
		}

		private void InitializeComponent()
		{
			this.rbYes = new System.Windows.Forms.RadioButton();
			this.rbNo = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			this.rbYes.AutoSize = true;
			this.rbYes.Location = new System.Drawing.Point(3, 20);
			this.rbYes.Name = "rbYes";
			this.rbYes.Text = "@Yes";
			this.rbNo.AutoSize = true;
			this.rbNo.Location = new System.Drawing.Point(120, 20);
			this.rbNo.Name = "rbNo";
			this.rbNo.Text = "@No";
			this.Controls.Add(this.rbYes);
			this.Controls.Add(this.rbNo);
			this.Name = "ParamYesNo";
			this.Size = new System.Drawing.Size(539, 63);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
