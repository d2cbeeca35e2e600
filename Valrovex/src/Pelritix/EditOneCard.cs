/*
 * Edits one card in a form whose detail panel, status dialog and image view all work on the same
 * Card instance. Any change made in one of them is therefore seen by the others. The constructor
 * can first stamp AI pricing data onto the card. Save reads the panel back and checks a status
 * change against the business rules. It then writes the card inside two transactions, one on the
 * comm database and one on the main database. After that it queues an eBay REMOVE task when needed
 * and tells MCMain that cards changed. Closing the form frees the bitmaps and the view and removes
 * the form from its MDI parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Edits one card (opened from a tile's Edit): its fields in kEditDetails beside its recto and
	/// verso (rotations F5-F8). Save checks a status change against CardBusinessRules, writes the
	/// card (word index and out-comm with it) and closes.
	/// </summary>
	public class EditOneCard : Form
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private MCMain _mcMain;
		private Card _card;
		private RectoVersoView _rvView;

		private IContainer components;
		private SplitContainer splitContainer1;
		private KActionPanel kapCard;
		private kEditDetails kEditDetails1;
		private TableLayoutPanel tableLayoutPanel1;
		private KActionPanel kapRecto;
		private ImageBox imageBoxRecto;
		private KActionPanel kapVerso;
		private ImageBox imageBoxVerso;
		private ComboBox cbZoomRecto;
		private ComboBox cbZoomVerso;
		private kFaButton BtnSave;
		private kFaButton BtnCancel;
		private ToolTip toolTip1;

		public EditOneCard(MCMain mcMain, Card card, global::PelritixLib.AIData aidata)
		{
			_mcMain = mcMain;
			_card = card;
			// The AI values are written onto the caller's card before the panel is bound, so the
			// panel shows them. They stay on that object even if the edit is cancelled.
			if (aidata != null)
			{
				card.ConfidenceLevel = aidata.ConfidenceLevel;
				card.PriceLow = aidata.PriceLow;
				card.PriceMed = aidata.PriceMed;
				card.PriceHigh = aidata.PriceHigh;
				card.AiDocumented = true;
			}
			InitializeComponent();
			LanguageManager lm = LanguageManager.Instance;
			lm.SetControlsText(this);
			Text = card.ToString();
			kapCard.Text = lm.GetCommonText("Card");
			kapCard.innerActionsPanel.Controls.Add(BtnCancel);
			kapCard.innerActionsPanel.Controls.Add(BtnSave);

			_rvView = new RectoVersoView(kapRecto, kapVerso, tableLayoutPanel1, imageBoxRecto, imageBoxVerso);
			_rvView.SetTooltip(toolTip1);
			_rvView.CompleteUI(cbZoomRecto, cbZoomVerso);
			// After each rotation, both images are reloaded with the card's new rotation values.
			_rvView.ImageRotated += (s, e) => ShowImages();
			_rvView.curCard = card;

			kEditDetails1.CompleteInitialisation(_mcMain.km, _mcMain.DictionnaryMan, _mcMain.AutoCompleteMan, _mcMain.ProductsMan);
			kEditDetails1.SetACM(_mcMain.AutoCompleteMan);
			kEditDetails1.LocationClicked += (s, e) => _mcMain.kmf.ViewInLoc(_card);
			kEditDetails1.StatusButtonClicked += kEditDetails1_StatusButtonClicked;
			kEditDetails1.card = card;
			// Editing is disabled when the card's actual status is ASK or its status is SLD or
			// SHP; for example, a card with SaleStatus SLD opens read-only.
			kEditDetails1.EditEnabled = card.ActualSaleStatus != CardStatuses.ASK && card.SaleStatus != CardStatuses.SLD && card.SaleStatus != CardStatuses.SHP;
			ShowImages();
		}

		/// <summary>
		/// Loads the recto and then the verso, one after the other, at the rotation stored on each
		/// face. Nothing is swapped in until both loads have finished.
		/// </summary>
		private async void ShowImages()
		{
			ImageAsync r = await ImageManager.GetImageAsync(_card.recto.fileName, 1, (int)_card.recto.rotation);
			ImageAsync v = await ImageManager.GetImageAsync(_card.verso.fileName, 1, (int)_card.verso.rotation);
			// The form can close while the loads are pending, and in that case the image boxes are
			// left untouched.
			if (IsDisposed)
				return;
			// Each call loads new bitmaps, so the ones shown before are disposed before they are
			// replaced.
			imageBoxRecto.Image?.Dispose();
			imageBoxVerso.Image?.Dispose();
			imageBoxRecto.Image = r.bmp;
			imageBoxVerso.Image = v.bmp;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F5 and F6 call RotateImage with true, and F7 and F8 call it with false; each pair
			// turns by -90 and then by 90 degrees. Returning true marks the key as handled, so the
			// focused field never receives it.
			switch (keyData)
			{
				case Keys.F5: _rvView.RotateImage(true, -90); return true;
				case Keys.F6: _rvView.RotateImage(true, 90); return true;
				case Keys.F7: _rvView.RotateImage(false, -90); return true;
				case Keys.F8: _rvView.RotateImage(false, 90); return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void kEditDetails1_StatusButtonClicked(object sender, EventArgs e)
		{
			// As CardEdit: the fields typed so far go into the card, the status dialog changes it,
			// and the panel shows the card again; Save writes it.
			kEditDetails1.ReadFieldsUpdateCard();
			using (var dlg = new OneCardStatus(_mcMain, _card, false))
			{
				if (dlg.ShowDialog() == DialogResult.OK)
					kEditDetails1.card = _card;
			}
		}

		private void BtnSave_Click(object sender, EventArgs e)
		{
			// If ReadFieldsUpdateCard returns false, or if the card reports no modification, the
			// form closes without writing anything.
			if (!kEditDetails1.ReadFieldsUpdateCard() || !_card.modified)
			{
				Close();
				return;
			}
			string message;
			// The rules are consulted only when SaleStatus differs from ActualSaleStatus. A
			// refusal shows its message and keeps the form open with the edits intact.
			if (_card.SaleStatus != _card.ActualSaleStatus && !_mcMain.CardRules.ChangeCardStatus(_card, out message, false))
			{
				ValrovexUIHelper.MsgBoxWarn(message);
				return;
			}
			// A card leaving its eBay listing status has its listing ended, as in the card editor.
			bool ending = CardStatuses.IsEBay(_card.ActualSaleStatus) && _card.SaleStatus != _card.ActualSaleStatus;
			bool needTransfer;
			using (var commTrans = _mcMain.commDbMan.GetTransaction())
			using (var dbTrans = _mcMain.dbMan.GetTransaction())
			{
				// UpdateCardInfos writes the card through both transactions. Its return value
				// decides whether MCMain has cards to transfer.
				needTransfer = _mcMain.dbMan.kdbCards.UpdateCardInfos(_card, true, dbTrans, commTrans);
				_mcMain.dbMan.EndTransaction(dbTrans);
				_mcMain.commDbMan.EndTransaction(commTrans);
			}
			// The REMOVE task is queued only after both transactions have ended.
			if (ending)
				_mcMain.EBayDB.UpsertEbayTask(_card.guid, eBayTasksDef.REMOVE, null);
			if (needTransfer)
				_mcMain.CardsToTransfer();
			_mcMain.CardsWhereUpdated(false);
			Close();
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void EditOneCard_FormClosed(object sender, FormClosedEventArgs e)
		{
			imageBoxRecto.Image?.Dispose();
			imageBoxVerso.Image?.Dispose();
			_rvView.Dispose();
			// The MDI parent is expected to be a KMainForm; the form removes itself from that
			// parent's list of card children.
			if (MdiParent != null)
				((KMainForm)MdiParent).RemoveCardsChild(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.splitContainer1 = new SplitContainer();
			this.kapCard = new KActionPanel();
			this.kEditDetails1 = new kEditDetails();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.kapRecto = new KActionPanel();
			this.imageBoxRecto = new ImageBox();
			this.kapVerso = new KActionPanel();
			this.imageBoxVerso = new ImageBox();
			this.cbZoomRecto = new ComboBox();
			this.cbZoomVerso = new ComboBox();
			this.BtnSave = new kFaButton();
			this.BtnCancel = new kFaButton();
			this.toolTip1 = new ToolTip(this.components);
			((ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel1;
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.kapCard);
			this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel1);
			this.splitContainer1.Size = new Size(900, 560);
			this.splitContainer1.SplitterDistance = 300;
			// 
			// kapCard
			// 
			this.kapCard.Controls.Add(this.kEditDetails1);
			this.kapCard.Dock = DockStyle.Fill;
			this.kapCard.LabelHeight = 26;
			this.kapCard.Name = "kapCard";
			this.kapCard.Text = "Text";
			// 
			// kEditDetails1
			// 
			this.kEditDetails1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.kEditDetails1.AutoScroll = true;
			this.kEditDetails1.Location = new Point(1, 27);
			this.kEditDetails1.Name = "kEditDetails1";
			this.kEditDetails1.Size = new Size(298, 532);
			this.kEditDetails1.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			this.tableLayoutPanel1.Controls.Add(this.kapRecto, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.kapVerso, 1, 0);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 1;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			// 
			// kapRecto, kapVerso
			// 
			this.kapRecto.Controls.Add(this.imageBoxRecto);
			this.kapRecto.Dock = DockStyle.Fill;
			this.kapRecto.LabelHeight = 26;
			this.kapRecto.Name = "kapRecto";
			this.kapVerso.Controls.Add(this.imageBoxVerso);
			this.kapVerso.Dock = DockStyle.Fill;
			this.kapVerso.LabelHeight = 26;
			this.kapVerso.Name = "kapVerso";
			this.imageBoxRecto.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.imageBoxRecto.Location = new Point(0, 27);
			this.imageBoxRecto.Name = "imageBoxRecto";
			this.imageBoxRecto.Size = new Size(290, 530);
			this.imageBoxRecto.SizeMode = ImageBoxSizeMode.Stretch;
			this.imageBoxVerso.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.imageBoxVerso.Location = new Point(0, 27);
			this.imageBoxVerso.Name = "imageBoxVerso";
			this.imageBoxVerso.Size = new Size(290, 530);
			this.imageBoxVerso.SizeMode = ImageBoxSizeMode.Stretch;
			this.cbZoomRecto.Items.AddRange(new object[] { "Fit", "Full", "200", "150", "100", "75", "50", "33", "25", "10" });
			this.cbZoomRecto.Name = "cbZoomRecto";
			this.cbZoomRecto.Size = new Size(60, 21);
			this.cbZoomVerso.Items.AddRange(new object[] { "Fit", "Full", "200", "150", "100", "75", "50", "33", "25", "10" });
			this.cbZoomVerso.Name = "cbZoomVerso";
			this.cbZoomVerso.Size = new Size(60, 21);
			// 
			// BtnSave, BtnCancel
			// 
			this.BtnSave.FaText = "\uF058";
			this.BtnSave.Name = "BtnSave";
			this.BtnSave.Size = new Size(100, 26);
			this.BtnSave.Text = "@Save";
			this.BtnSave.Click += new EventHandler(this.BtnSave_Click);
			this.BtnCancel.FaText = "\uF05E";
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.Size = new Size(100, 26);
			this.BtnCancel.Text = "@Cancel";
			this.BtnCancel.Click += new EventHandler(this.BtnCancel_Click);
			// 
			// EditOneCard
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(900, 560);
			this.Controls.Add(this.splitContainer1);
			this.Name = "EditOneCard";
			this.ShowIcon = false;
			this.FormClosed += new FormClosedEventHandler(this.EditOneCard_FormClosed);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
