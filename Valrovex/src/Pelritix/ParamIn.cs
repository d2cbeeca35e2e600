/*
 * Edits a set test, an operator and a checked subset of the values SetLstItems loaded, read and
 * written as a string array through Params.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Value editor of an In element (status, category, quality): p[0] is "Is one of" or
	/// "Is not one of", then the values checked.
	/// </summary>
	public class ParamIn : UserControl
	{
		private static readonly string[] Ops = { "Is one of", "Is not one of" };

		private ComboBox cmbOp;
		private CheckedListBox clbValues;

		public ParamIn()
		{
			InitializeComponent();
			cmbOp.Items.AddRange(Ops);
			reset();
		}

		/// <summary>
		/// The values offered: the statuses, the category names or the qualities.
		/// </summary>
		public void SetLstItems(QueryElemTypes qeType, MCMain mcMain)
		{
			// Clearing drops earlier checks, so Params has to be set after this call; a type not
			// listed here leaves the list empty.
			clbValues.Items.Clear();
			switch (qeType)
			{
				case QueryElemTypes.InStatus:
					clbValues.Items.AddRange(CardStatuses.getStatuses());
					break;
				case QueryElemTypes.InCategory:
					clbValues.Items.AddRange(mcMain.km.Categs.GetNames());
					break;
				case QueryElemTypes.InQuality:
					clbValues.Items.AddRange(new string[] { "A", "B", "C", "D" });
					break;
			}
		}

		public string[] Params
		{
			get
			{
				// Checked values follow list order, e.g. { "Is not one of", "B", "D" }.
				List<string> p = new List<string>();
				p.Add((string)cmbOp.SelectedItem);
				foreach (object o in clbValues.CheckedItems)
					p.Add((string)o);
				return p.ToArray();
			}
			set
			{
				reset();
				if (value == null || value.Length == 0)
					return;
				cmbOp.SelectedItem = value[0];
				for (int i = 1; i < value.Length; i++)
				{
					// Values not among the items loaded are skipped without error.
					int idx = clbValues.Items.IndexOf(value[i]);
					if (idx >= 0) clbValues.SetItemChecked(idx, true);
				}
			}
		}

		public void reset()
		{
			cmbOp.SelectedIndex = 0;
			for (int i = 0; i < clbValues.Items.Count; i++)
				clbValues.SetItemChecked(i, false);
		}

		public string ErrorText()
		{
			// At least one value has to be checked.
			if (clbValues.CheckedItems.Count == 0)
				return LanguageManager.Instance.GetAppText("QErrSel");
			return null;
		}

		private void InitializeComponent()
		{
			this.cmbOp = new System.Windows.Forms.ComboBox();
			this.clbValues = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			this.cmbOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOp.Location = new System.Drawing.Point(3, 3);
			this.cmbOp.Name = "cmbOp";
			this.cmbOp.Size = new System.Drawing.Size(190, 21);
			this.cmbOp.TabIndex = 0;
			this.clbValues.CheckOnClick = true;
			this.clbValues.Location = new System.Drawing.Point(200, 3);
			this.clbValues.Name = "clbValues";
			this.clbValues.Size = new System.Drawing.Size(320, 169);
			this.clbValues.TabIndex = 1;
			this.Controls.Add(this.cmbOp);
			this.Controls.Add(this.clbValues);
			this.Name = "ParamIn";
			this.Size = new System.Drawing.Size(539, 177);
			this.ResumeLayout(false);
		}
	}
}
