/*
 * Dialog where the user either runs at once or picks a start time within the next week, optionally
 * with a delay in minutes. After OK, the caller reads GetDtWanted and MinutesDelay;
 * DateTime.MinValue means run at once.
 */
using System;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
	public partial class Scheduled : CustomFontBaseForm
	{
		public double MinutesDelay;
		private DateTime _dateTimeWanted = DateTime.MinValue;

		public Scheduled()
		{
			InitializeComponent();

			LanguageManager.Instance.SetControlsText(this);

			dtpDate.Value = dtpTime.Value = DateTime.Now;

			// Only the date part of dtpDate is used, so at 23:30 the one-hour minimum makes
			// tomorrow the earliest day that can be picked.
			dtpDate.MinDate = DateTime.Now.AddHours(1);
			dtpDate.MaxDate = DateTime.Now.AddDays(7);

			dtpTime.MinDate = DateTime.Now.Date;
			dtpTime.MaxDate = dtpTime.MinDate.AddDays(1).AddSeconds(-1);
		}

		public DateTime GetDtWanted()
		{
			return _dateTimeWanted;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			if (rbSchedule.Checked)
			{
				_dateTimeWanted = dtpDate.Value.Date + dtpTime.Value.TimeOfDay;
				// Drops the seconds, so 14:30:45 becomes 14:30:00.
				_dateTimeWanted = _dateTimeWanted.AddSeconds(-_dateTimeWanted.Second);
				MinutesDelay = checkBox1.Checked ? (double)numericUpDown1.Value : 0;
			}
			else
			{
				_dateTimeWanted = DateTime.MinValue;
				MinutesDelay = 0;
			}

			DialogResult = DialogResult.OK;
		}

		private void rbSchedule_CheckedChanged(object sender, EventArgs e)
		{
			dtpDate.Enabled = dtpTime.Enabled = checkBox1.Enabled = numericUpDown1.Enabled = rbSchedule.Checked;
		}
	}
}
