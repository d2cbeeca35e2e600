/*
 * Shows a read-only grid bound to the caller's report list and returns the choice as the dialog
 * result. With CanContinue false the Continue button is hidden, so the dialog can only answer
 * Cancel or be closed.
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
	/// Lists the problems CardEdit found (row, card, problem). With continuing allowed, Continue
	/// answers OK; Cancel answers Cancel, which stops a save.
	/// </summary>
	public class CardEditReport : Form
	{
		private DataGridView gridReport;
		private kFaButton btnContinue;
		private kFaButton btnCancel;

		public CardEditReport(List<CardEditReportElem> reportList, bool CanContinue)
		{
			InitializeComponent();
			LanguageManager.Instance.SetControlsText(this);
			gridReport.DataSource = reportList;
			btnContinue.Visible = CanContinue;
		}

		/// <summary>
		/// Runs after binding, once the columns are generated; the Contains check avoids a failure
		/// when the element type has no Index column.
		/// </summary>
		private void gridReport_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			// Index is the card's place in the editor's list, not shown.
			if (gridReport.Columns.Contains("Index"))
				gridReport.Columns["Index"].Visible = false;
		}

		private void btnContinue_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void InitializeComponent()
		{
			this.gridReport = new DataGridView();
			this.btnContinue = new kFaButton();
			this.btnCancel = new kFaButton();
			((System.ComponentModel.ISupportInitialize)(this.gridReport)).BeginInit();
			this.SuspendLayout();
			this.gridReport.AllowUserToAddRows = false;
			this.gridReport.AllowUserToDeleteRows = false;
			this.gridReport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.gridReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
			this.gridReport.Location = new Point(0, 0);
			this.gridReport.Name = "gridReport";
			this.gridReport.ReadOnly = true;
			this.gridReport.RowHeadersVisible = false;
			this.gridReport.Size = new Size(640, 330);
			this.gridReport.TabIndex = 0;
			this.gridReport.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.gridReport_DataBindingComplete);
			this.btnContinue.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnContinue.FaText = "\uF058";
			this.btnContinue.Location = new Point(488, 336);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new Size(146, 39);
			this.btnContinue.TabIndex = 1;
			this.btnContinue.Text = "@Continue";
			this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.FaText = "\uF05E";
			this.btnCancel.Location = new Point(336, 336);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(146, 39);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "@Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(640, 380);
			this.Controls.AddRange(new Control[] { this.gridReport, this.btnContinue, this.btnCancel });
			this.Name = "CardEditReport";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "@CEReport";
			((System.ComponentModel.ISupportInitialize)(this.gridReport)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
