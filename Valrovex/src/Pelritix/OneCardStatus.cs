/*
 * Shows a card and one button per status it may take, each button named after its status; a click
 * tries that status on the card through CardRules and, when accepted, closes the dialog with OK.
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
	/// Offers one card's next statuses (CardBusinessRules.NextPossibleUserStatuses, or every status
	/// when AllStatuses) as buttons. A pick the rules refuse is told and undone; an accepted one
	/// is set on the card, marked modified, and answers OK.
	/// </summary>
	public class OneCardStatus : Form
	{
		private MCMain _mcMain;
		private Card _card;
		private ValrovexUiUtil _kuiu = new ValrovexUiUtil();

		private Label lbCard;
		private FlowLayoutPanel flpStatuses;

		public OneCardStatus(MCMain mcMain, Card card, bool AllStatuses)
		{
			_mcMain = mcMain;
			_card = card;
			InitializeComponent();
			LanguageManager.Instance.SetControlsText(this);
			lbCard.Text = card.ToString();

			List<string> choices = new List<string>();
			if (AllStatuses)
				choices.AddRange(CardStatuses.getStatuses());
			else
				_mcMain.CardRules.NextPossibleUserStatuses(card, choices);
			foreach (string s in choices)
			{
				// The button's Name is the status string that Status_Click reads back.
				Button b = _kuiu.ValrovexButton(s, CardStatuses.getFA(s), 36, 20);
				b.Click += Status_Click;
				toolTip1.SetToolTip(b, s);
				flpStatuses.Controls.Add(b);
			}
		}

		private void Status_Click(object sender, EventArgs e)
		{
			// The new status goes on the card before ChangeCardStatus checks it, so the old one is
			// kept to restore on refusal, leaving the card as it was.
			string previous = _card.SaleStatus;
			_card.SaleStatus = ((Button)sender).Name;
			string message;
			if (!_mcMain.CardRules.ChangeCardStatus(_card, out message, false))
			{
				_card.SaleStatus = previous;
				ValrovexUIHelper.MsgBoxWarn(message);
				return;
			}
			// Even an accepted change may come with a message, which is shown as information.
			if (!string.IsNullOrEmpty(message))
				ValrovexUIHelper.MsgBoxInfo(message);
			_card.modified = true;
			DialogResult = DialogResult.OK;
		}

		private ToolTip toolTip1;

		private void InitializeComponent()
		{
			this.lbCard = new Label();
			this.flpStatuses = new FlowLayoutPanel();
			this.toolTip1 = new ToolTip();
			this.SuspendLayout();
			this.lbCard.Location = new Point(12, 9);
			this.lbCard.Name = "lbCard";
			this.lbCard.Size = new Size(400, 34);
			this.flpStatuses.Location = new Point(12, 46);
			this.flpStatuses.Name = "flpStatuses";
			this.flpStatuses.Size = new Size(400, 50);
			this.flpStatuses.TabIndex = 0;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(424, 108);
			this.Controls.AddRange(new Control[] { this.lbCard, this.flpStatuses });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OneCardStatus";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "@Status";
			this.ResumeLayout(false);
		}
	}
}
