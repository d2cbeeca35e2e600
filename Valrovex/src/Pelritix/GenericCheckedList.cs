/*
 * Fills the list from items.Values, so entries appear in the SortedList's key order, all of them
 * checked. The positions saved on Yes are indices into that order, so the caller maps them back
 * through the same SortedList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Shows the values of a list, in key order, each checked; Yes hands back the positions of
	/// those left checked (selecteds), No keeps none.
	/// </summary>
	public class GenericCheckedList : Form
	{
		/// <summary>
		/// This list is filled only by Yes and stays empty after No. For example, with three values
		/// and the middle one unchecked, it holds 0 and 2.
		/// </summary>
		public List<int> selecteds = new List<int>();

		private CheckedListBox clbItems;
		private kFaButton btnYes;
		private kFaButton btnNo;

		public GenericCheckedList(SortedList<string, string> items)
		{
			InitializeComponent();
			LanguageManager.Instance.SetControlsText(this);
			foreach (string v in items.Values)
				clbItems.Items.Add(v, true);
		}

		private void btnYes_Click(object sender, EventArgs e)
		{
			// CheckedIndices come in ascending order, so selecteds is sorted.
			foreach (int i in clbItems.CheckedIndices)
				selecteds.Add(i);
			DialogResult = DialogResult.Yes;
		}

		private void btnNo_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.No;
		}

		private void InitializeComponent()
		{
			this.clbItems = new CheckedListBox();
			this.btnYes = new kFaButton();
			this.btnNo = new kFaButton();
			this.SuspendLayout();
			this.clbItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.clbItems.CheckOnClick = true;
			this.clbItems.Location = new Point(0, 0);
			this.clbItems.Name = "clbItems";
			this.clbItems.Size = new Size(400, 304);
			this.clbItems.TabIndex = 0;
			this.btnYes.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnYes.FaText = "\uF058";
			this.btnYes.Location = new Point(248, 310);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new Size(146, 39);
			this.btnYes.TabIndex = 1;
			this.btnYes.Text = "@Yes";
			this.btnYes.Click += new EventHandler(this.btnYes_Click);
			this.btnNo.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnNo.FaText = "\uF05E";
			this.btnNo.Location = new Point(96, 310);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new Size(146, 39);
			this.btnNo.TabIndex = 2;
			this.btnNo.Text = "@No";
			this.btnNo.Click += new EventHandler(this.btnNo_Click);
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(400, 355);
			this.Controls.AddRange(new Control[] { this.clbItems, this.btnYes, this.btnNo });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "GenericCheckedList";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "@CENewDesc";
			this.ResumeLayout(false);
		}
	}
}
