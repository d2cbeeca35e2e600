/*
 * Builds the target location from the typed header, box, row and separator, keeping the source's
 * category. It then moves the chosen cards there and recounts the old and new locations. The cards
 * come from the list box when it is given and visible, otherwise from the selected tiles of the
 * detail view. Nothing is moved when the target equals the source, yet the dialog still closes
 * with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Moves the selected cards of a location (tiles, or the list shown instead for big locations)
	/// to another box, row and separator of the same category. The cards go after the last card
	/// already there, in their order; both locations are recounted. OK once moved.
	/// </summary>
	public class MoveBox : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private MCMain _mcMain;
		private CardDetailsView _cardDetailsView;
		private CardLocation _cloc;
		private ListBox _fallback;

		private Label lbFrom;
		private Label lbHeader;
		private TextBox txtHeader;
		private Label lbNo;
		private NumericUpDown nudNo;
		private Label lbRow;
		private NumericUpDown nudRow;
		private Label lbSeparator;
		private TextBox txtSeparator;
		private kFaButton btnOk;
		private kFaButton btnCancel;

		public MoveBox(MCMain mcMain, CardDetailsView cardDetailsView, CardLocation cloc, ListBox fallback)
		{
			_mcMain = mcMain;
			_cardDetailsView = cardDetailsView;
			_cloc = cloc;
			_fallback = fallback;
			InitializeComponent();
			LanguageManager.Instance.SetControlsText(this);
			lbFrom.Text = cloc.sb.CategoryCode + " " + cloc.sb.ToString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT);
			txtHeader.Text = cloc.sb.Header;
			// NumericUpDown throws when Value is under Minimum, here 1, so a zero box or row is
			// raised to 1.
			nudNo.Value = Math.Max(1, cloc.sb.no);
			nudRow.Value = Math.Max(1, cloc.sb.row);
			txtSeparator.Text = cloc.sb.separator;
		}

		private List<Card> SelectedCards()
		{
			List<Card> cards = new List<Card>();
			if (_fallback != null && _fallback.Visible)
			{
				foreach (object o in _fallback.SelectedItems)
					cards.Add((Card)o);
			}
			else
			{
				foreach (KRectoVersoDetails krvd in _cardDetailsView.ActiveKrvds)
					if (krvd.Selected)
						cards.Add(krvd.card);
			}
			return cards;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			StorageBox sb = new StorageBox();
			sb.CategoryCode = _cloc.sb.CategoryCode;
			// Header and separator are upper-cased, so the check and the stored location ignore
			// the case typed.
			sb.Header = txtHeader.Text.Trim().ToUpperInvariant();
			sb.no = (int)nudNo.Value;
			sb.row = (int)nudRow.Value;
			sb.separator = txtSeparator.Text.Trim().ToUpperInvariant();
			// An empty or dashed header or separator only shows a warning and leaves the dialog
			// open.
			if (sb.Header.Length == 0 || sb.separator.Length == 0 || sb.Header.Contains("-") || sb.separator.Contains("-"))
			{
				ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("MBInvalid"));
				return;
			}
			string to = sb.SBLocation;
			string from = _cloc.sb.SBLocation;
			if (to != from)
			{
				DoMove(SelectedCards(), to);
				_mcMain.dbMan.kdbLocations.UpdateLocationsStats(new List<string> { from, to }, _mcMain.dbMan.kdbCards);
			}
			DialogResult = DialogResult.OK;
		}

		private void DoMove(List<Card> cards, string to)
		{
			DBManager dbMan = _mcMain.dbMan;
			List<Card> there = new List<Card>();
			dbMan.kdbCards.GetCardsFromLocation(to, ref there);
			// New cards follow the highest position at the target, not the count. Positions 0, 1
			// and 4 give 5, 6 and 7 to three moved cards, and an empty target starts at 0.
			int position = there.Count > 0 ? there.Max(c => c.storeBox.position) + 1 : 0;
			log.Info("Moving " + cards.Count + " cards to " + to);
			// All card rows change in one transaction under the cards lock. The Card objects are
			// updated as well, so the open view shows the new location.
			lock (dbMan.CardsDBLock)
			{
				using (var trans = dbMan.GetTransaction())
				{
					foreach (Card c in cards)
					{
						dbMan.kdbCards.UpdateCardLocation(c.guid, to, position, trans);
						c.storeBox.SBLocation = to;
						c.storeBox.position = position++;
					}
					dbMan.EndTransaction(trans);
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void InitializeComponent()
		{
			this.lbFrom = new Label();
			this.lbHeader = new Label();
			this.txtHeader = new TextBox();
			this.lbNo = new Label();
			this.nudNo = new NumericUpDown();
			this.lbRow = new Label();
			this.nudRow = new NumericUpDown();
			this.lbSeparator = new Label();
			this.txtSeparator = new TextBox();
			this.btnOk = new kFaButton();
			this.btnCancel = new kFaButton();
			((System.ComponentModel.ISupportInitialize)(this.nudNo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRow)).BeginInit();
			this.SuspendLayout();
			this.lbFrom.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lbFrom.Location = new Point(12, 9);
			this.lbFrom.Name = "lbFrom";
			this.lbFrom.Size = new Size(360, 20);
			this.lbHeader.Location = new Point(12, 40);
			this.lbHeader.Name = "lbHeader";
			this.lbHeader.Size = new Size(80, 20);
			this.lbHeader.Text = "@Header";
			this.txtHeader.Location = new Point(12, 60);
			this.txtHeader.Name = "txtHeader";
			this.txtHeader.Size = new Size(80, 20);
			this.txtHeader.TabIndex = 0;
			this.lbNo.Location = new Point(100, 40);
			this.lbNo.Name = "lbNo";
			this.lbNo.Size = new Size(80, 20);
			this.lbNo.Text = "@Box";
			this.nudNo.Location = new Point(100, 60);
			this.nudNo.Maximum = 9999;
			this.nudNo.Minimum = 1;
			this.nudNo.Name = "nudNo";
			this.nudNo.Size = new Size(80, 20);
			this.nudNo.TabIndex = 1;
			this.lbRow.Location = new Point(188, 40);
			this.lbRow.Name = "lbRow";
			this.lbRow.Size = new Size(80, 20);
			this.lbRow.Text = "@Row";
			this.nudRow.Location = new Point(188, 60);
			this.nudRow.Maximum = 999;
			this.nudRow.Minimum = 1;
			this.nudRow.Name = "nudRow";
			this.nudRow.Size = new Size(80, 20);
			this.nudRow.TabIndex = 2;
			this.lbSeparator.Location = new Point(276, 40);
			this.lbSeparator.Name = "lbSeparator";
			this.lbSeparator.Size = new Size(96, 20);
			this.lbSeparator.Text = "@Separator";
			this.txtSeparator.Location = new Point(276, 60);
			this.txtSeparator.Name = "txtSeparator";
			this.txtSeparator.Size = new Size(96, 20);
			this.txtSeparator.TabIndex = 3;
			this.btnOk.FaText = "\uF058";
			this.btnOk.Location = new Point(226, 96);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(146, 39);
			this.btnOk.TabIndex = 4;
			this.btnOk.Text = "@Move";
			this.btnOk.Click += new EventHandler(this.btnOk_Click);
			this.btnCancel.FaText = "\uF05E";
			this.btnCancel.Location = new Point(74, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(146, 39);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "@Cancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(384, 147);
			this.Controls.AddRange(new Control[] { this.lbFrom, this.lbHeader, this.txtHeader, this.lbNo, this.nudNo, this.lbRow, this.nudRow, this.lbSeparator, this.txtSeparator, this.btnOk, this.btnCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MoveBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "@ChgBox";
			((System.ComponentModel.ISupportInitialize)(this.nudNo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudRow)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
