/*
 * Runs the main MDI window. A left toolbar holds one button per view, and each button is linked to
 * its child form through their Tag properties. Fixed views are created the first time their button
 * is activated; card editors, order details and the shipper view get buttons added at run time.
 * Other components call back into the form to report new messages, offers, scans or invoices, and
 * the matching button is marked until its view is opened. A timer first connects and checks for
 * updates, then starts the workers and keeps driving them. DoBatchChange applies sale status
 * changes to a batch of cards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Valrovex.BaseDLL;
using Valrovex.CommLib;
using Valrovex.DB;
using Valrovex.Ebay;
using Valrovex.Helpers;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

using log4net;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// Tag pairing is the core invariant: a button's Tag is its form and the form's Tag is its
	/// button. A fixed button whose Tag is null has no form yet. _activeTsb is the button drawn in
	/// dark orange, and _previousTsb is the one active before it, used to choose a view when a
	/// child closes.
	/// </summary>
	public class KMainForm : CustomFontBaseForm
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private ValrovexMain _km;

		/// <summary>
		/// Taken from _mcMain.dbMan in Load when still null; Dispose disposes it.
		/// </summary>
		private DBManager _dbMan;
		private MCMain _mcMain;
		/// <summary>
		/// Card editor forms opened through AddCardsChild; RemoveCardsChild takes them out again.
		/// </summary>
		private List<Form> _cardEditForms = new List<Form>();
		/// <summary>
		/// Created in Load, started on the first timer tick with ThereIsNewMessages as its
		/// callback, and stopped in FormClosed.
		/// </summary>
		private CommEvents _commNewMessageEvents;

		private ToolStripButton _activeTsb;
		private ToolStripButton _previousTsb;
		/// <summary>
		/// Each of these view fields is assigned when ActivateSubWindow first creates the view and
		/// is null until then, so every caller checks for null first.
		/// </summary>
		private MsgCenter _messageCenter;
		private CardSearcher _cardSearcher;
		private CardsTreeView _cardsTreeView;
		private ScansTreeView _scansTreeView;
		private DocGroupManager _docGroupMan;
		private ManOffers _manOffers;
		private Shipping _shipping;
		private VendorDocGroups _vendorDoc;
		private AdminDocGroup _adminDoc;
		private Valrovex.Ebay.eBayListings _eBayListings;
		/// <summary>
		/// Created in Load; its token is passed to the thumbnail load in AddCardsChild, so card
		/// editors can only be added after Load has run.
		/// </summary>
		CancellationTokenSource cts;
		ContextMenuStrip _menuCard;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem windowsToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton tsbLocation;
		private System.Windows.Forms.ToolStripButton tsbSearch;
		private System.Windows.Forms.ToolStripButton tsbScan;
		private System.Windows.Forms.ToolStripButton tsbSales;
		private System.Windows.Forms.ToolStripButton tsbMessages;
		private System.Windows.Forms.ToolStripButton tsbShip;
		private System.Windows.Forms.ToolStripButton tsbHelp;
		private System.Windows.Forms.ToolStripButton tsbSettings;
		private System.Windows.Forms.Timer timer1;
		private ToolStripIgnoreFocus toolStrip;
		private System.Windows.Forms.ToolStripButton tsbDocGroup;
		private System.Windows.Forms.ToolStripButton tsbVendorDoc;
		private System.Windows.Forms.ToolStripButton tsbAdminDoc;
		private System.Windows.Forms.ToolStripButton tsbEbayList;

		public event EventHandler<InvoicesChangedArgs> InvocesChanged;
		public event EventHandler CardsChanged;
		public event EventHandler ScanGroupChanged;
		public event EventHandler OffersReceived;

		/// <summary>
		/// Links both ways with MCMain: keeps the instance, sets its kmf to this form and takes km
		/// from it, all before the designer controls exist.
		/// </summary>
		public KMainForm(MCMain mcMain)
		{
			_mcMain = mcMain;
			_mcMain.kmf = this;
			_km = _mcMain.km;
			LanguageManager lm = LanguageManager.Instance;

			InitializeComponent();

			this.Text = "Evvavia " + (MCHelpers.IsProProduct(this._mcMain.seller) ? "PRO " : string.Empty) + ((!string.IsNullOrEmpty(Application.ProductVersion) && Application.ProductVersion.Length >= 7) ? Application.ProductVersion.Substring(0, 7) : Application.ProductVersion)
				+ (ValrovexMain.Production ? " - " : " *** TESTS *** ") + _mcMain.seller.AccountEmail + " - " + _mcMain.seller.StoreName;

			this.tsbDocGroup.ToolTipText = lm.GetAppText("Docu");
			this.tsbHelp.ToolTipText = lm.GetAppText("Help");
			this.tsbLocation.ToolTipText = lm.GetAppText("Loca");
			this.tsbMessages.ToolTipText = lm.GetAppText("KMsg");
			this.tsbSales.ToolTipText = lm.GetAppText("CashWait");
			this.tsbScan.ToolTipText = lm.GetAppText("Scans");
			this.tsbSearch.ToolTipText = lm.GetAppText("Search");
			this.tsbSettings.ToolTipText = lm.GetAppText("Params");
			this.tsbShip.ToolTipText = lm.GetAppText("Shipping");
			this.tsbVendorDoc.ToolTipText = lm.GetAppText("KDSKDS");
			this.tsbEbayList.ToolTipText = lm.GetAppText("EBListed");

			// Each item is given a Name so the click handler can switch on a fixed key instead of
			// the localized caption.
			_menuCard = new ContextMenuStrip();
			_menuCard.ItemClicked += new ToolStripItemClickedEventHandler(_menuCard_ItemClicked);

			// Items[0] to Items[3] rely on the order of the Add calls; inserting an item earlier
			// would shift these indexes.
			_menuCard.Items.Add(lm.GetCommonText("Edit"));
			_menuCard.Items[0].Name = "Edit";

			_menuCard.Items.Add(lm.GetAppText("ViewInLoc"));
			_menuCard.Items[1].Name = "ViewInLoc";
			_menuCard.Items.Add(lm.GetAppText("ViewInScan"));
			_menuCard.Items[2].Name = "ViewInScan";
			_menuCard.Items.Add(lm.GetAppText("CardWeb"));
			_menuCard.Items[3].Name = "CardWeb";
		}

		public ContextMenuStrip CardMenu { get { return this._menuCard; } }

		/// <summary>
		/// Acts only when the menu was opened on a KRectoVersoDetails control, which supplies the
		/// card; from any other control the click does nothing.
		/// </summary>
		private void _menuCard_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			Card card = null;
			ContextMenuStrip cms = sender as ContextMenuStrip;
			if (cms != null)
			{
				Control ctrl = cms.SourceControl;
				if (ctrl is Valrovex.PelritixUILib.KRectoVersoDetails)
				{
					Valrovex.PelritixUILib.KRectoVersoDetails krvd = ctrl as Valrovex.PelritixUILib.KRectoVersoDetails;
					card = krvd.card;
				}
			}

			if (card != null)
			{
				switch (e.ClickedItem.Name)
				{
					case "Edit":
						this.EditOneCard(card.dbId);
						break;
					case "ViewInLoc":
						this.ViewInLoc(card);
						break;
					case "ViewInScan":
						this.ViewInScan(card.guidTxt);
						break;
					case "CardWeb":
						// Opens the card's web page through the shell by appending its guid text
						// to the root URL.
						System.Diagnostics.Process.Start(ValrovexMain.CardsRootUrl + card.guidTxt);
						break;
				}
			}
		}

		/// <summary>
		/// Activating tsbLocation creates the tree view on first use, so the null check only
		/// matters if creation did not happen.
		/// </summary>
		internal void ViewInLoc(Card card)
		{
			this.ActivateSubWindow(this.tsbLocation);
			if (_cardsTreeView != null)
			{
				_cardsTreeView.SelectLocation(card.storeBox);
				_cardsTreeView.SelectCard(card.guidTxt);
			}
		}

		/// <summary>
		/// Only the guid lookup runs under CardsDBLock; ReadGroup runs after it. If no group is
		/// read back, no view is activated.
		/// </summary>
		internal void ViewInScan(string cardGuid)
		{
			Guid grpGuid;
			lock (_mcMain.dbMan.CardsDBLock)
			{
				grpGuid = _mcMain.dbMan.kdbGroups.GetGroupGuidFromCardGuid(cardGuid);
			}
			GroupOfCards gc = _mcMain.dbMan.kdbGroups.ReadGroup(grpGuid.ToString());
			if (gc != null)
			{
				this.ActivateSubWindow(this.tsbScan);
				if (_scansTreeView != null)
				{
					_scansTreeView.SelectScanGroup(gc);
				}
			}
		}

		/// <summary>
		/// Reuses an open editor whose button is named "C-" plus the card guid; otherwise opens a
		/// new one with a thumbnail of the recto image at its stored rotation.
		/// </summary>
		internal void EditOneCard(int dcardDbId)
		{
			Card card = _mcMain.dbMan.kdbCards.GetCardFromId(dcardDbId);
			if (card != null)
			{
				global::PelritixLib.AIData aidata = _mcMain.aiDataDB.kdbAIData.GetAIDataByCardGuid(card.guid);

				if (!this.ActivateSubWindow("C-" + card.guidTxt))
				{
					EditOneCard eoc = new EditOneCard(_mcMain, card, aidata);
					AddCardsChild(eoc, card.recto.fileName, (int)card.recto.rotation, "C-" + card.guidTxt);
				}
			}
		}

		public void CanDoScans()
		{
			this.tsbScan.Visible = true;
		}

		/// <summary>
		/// May be called off the UI thread, so it re-enters itself through a synchronous Invoke.
		/// The gradient marks the button until ActivateSubWindow clears it, and is skipped when the
		/// sales view is already active.
		/// </summary>
		public void ThereIsNewOfferOrNotPaid()
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke((Action)(() => ThereIsNewOfferOrNotPaid()));
				}
				else
				{
					if (_activeTsb != tsbSales)
					{
						tsbSales.BackgroundImage = Valrovex.Properties.Resources.grad40x32;
					}
				}
			}
			catch (Exception exc)
			{
				log.Error("ThereIsNewOfferOrNotPaid", exc);
			}
		}

		public void ThereIsNewInvoicesToShip()
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke((Action)(() => ThereIsNewInvoicesToShip()));
				}
				else
				{
					if (_activeTsb != tsbShip)
					{
						tsbShip.BackgroundImage = Valrovex.Properties.Resources.grad40x32;
					}
				}
			}
			catch (Exception exc)
			{
				log.Error("ThereIsNewInvoicesToShip", exc);
			}
		}


		/// <summary>
		/// Incoming communications are processed first, passing the doc group manager, which stays
		/// null until that view is opened. The button is marked and the message grid refreshed only
		/// if unread messages remain afterwards.
		/// </summary>
		public void ThereIsNewMessages()
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke((Action)(() => ThereIsNewMessages()));
				}
				else
				{
					_mcMain.ProcessInComm(_docGroupMan);

					if (!_mcMain.commDbMan.IsThereUnreadMessages())
						return;

					if (_activeTsb != tsbMessages)
					{
						tsbMessages.BackgroundImage = Valrovex.Properties.Resources.grad40x32;
					}

					if (_messageCenter != null)
					{
						_messageCenter.PopulateGrid();
					}
				}
			}
			catch (Exception exc)
			{
				log.Error("ThereIsNewMessages", exc);
			}
		}

		/// <summary>
		/// The first scan reveals search and location. The sales-related buttons appear only if
		/// messages are still hidden and the store has every mandatory step flagged.
		/// </summary>
		public void ThereIsNewScans()
		{
			if (InvokeRequired)
			{
				Invoke((Action)(() => ThereIsNewScans()));
			}
			else
			{
				if (!tsbSearch.Visible)
				{
					this.tsbSearch.Visible = this.tsbLocation.Visible = true;

					if (!this.tsbMessages.Visible && _mcMain.seller.StoreValid.HasFlag(StepStoreValid.AllMandatory))
					{
						this.tsbScan.Visible = this.tsbMessages.Visible = this.tsbSales.Visible = this.tsbShip.Visible = this.tsbVendorDoc.Visible = true;
					}
				}
				if (_activeTsb != tsbScan)
				{
					tsbScan.BackgroundImage = Valrovex.Properties.Resources.grad40x32;
				}
			}
		}

		/// <summary>
		/// Re-raises as InvocesChanged with the order ids wrapped; with no subscribers nothing
		/// happens.
		/// </summary>
		public void InvoiceWhereChanged(object sender, Guid[] OrderIds)
		{
			if (this.InvocesChanged != null)
			{
				this.InvocesChanged(sender, new InvoicesChangedArgs(OrderIds));
			}
		}

		public void OffersWhereReceived(object sender)
		{
			if (this.OffersReceived != null)
			{
				this.OffersReceived(sender, new EventArgs());
			}
		}

		/// <summary>
		/// Startup order: database setup and category dialog, optional service start, then toolbar
		/// visibility and the first view, the usage score, the shipper view, and finally the timer
		/// and window size.
		/// </summary>
		private void KMainForm_Load(object sender, EventArgs e)
		{
			this.menuStrip1.Visible = false;
			if (_dbMan == null)
			{
				_dbMan = _mcMain.dbMan;
			}

			if (_mcMain.EBayDB.SpecialUpdate == 6)
            {
				_mcMain.SpecialRemoveShippedEbay();
			}
			// The CATEGS version row is inserted once the dialog closes, whatever its result.
			if (!_dbMan.CategoriesReady())
			{
				using (InitialCategs ic = new InitialCategs(_mcMain))
				{
					ic.ShowDialog();
					DBUpdater.ExecuteNonQuery("INSERT INTO [Version] ([Genre], [Valeur]) VALUES ( 'CATEGS', '1');", _mcMain.dbMan.SqlCnx);
				}
			}

			// The service is never started while a debugger is attached, and otherwise only for a
			// fully valid store or freelancer mode.
			if (!Debugger.IsAttached && ValrovexMain.StartService)
			{
				// Start the service only with a fully configured store/sale 
				if (_mcMain.seller.StoreValid == StepStoreValid.AllMandatory || ValrovexMain.Freelancer)
				{
					SvcUtil.StartService();
				}
			}
			this.cts = new CancellationTokenSource();

			if (!string.IsNullOrEmpty(_mcMain.seller.AccountEmail))
			{
				log.Info("Sending Data to BRV");
				// With cards in the database every main button is shown and search opens; without
				// cards the settings view opens instead.
				if (_mcMain.dbMan.kdbCards.CardsExists())
				{
					this.tsbSearch.Visible = this.tsbLocation.Visible = this.tsbMessages.Visible = this.tsbScan.Visible = this.tsbSales.Visible = this.tsbShip.Visible = this.tsbVendorDoc.Visible = this.tsbEbayList.Visible = true;
					ActivateSubWindow(this.tsbSearch);
					new AideHtml(PageType.Normal, "evvavia-ai-search");
				}
				else
				{
					ActivateSubWindow(this.tsbSettings);
				}
				if (_mcMain.seller.StoreValid.HasFlag(StepStoreValid.AllMandatory))
				{
					this.tsbMessages.Visible = this.tsbScan.Visible = this.tsbSales.Visible = this.tsbShip.Visible = this.tsbVendorDoc.Visible = true;
					// The score only moves up and only while the stored value is below 100.
					// Example: stored 60, cards and AI data present, none on sale: curScore is 80,
					// so 80 is sent and saved. Once a card has status EBF, EBA or BUY, 999 is
					// saved and this block is skipped from then on.
					int prevScore = _km.Ini.ReadInt(ResNames.I_SETUP, "KrcScore", 0);
					if (prevScore < 100)
					{
						int curScore = 40;
						if (_mcMain.dbMan.kdbCards.CardCount() > 0)
							curScore = 60;

						if (_mcMain.aiDataDB.kdbAIData.CardCount() > 0)
							curScore = 80;

						if (_mcMain.dbMan.kdbCards.countCardsByStatus("EBF") + _mcMain.dbMan.kdbCards.countCardsByStatus("EBA") + _mcMain.dbMan.kdbCards.countCardsByStatus("BUY") > 0)
							curScore = 999;

						if (prevScore < curScore)
						{
							Dictionary<string, string> attrs = new Dictionary<string, string>();
							attrs.Add("KRC_JOURNEY_DATE_UPDATED", DateTime.Now.ToString("yyyy-MM-dd"));
							attrs.Add("KRC_JOURNEY_SCORE", curScore.ToString());
							// Fire-and-forget: the ini file is updated whatever the outcome of
							// this call.
							Task.Run(() => _mcMain.seller.apiCallService.UpdateContactAttributesAsync(_mcMain.seller.AccountEmail, attrs));
							_km.Ini.Write(ResNames.I_SETUP, "KrcScore", curScore.ToString());
							_km.Ini.Save();
						}
					}
				}
				else
				{
					if (ValrovexMain.Freelancer)
					{
						this.tsbMessages.Visible = true;
					}
				}
			}
			else
			{
				ActivateSubWindow(this.tsbSettings);
				new AideHtml(PageType.Normal, "evvavia-welcome");
			}

			if (ValrovexMain.Freelancer)
			{
				this.tsbDocGroup.Visible = true;
			}

			if (_km.Ini.ReadInt(ResNames.I_SETUP, "AdminGroups", 0) == 1)
			{
				this.tsbAdminDoc.Visible = true;
			}

			List<ShipElem> lShipper = new List<ShipElem>();
			// A positive return means a current shipper was read from Shipper.dat; it then gets
			// its own child view and toolbar button.
			int iShpr = ShipElem.ReadCurrentShipper(_dbMan, ref lShipper, Path.Combine(_mcMain.km.AppDataFolder, "Shipper.dat"));
			if (iShpr > 0)
			{
				Shipper s = new Shipper(_mcMain, lShipper, iShpr);
				AddChildFormFa(s, "\uE603", "ShippingPlate");
			}

			// The designer sets the first interval to 1000 ms; timer1_Tick moves through its
			// stages from here.
			this.timer1.Enabled = true;
			this._commNewMessageEvents = new CommEvents(ResNames.GE_SERVMSG, "MCMain");
			// Fills the working area of the primary screen, so taskbars are not covered.
			Rectangle screen = Screen.PrimaryScreen.WorkingArea;
			this.Location = new Point(screen.Left, screen.Top);
			this.Size = new Size(screen.Width, screen.Height);
		}

		/// <summary>
		/// Every child is docked to fill the MDI area and shown at once.
		/// </summary>
		private void PrepareMdiChild(Form f)
		{
			f.MdiParent = this;
			f.Dock = DockStyle.Fill;
			f.Show();
		}

		/// <summary>
		/// Adds a text-glyph button in the custom font, links it with the form through Tag,
		/// activates the new view and resizes the toolbar.
		/// </summary>
		internal void AddChildFormFa(Form f, string fa_icon, string tsbName)
		{
			PrepareMdiChild(f);

			ToolStripButton tsb = new ToolStripButton();
			tsb.Name = tsbName;
			tsb.Click += new EventHandler(ToolstripBtn_Click);
			tsb.AutoSize = false;
			tsb.DisplayStyle = ToolStripItemDisplayStyle.Text;
			tsb.Font = CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			tsb.ForeColor = Color.White;
			tsb.ImageTransparentColor = Color.Black;
			tsb.Size = new Size(48, 44);
			tsb.Text = fa_icon;
			tsb.ToolTipText = f.Text;
			tsb.Tag = f;
			f.Tag = tsb;
			toolStrip.Items.Add(tsb);

			ToolstripBtn_Click(tsb, null);
			AjustToolstripWidth();
		}

		/// <summary>
		/// The form is shown and tracked before the thumbnail is awaited, so its button only
		/// appears once the image has loaded at a 0.04 scale. The Tag link is made after the button
		/// is added.
		/// </summary>
		public async void AddCardsChild(Form f, string imafeFile, int rotation, string tsbName)
		{
			this._cardEditForms.Add(f);
			PrepareMdiChild(f);

			ToolStripButton tsb = new ToolStripButton();
			tsb.Name = tsbName;
			tsb.ImageScaling = ToolStripItemImageScaling.None;
			tsb.Image = await ImageManager.GetImageAsync(imafeFile, 0.04, rotation, cts.Token);
			tsb.Click += new EventHandler(ToolstripBtn_Click);
			tsb.AutoSize = false;
			tsb.Size = new Size(46, 46);
			tsb.ToolTipText = f.Text;
			toolStrip.Items.Add(tsb);

			tsb.Tag = f;
			f.Tag = tsb;

			ToolstripBtn_Click(tsb, null);
			AjustToolstripWidth();
		}

		/// <summary>
		/// Removes and disposes the button and its image. _activeTsb is cleared so the closed
		/// button is not kept as the active one, then the previous view is shown, or the first MDI
		/// child's view when there is none.
		/// </summary>
		public void RemoveChildForm(Form f)
		{
			ToolStripButton tsb = (ToolStripButton)(f.Tag);
			f.Tag = null;
			_activeTsb = null;
			if (tsb != null)
			{
				toolStrip.Items.Remove(tsb);
				if (tsb.Image != null)
				{
					tsb.Image.Dispose();
				}
				tsb.Tag = null;
				tsb.Dispose();
			}

			if (_previousTsb != null)
			{
				ToolstripBtn_Click(_previousTsb, null);
			}
			else
			{
				ToolstripBtn_Click(MdiChildren[0].Tag, null);
			}
			AjustToolstripWidth();
		}

		public void RemoveCardsChild(Form f)
		{
			this._cardEditForms.Remove(f);
			RemoveChildForm(f);
		}

		/// <summary>
		/// Each view is refreshed, and the flag tells it whether it is the one currently shown.
		/// </summary>
		public void RefreshChildViews(bool newCards)
		{
			if (_cardSearcher != null)
			{
				_cardSearcher.RefreshView(_activeTsb == tsbSearch);
			}
			if (_cardsTreeView != null)
			{
				_cardsTreeView.RefreshView(_activeTsb == tsbLocation, newCards);
			}
			if (_scansTreeView != null)
			{
				this._scansTreeView.RefreshView(_activeTsb == tsbScan);
			}
		}

		/// <summary>
		/// Unlike ActivateSubWindow, this does not clear the notification gradient. f.Tag must hold
		/// the form's button.
		/// </summary>
		public void MakeActive(Form f)
		{
			if (_activeTsb != null)
			{
				_activeTsb.BackColor = Color.Silver;
			}
			_previousTsb = _activeTsb;
			f.Activate();
			ToolStripButton tsb = (ToolStripButton)(f.Tag);
			_activeTsb = tsb;
			_activeTsb.BackColor = Color.DarkOrange;
		}

		/// <summary>
		/// If another form took activation, this reactivates the form that belongs to the
		/// highlighted button, keeping the two in step.
		/// </summary>
		public void ValidateActivation(Form f)
		{
			if (_activeTsb != null && ((Form)_activeTsb.Tag) != f)
			{
				MakeActive((Form)_activeTsb.Tag);
			}
		}

		private void ToolstripBtn_Click(object sender, EventArgs e)
		{
			ActivateSubWindow((ToolStripButton)sender);
		}

		/// <summary>
		/// Looks the button up by item Name, such as the "C-" names of card editors, and returns
		/// whether it was found.
		/// </summary>
		public bool ActivateSubWindow(string tsbName)
		{
			if (toolStrip.Items.ContainsKey(tsbName))
			{
				ToolStripButton tsb = (ToolStripButton)toolStrip.Items[tsbName];
				this.ActivateSubWindow(tsb);
				return true;
			}
			return false;
		}

		/// <summary>
		/// The old active button is greyed first and kept as previous. A button that already has a
		/// form just reactivates it; otherwise its Name picks the view to create.
		/// </summary>
		private void ActivateSubWindow(ToolStripButton tsb)
		{
			if (_activeTsb != null)
			{
				_activeTsb.BackColor = Color.Silver;
			}
			_previousTsb = _activeTsb;

			Form f = null;
			if (tsb.Tag != null)
			{
				f = (Form)(tsb.Tag);
				_activeTsb = tsb;
				f.Activate();
				f.Update();
				f.Tag = tsb;
			}
			else
			{
				// Each view creation also replaces the matching field. tsbHelp opens the help page
				// in the browser and creates no form, so the old active button stays active and
				// gets its orange back below.
				switch (tsb.Name)
				{
					case "tsbLocation":
						_cardsTreeView = new CardsTreeView(_mcMain);
						f = _cardsTreeView;
						new AideHtml(PageType.Normal, "evvavia-tree-view");
						break;
					case "tsbMessages":
						_messageCenter = new MsgCenter(_mcMain);
						f = _messageCenter;
						break;
					case "tsbSales":
						_manOffers = new ManOffers(_mcMain);
						f = _manOffers;
						break;
					case "tsbScan":
						_scansTreeView = new ScansTreeView(_mcMain);
						f = _scansTreeView;
						new AideHtml(PageType.Normal, "evvavia-scanning-and-ai");
						break;
					case "tsbSearch":
						_cardSearcher = new CardSearcher(_mcMain);
						f = _cardSearcher;
						break;
					case "tsbShip":
						_shipping = new Shipping(_mcMain);
						f = _shipping;
						break;
					case "tsbHelp":
						System.Diagnostics.Process.Start("https://help.cardvendor.example/");
						break;
					case "tsbSettings":
						f = new StartSetup(_mcMain);
						break;
					case "tsbDocGroup":
						_docGroupMan = new DocGroupManager(_mcMain);
						f = _docGroupMan;
						break;
					case "tsbVendorDoc":
						_vendorDoc = new VendorDocGroups(_mcMain);
						f = _vendorDoc;
						new AideHtml(PageType.Normal, "evvavia-ai-status-page");
						break;
					case "tsbAdminDoc":
						_adminDoc = new AdminDocGroup(_mcMain);
						f = _adminDoc;
						break;
					case "tsbEbayList":
						_eBayListings = new Valrovex.Ebay.eBayListings(_mcMain);
						f = _eBayListings;
						break;
				}
				if (f != null)
				{
					PrepareMdiChild(f);
					tsb.Tag = f;
					f.Tag = tsb;
					_activeTsb = tsb;
				}
			}
			// The chosen view's button is highlighted, and any gradient left by a notification is
			// cleared.
			if (_activeTsb != null)
			{
				_activeTsb.BackColor = Color.DarkOrange;
				_activeTsb.BackgroundImage = null;
			}
		}

		private void KMainForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{

		}

		protected override bool ProcessCmdKey(ref Message msg, Keys e)
		{
			return base.ProcessCmdKey(ref msg, e);
		}

		/// <summary>
		/// The timer and message events stop before MCMain is disposed, so no tick or callback
		/// reaches a disposed MCMain.
		/// </summary>
		private void KMainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.timer1.Enabled = false;
			this._commNewMessageEvents.Stop();
			_mcMain.Dispose();
		}

		private void KMainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
		}

		/// <summary>
		/// Three stages, chosen by timer1.Tag. While it is null: start message events, then connect
		/// if offline, then switch to 4000 ms and set it to true. While true: start the workers,
		/// switch to 5000 ms and save general info. While false: run the workers on every later
		/// tick.
		/// </summary>
		private async void timer1_Tick(object sender, EventArgs e)
		{
			if (this.timer1.Tag == null)
			{
				// pour limiter les erreurs, hormis si on a pas de connexion
				this._commNewMessageEvents.Start(new DelegateFunction(this.ThereIsNewMessages), false);

				if (_mcMain.commDbMan.IsThereUnreadMessages())
				{
					this.ThereIsNewMessages();
				}

				if (!_mcMain.wrt.IsConnected() && !string.IsNullOrEmpty(_mcMain.seller.AccountEmail))
				{
					// The timer is stopped during the awaited login so ticks cannot re-enter; it
					// is restarted at the end of the first stage. A failed login shows the modal
					// RedoLogin dialog.
					this.timer1.Enabled = false;
					// on passe par-ici si le lancement s'est fait avant le démarage du reseau
					if (!await _mcMain.wrt.ConnectToWebServer(_mcMain.seller.AccountEmail, _mcMain.seller.AccountPassword, _mcMain.seller))
					{
						RedoLogin rl = new RedoLogin(_mcMain);
						rl.ShowDialog();
						rl.Dispose();
					}
					else
					{
						// The seller address is refreshed from the account when the server
						// returned one; a complete store without a country code gets a warning.
						if (_mcMain.wrt.Account != null && _mcMain.wrt.Account.shippingAddress != null)
                            _mcMain.seller.UpdateAddress(_mcMain.wrt.Account.shippingAddress);

						if (_mcMain.wrt.Account != null && _mcMain.seller.StoreValid.HasFlag(StepStoreValid.AllMandatory)) 
						{
							if (_mcMain.wrt.Account.shippingAddress == null || String.IsNullOrEmpty(_mcMain.wrt.Account.shippingAddress.countryCode))
								ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("NoAddress"));
						}
						await this.CheckForNewVersion();
						await this.CheckForNewMessage();

						// The allowed eBay card count is cached in the ini file, which is written
						// only when the value changes.
						int allowedCards = _mcMain.seller.webProducts.AllowedEbayCards();
						if (_mcMain.km.Ini.ReadInt(ResNames.I_ACTION, "EBCanList", 0) != allowedCards)
                        {
							_mcMain.km.Ini.Write(ResNames.I_ACTION, "EBCanList", allowedCards.ToString());
							_mcMain.km.Ini.Save();
						}

						// Webhooks notification
						await _mcMain.seller.apiCallService.OpenEvvaviaNotificationAsync(_mcMain.seller.webProducts.products.Where(p => p.Value.expiration >= DateTimeOffset.UtcNow).Select(p => p.Key).ToList(), _mcMain.seller);
					}
				}

				this.timer1.Interval = 4000;
				this.timer1.Tag = true;
				this.timer1.Enabled = true;
			}
			else if ((bool)this.timer1.Tag)
			{
				this._mcMain.StartWorkers();
				this.timer1.Tag = false;
				this.timer1.Interval = 5000;
				this.GeneralInfos();
			}
			else
			{
				this._mcMain.WorkWorkers();
			}
		}

		private async Task<bool> CheckForNewVersion()
		{
			bool ok = false;

			String sRemoteVersion = await _mcMain.wrt.DownloadString(WebConnection.FilesAddress + "media/evvaviaver.txt");

			if (!String.IsNullOrEmpty(sRemoteVersion))
			{
				System.Version remoteVersion = new System.Version(sRemoteVersion);
				System.Version localVersion = new System.Version(Application.ProductVersion);
				if (remoteVersion.CompareTo(localVersion) > 0)
				{
					// Shows the web browser
					new Valrovex.PelritixUILib.AideHtml(PageType.Link, "new-release-message");
				}
				ok = true;
			}
			return ok;
		}

		/// <summary>
		/// Expects "content;begin;end" separated by semicolons, with any extra fields ignored. The
		/// message is shown only when the current time lies between begin and end, both included.
		/// </summary>
		private async Task<bool> CheckForNewMessage()
		{
			bool ok = false;

			String sData = await _mcMain.wrt.DownloadString(WebConnection.FilesAddress + "media/evvavia-messages/evvavia-message.txt");

			if (!String.IsNullOrEmpty(sData))
			{
				String[] mtd = sData.Split(';');
				if (mtd.Length >= 3)
				{
					DateTime dtBegin = DateTime.Parse(mtd[1]);
					DateTime dtEnd = DateTime.Parse(mtd[2]);
					DateTime now = DateTime.Now;
					if (now >= dtBegin && now <= dtEnd)
					{
						String sHtml = mtd[0];
						new Valrovex.PelritixUILib.AideHtml(PageType.Message, sHtml);
						ok = true;
					}
				}
			}
			return ok;
		}

		private void toolStrip_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Two passes. The first checks each card and sets its status. For ASK, nothing is saved
		/// until the user confirms in the dialog, and the second pass writes only the cards marked
		/// as modified.
		/// </summary>
		internal void DoBatchChange(string WantedStatus, List<Card> cards, bool QRCodeDefinesSerie, string ForwardInfo)
		{
			int cntChanged = 0, cntInvalidRdy = 0, cntInvalidAmt = 0, cntAsked = 0, cntNoGrpForInfos = 0;
			log.Warn("BatchChange " + cards.Count.ToString() + " to " + WantedStatus);
			LanguageManager lm = LanguageManager.Instance;

			// Invalid categories only produce an error message; the batch is still processed.
			if (WantedStatus == "ASK" && !MCHelpers.IsValidCategoriesWithoutSaleStatusValidation(cards))
			{
				ValrovexUIHelper.MsgBoxError(string.Format(lm.GetCommonText("IsNotValidCategories")));
			}

			// Both transactions are passed to every card update, and the inner one ends before the
			// outer.
			using (SqlCeTransaction trn = _mcMain.commDbMan.GetTransaction())
			{
				using (SqlCeTransaction trn2 = _dbMan.GetTransaction())
				{
					foreach (Card card in cards)
					{
						switch (WantedStatus)
						{
							// BUY and AUC both need current status RDY and a price above 0.005. A
							// price of 0 adds to cntInvalidAmt, while a card not in RDY adds to
							// cntInvalidRdy and is skipped.
							case "BUY":
								if (card.ActualSaleStatus != "RDY")
								{
									cntInvalidRdy++;
									continue;
								}
								if (card.PriceBuyNow > .005)
								{
									card.SaleStatus = "BUY";
									cntChanged++;
									_dbMan.kdbCards.UpdateCardInfos(card, false, trn2, trn);
								}
								else
								{
									cntInvalidAmt++;
								}
								break;
							case "AUC":
								if (card.ActualSaleStatus != "RDY")
								{
									cntInvalidRdy++;
									continue;
								}
								if (card.PriceAuction > .005)
								{
									card.SaleStatus = "AUC";
									cntChanged++;
									_dbMan.kdbCards.UpdateCardInfos(card, false, trn2, trn);
								}
								else
								{
									cntInvalidAmt++;
								}
								break;
							// ASK needs status DOC, a year and product, and a valid category.
							// Rejected cards get modified = false so the second pass skips them;
							// accepted ones are only marked here.
							case "ASK":
								if (card.ActualSaleStatus != "DOC" || !card.YearProductAreDefined() || !MCHelpers.IsValidCategory(card.category))
								{
									cntInvalidRdy++;
									card.modified = false;
									continue;
								}
								cntChanged++;
								card.SaleStatus = "ASK";
								card.modified = true;
								cntAsked++;
								break;
						}
					}
					_dbMan.EndTransaction(trn2);
					_mcMain.commDbMan.EndTransaction(trn);
				}
			}

			if (WantedStatus == "ASK")
			{
				if (cntChanged == 0)
				{
					ValrovexUIHelper.MsgBoxInfo(lm.GetAppText("GrpNoDoc"));
					return;
				}

				int nCost = cntChanged * _mcMain.km.CreditForBasicDoc;
				if (cntNoGrpForInfos > 0)
				{
					if (QRCodeDefinesSerie)
					{
						cntNoGrpForInfos = 1;
					}
					nCost += _mcMain.km.CreditForProductDoc * cntNoGrpForInfos;
				}

				string sCateg;
				if (cards == null || !cards.Any())
				{
					sCateg = string.Format("Unknown");
				}
				else
				{
					Card card = cards.First();
					sCateg = card.category;
				}

				// On Cancel, the ASK statuses set above stay in memory but are never written.
				DemandeKDS dlg = new DemandeKDS(_mcMain, cntAsked, cntNoGrpForInfos, cards);
				DialogResult dr = dlg.ShowDialog();
				dlg.Dispose();

				if (dr == DialogResult.Cancel)
				{
					return;
				}

				// Writes only cards marked modified and collects them for CreateDocGroups.
				List<Card> acards = new List<Card>();
				using (SqlCeTransaction trn3 = _mcMain.commDbMan.GetTransaction())
				{
					using (SqlCeTransaction trn4 = _dbMan.GetTransaction())
					{
						foreach (Card card in cards)
						{
							if (!card.modified)
								continue;

							acards.Add(card);
							_dbMan.kdbCards.UpdateCardInfos(card, false, trn4, trn3);
						}
						_dbMan.EndTransaction(trn4);
						_mcMain.commDbMan.EndTransaction(trn3);
					}
				}
				_mcMain.CreateDocGroups(acards, QRCodeDefinesSerie, ForwardInfo);
			}
			else
			{
				// Builds the summary from localized format strings, adding a line for each kind of
				// rejected card.
				string scard =
				  WantedStatus == "BUY" ? lm.GetAppText("ForSale") :
				  lm.GetAppText("InAuction");
				if (cntChanged == 0)
				{
					string sc = lm.GetAppText("GrpNoRdy");
					if (cntInvalidAmt > 0)
					 sc += string.Format( lm.GetAppText("CardsNoSale"), cntInvalidAmt, scard);
					if (cntInvalidRdy > 0)
					 sc += string.Format( lm.GetAppText("CardsNoRdy"), cntInvalidRdy, scard);
					ValrovexUIHelper.MsgBoxInfo(sc);
					return;
				}
				string s = string.Format( lm.GetAppText("CardsSale"), cntChanged, scard);
				if (cntInvalidAmt > 0)
					s += string.Format( lm.GetAppText("CardsNoSale"), cntInvalidAmt, scard);
				if (cntInvalidRdy > 0)
					s += string.Format( lm.GetAppText("CardsNoRdy"), cntInvalidRdy, scard);
				ValrovexUIHelper.MsgBoxInfo(s);
			}

			// Reached only when no early return was taken; it tells MCMain to transfer the cards
			// and refresh views.
			if (cntChanged > 0)
			{
				this._mcMain.CardsToTransfer();
				this._mcMain.CardsWhereUpdated(false);
			}
		}

		internal void UpdateGroupDocCnt(Guid GrpId, int DocCnt)
		{
			if (_docGroupMan != null)
			{
				_docGroupMan.UpdateGroupDocCnt(GrpId, DocCnt);
			}
		}

		internal void ShowScanIcon()
		{
			this.tsbScan.Visible = true;
		}

		internal void ShowSalesIcons()
		{
			this.tsbMessages.Visible = this.tsbSales.Visible = this.tsbScan.Visible = this.tsbShip.Visible = this.tsbVendorDoc.Visible = true;
			if (_mcMain.seller.StoreValid == StepStoreValid.AllMandatory || ValrovexMain.Freelancer)
			{
				SvcUtil.StartService();
			}
		}

		/// <summary>
		/// An order's detail view is found by its window caption; a new one gets a button named
		/// "O-" plus the order id.
		/// </summary>
		internal void EditOrderDetails(Order o)
		{
			Form f = GetChildFormFromText(o.InvoiceDetailsFormText());
			if (f != null)
			{
				this.MakeActive(f);
				return;
			}

			InvoiceDetails id = new InvoiceDetails(_mcMain, o);
			this.AddChildFormFa(id, "\uE903", "O-" + o.vOrderId);
		}

		/// <summary>
		/// Returns the first MDI child whose caption equals Text, or null when none does.
		/// </summary>
		internal Form GetChildFormFromText(string Text)
		{
			foreach (Form f in this.MdiChildren)
			{
				if (f.Text == Text)
				{
					return f;
				}
			}

			return null;
		}

		private void KMainForm_Resize(object sender, EventArgs e)
		{
			if (this.WindowState != FormWindowState.Minimized)
			{
				this.AjustToolstripWidth();
			}
		}

		/// <summary>
		/// Example: client height 500 and a stack 1100 high, which is above twice the height, give
		/// 3 columns and a width of 3 * (48 + 3) = 153. A very low client area is left alone.
		/// </summary>
		private void AjustToolstripWidth()
		{
			if (this.ClientSize.Height < 200)
				return;

			int total = toolStrip.Items.Count * (this.tsbSearch.Height + this.tsbSearch.Margin.Vertical);
			int nColumns = 1;
			if (total > 2 * ClientSize.Height)
			{
				nColumns = 3;
			}
			else if (total > ClientSize.Height)
			{
				nColumns = 2;
			}
			int newW = nColumns * (this.tsbSearch.Width + 3);
			if (newW != toolStrip.Width)
			{
				toolStrip.Width = newW;
			}
		}

		/// <summary>
		/// Counts and versions are written only when they change, and the ini file is saved once at
		/// the end. A card count of -1 is not written.
		/// </summary>
		private void GeneralInfos()
		{
			// Collecte des information générale de la base
			bool bSave = false;

			// Mise à jour du nombre de cartes
			int nvCardCnt = _mcMain.km.Ini.ReadInt(ResNames.I_ACTION, "CntCards", 0);
			int nCardCnt = _mcMain.dbMan.kdbCards.CardCount();
			if (nCardCnt != -1 && nvCardCnt != nCardCnt)
			{
				_mcMain.km.Ini.Write(ResNames.I_ACTION, "CntCards", nCardCnt.ToString());
				bSave = true;
			}

			if (_mcMain.km.Ini.ReadInt(ResNames.I_ACTION, "OS", 0) == 0)
			{
				_mcMain.km.Ini.Write(ResNames.I_ACTION, "OS", "1");
				bSave = true;
			}

			if (_mcMain.km.Ini.Read(ResNames.I_ACTION, "VER", "") != Application.ProductVersion)
			{
				_mcMain.km.Ini.Write(ResNames.I_ACTION, "VER", Application.ProductVersion);
				bSave = true;
			}

			if (bSave)
			{
				_mcMain.km.Ini.Save();
			}
		}

		/// <summary>
		/// Asks for a backup when the last backup and the last reminder are both more than 7 days
		/// old and there are over 100 cards. Today's date is saved as the reminder before the
		/// dialog, so it shows at most once a week.
		/// </summary>
		private void KMainForm_Shown(object sender, EventArgs e)
		{
			// Proposition de backup si pas fait depuis longtemps
			DateTime dtLast = DateTime.MinValue;
			string slast = _mcMain.km.Ini.Read(ResNames.I_BACKUP, "Last", dtLast.ToString("yyyyMMdd"));
			DateTime.TryParseExact(slast, "yyyyMMdd", null, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dtLast);
			if (dtLast < DateTime.Today.AddDays(-7))
			{
				DateTime dtReminder = DateTime.MinValue;
				// With no stored reminder, the last backup date is used in its place.
				DateTime.TryParseExact(_mcMain.km.Ini.Read(ResNames.I_BACKUP, "Reminder", dtLast.ToString("yyyyMMdd")), "yyyyMMdd", null, System.Globalization.DateTimeStyles.NoCurrentDateDefault, out dtReminder);
				if (dtReminder < DateTime.Today.AddDays(-7) && _mcMain.dbMan.kdbCards.CardCount() > 100)
				{
					_mcMain.km.Ini.Write(ResNames.I_BACKUP, "Reminder", DateTime.Today.ToString("yyyyMMdd"));
					_mcMain.km.Ini.Save();
					ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("DoYoBkp"));
					Tools tools = new Tools(this._mcMain, ResNames.I_BACKUP);
					tools.ShowDialog();
					tools.Dispose();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			_dbMan.Dispose();

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a left toolbar laid out in flow style, with every button hidden except
		/// Settings and Help, plus a menu strip holding the MDI window list, which Load hides.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KMainForm));
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.windowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.toolStrip = new Valrovex.Pelritix.ToolStripIgnoreFocus();
			this.tsbDocGroup = new System.Windows.Forms.ToolStripButton();
			this.tsbSearch = new System.Windows.Forms.ToolStripButton();
			this.tsbLocation = new System.Windows.Forms.ToolStripButton();
			this.tsbScan = new System.Windows.Forms.ToolStripButton();
			this.tsbMessages = new System.Windows.Forms.ToolStripButton();
			this.tsbSales = new System.Windows.Forms.ToolStripButton();
			this.tsbShip = new System.Windows.Forms.ToolStripButton();
			this.tsbSettings = new System.Windows.Forms.ToolStripButton();
			this.tsbHelp = new System.Windows.Forms.ToolStripButton();
			this.tsbVendorDoc = new System.Windows.Forms.ToolStripButton();
			this.tsbEbayList = new System.Windows.Forms.ToolStripButton();
			this.tsbAdminDoc = new System.Windows.Forms.ToolStripButton();
			this.menuStrip1.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
			this.menuStrip1.ImageScalingSize = new System.Drawing.Size(40, 40);
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.windowsToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.MdiWindowListItem = this.windowsToolStripMenuItem;
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Padding = new System.Windows.Forms.Padding(16, 5, 0, 5);
			this.menuStrip1.Size = new System.Drawing.Size(3403, 55);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// windowsToolStripMenuItem
			// 
			this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
			this.windowsToolStripMenuItem.Size = new System.Drawing.Size(165, 45);
			this.windowsToolStripMenuItem.Text = "&Windows";
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// toolStrip
			// 
			this.toolStrip.AutoSize = false;
			this.toolStrip.BackColor = System.Drawing.Color.Silver;
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.Left;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(40, 40);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbDocGroup,
            this.tsbHelp,
            this.tsbSearch,
            this.tsbLocation,
            this.tsbScan,
            this.tsbMessages,
            this.tsbSales,
            this.tsbShip,
            this.tsbSettings,
            this.tsbVendorDoc,
            this.tsbEbayList,
            this.tsbAdminDoc});
			this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.toolStrip.Location = new System.Drawing.Point(0, 55);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
			this.toolStrip.Size = new System.Drawing.Size(133, 1524);
			this.toolStrip.TabIndex = 2;
			this.toolStrip.Text = "ToolStrip";
			// 
			// tsbDocGroup
			// 
			this.tsbDocGroup.AutoSize = false;
			this.tsbDocGroup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbDocGroup.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbDocGroup.ForeColor = System.Drawing.Color.White;
			this.tsbDocGroup.Image = ((System.Drawing.Image)(resources.GetObject("tsbDocGroup.Image")));
			this.tsbDocGroup.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbDocGroup.Name = "tsbDocGroup";
			this.tsbDocGroup.Size = new System.Drawing.Size(48, 44);
			this.tsbDocGroup.Text = "\uF0D0";
			this.tsbDocGroup.Visible = false;
			this.tsbDocGroup.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbSearch
			// 
			this.tsbSearch.AutoSize = false;
			this.tsbSearch.BackColor = System.Drawing.Color.DarkOrange;
			this.tsbSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbSearch.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbSearch.ForeColor = System.Drawing.Color.White;
			this.tsbSearch.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbSearch.Name = "tsbSearch";
			this.tsbSearch.Size = new System.Drawing.Size(48, 44);
			this.tsbSearch.Text = "\uF002";
			this.tsbSearch.Visible = false;
			this.tsbSearch.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbLocation
			// 
			this.tsbLocation.AutoSize = false;
			this.tsbLocation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbLocation.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbLocation.ForeColor = System.Drawing.Color.White;
			this.tsbLocation.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbLocation.Name = "tsbLocation";
			this.tsbLocation.Size = new System.Drawing.Size(48, 44);
			this.tsbLocation.Text = "\uF01C";
			this.tsbLocation.Visible = false;
			this.tsbLocation.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbScan
			// 
			this.tsbScan.AutoSize = false;
			this.tsbScan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbScan.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbScan.ForeColor = System.Drawing.Color.White;
			this.tsbScan.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbScan.Name = "tsbScan";
			this.tsbScan.Size = new System.Drawing.Size(48, 44);
			this.tsbScan.Text = "\uF030";
			this.tsbScan.Visible = false;
			this.tsbScan.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbMessages
			// 
			this.tsbMessages.AutoSize = false;
			this.tsbMessages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbMessages.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbMessages.ForeColor = System.Drawing.Color.White;
			this.tsbMessages.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbMessages.Name = "tsbMessages";
			this.tsbMessages.Size = new System.Drawing.Size(48, 44);
			this.tsbMessages.Text = "\uF003";
			this.tsbMessages.Visible = false;
			this.tsbMessages.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbSales
			// 
			this.tsbSales.AutoSize = false;
			this.tsbSales.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbSales.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbSales.ForeColor = System.Drawing.Color.White;
			this.tsbSales.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbSales.Name = "tsbSales";
			this.tsbSales.Size = new System.Drawing.Size(48, 44);
			this.tsbSales.Text = "\uF0D6";
			this.tsbSales.Visible = false;
			this.tsbSales.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbShip
			// 
			this.tsbShip.AutoSize = false;
			this.tsbShip.BackColor = System.Drawing.Color.Silver;
			this.tsbShip.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbShip.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbShip.ForeColor = System.Drawing.Color.White;
			this.tsbShip.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbShip.Name = "tsbShip";
			this.tsbShip.Size = new System.Drawing.Size(48, 44);
			this.tsbShip.Text = "\uF0D1";
			this.tsbShip.Visible = false;
			this.tsbShip.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbSettings
			// 
			this.tsbSettings.AutoSize = false;
			this.tsbSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbSettings.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbSettings.ForeColor = System.Drawing.Color.White;
			this.tsbSettings.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbSettings.Name = "tsbSettings";
			this.tsbSettings.Size = new System.Drawing.Size(48, 44);
			this.tsbSettings.Text = "\uF013";
			this.tsbSettings.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbHelp
			// 
			this.tsbHelp.AutoSize = false;
			this.tsbHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbHelp.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbHelp.ForeColor = System.Drawing.Color.White;
			this.tsbHelp.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbHelp.Name = "tsbHelp";
			this.tsbHelp.Size = new System.Drawing.Size(48, 44);
			this.tsbHelp.Text = "\uF059";
			this.tsbHelp.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbVendorDoc
			// 
			this.tsbVendorDoc.AutoSize = false;
			this.tsbVendorDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbVendorDoc.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbVendorDoc.ForeColor = System.Drawing.Color.White;
			this.tsbVendorDoc.Image = ((System.Drawing.Image)(resources.GetObject("tsbVendorDoc.Image")));
			this.tsbVendorDoc.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbVendorDoc.Name = "tsbVendorDoc";
			this.tsbVendorDoc.Size = new System.Drawing.Size(48, 44);
			this.tsbVendorDoc.Text = "\uF0D0";
			this.tsbVendorDoc.Visible = false;
			this.tsbVendorDoc.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbEbayList
			// 
			this.tsbEbayList.AutoSize = false;
			this.tsbEbayList.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbEbayList.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbEbayList.ForeColor = System.Drawing.Color.White;
			this.tsbEbayList.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbEbayList.Name = "tsbEbayList";
			this.tsbEbayList.Size = new System.Drawing.Size(48, 44);
			this.tsbEbayList.Text = "\uE900";
			this.tsbEbayList.ToolTipText = "\uF0D1";
			this.tsbEbayList.Visible = false;
			this.tsbEbayList.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// tsbAdminDoc
			// 
			this.tsbAdminDoc.AutoSize = false;
			this.tsbAdminDoc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.tsbAdminDoc.Font = base.CreateCustomFont(24.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tsbAdminDoc.ForeColor = System.Drawing.Color.White;
			this.tsbAdminDoc.ImageTransparentColor = System.Drawing.Color.Black;
			this.tsbAdminDoc.Name = "tsbAdminDoc";
			this.tsbAdminDoc.Size = new System.Drawing.Size(48, 44);
			this.tsbAdminDoc.Text = "\uF11E";
			this.tsbAdminDoc.ToolTipText = "ou";
			this.tsbAdminDoc.Visible = false;
			this.tsbAdminDoc.Click += new System.EventHandler(this.ToolstripBtn_Click);
			// 
			// KMainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(3403, 1579);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.MinimumSize = new System.Drawing.Size(1653, 1023);
			this.Name = "KMainForm";
			this.Text = "EvvaVia";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.KMainForm_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.KMainForm_FormClosed);
			this.Load += new System.EventHandler(this.KMainForm_Load);
			this.Shown += new System.EventHandler(this.KMainForm_Shown);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.KMainForm_PreviewKeyDown);
			this.Resize += new System.EventHandler(this.KMainForm_Resize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

	}
}
