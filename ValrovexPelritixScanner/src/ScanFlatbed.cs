/*
 * Drives flatbed card scanning in one window. A page comes from the TWAIN device, or from a file
 * picked in the NoScanner dialog when TWAIN is off. The first page becomes the recto and the next
 * one the verso; each is kept as a full-size Emgu image and shown in its ImageBox as a copy shrunk
 * by _prescale. CardsFlatbedManager finds card boxes on each page using crop recipes from
 * ScanParams, and CardPanelManager shows one thumbnail panel per card key, calling back into
 * cpManCallbackSelectedCardChange for zoom, rotate and crop actions. _cardViewMode decides which
 * panels are visible and whether clicks select cards or drag the four corner markers that redefine
 * a card's box. AdjustUIToRectoVersoStatus enables Save only when the recto, verso and matched
 * counts agree, and saving hands both pages to the manager and then clears the images and panels
 * for the next pair.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using log4net;
using Emgu.CV;
using Emgu.CV.Structure;
using Emgu.CV.CvEnum;
using Cyotek.Windows.Forms;
using Vintasoft.Twain;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.Properties;
using ZXing;

namespace Valrovex.Pelritix.Scanner
{
	/// <summary>
	/// Main Scan window for Flatbed mode
	/// </summary>
	public class ScanFlatbed : CustomFontBaseForm
	{
		/// <summary>
		/// One logger for the class, named after the declaring type.
		/// </summary>
		static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		// external objects
		private MCScan _mcScan;
		/// <summary>
		/// flowCards_Resize checks this for null because layout events from InitializeComponent can
		/// arrive before the constructor assigns it.
		/// </summary>
		private CardPanelManager cpMan = null;
        private List<CropReceipe> _receipes;
		private ScanCardCropper _cardCropper;
		private CardsFlatbedManager _flatbedManager;
		private ValrovexUiUtil _kuiu = new ValrovexUiUtil();
        /// <summary>
        /// timer1_Tick steps _penIndex through these three pens, and DrawCardBorders always draws
        /// with the current one.
        /// </summary>
        private Pen[] somePens = new Pen[] { Pens.Red, Pens.Green, Pens.Blue };
		private int _penIndex;

        // recto/verso files
        private Emgu.CV.Image<Emgu.CV.Structure.Bgr, Byte> _rectoImg;
        private Emgu.CV.Image<Emgu.CV.Structure.Bgr, byte> _versoImg;
        /// <summary>
        /// Ratio between the displayed bitmaps and the full-size images. A click at display point
        /// (150, 90) maps to (300, 180) on the scan, and a scan vertex at (800, 600) is drawn at
        /// (400, 300).
        /// </summary>
        private double _prescale = 0.5;
        /// <summary>
        /// Key names typed into the form, appended by ProcessCmdKey and trimmed there.
        /// </summary>
        private string _CheatBuffer = "";


		// debug vars
		private String[] _debugFiles;
		/// <summary>
		/// Next file in _debugFiles to load in FolderMode; once it reaches the array length, the
		/// next click asks for a new folder.
		/// </summary>
		private int _debugFilesIndex = 0;

        // Actual group used
        private GroupOfCards _actualGroup = null;

		// UI Management

		private CardViewMode _cardViewMode;
		/// <summary>
		/// Index into _corners of the marker being dragged; it only has meaning while _isDragging
		/// is true.
		/// </summary>
		private int _cornerDragIndex;
		private Bitmap _markerImage;
		/// <summary>
		/// Distance from the marker's top-left to the point where it was grabbed, subtracted on
		/// each move.
		/// </summary>
		private Point _dragOffset;
		private bool _isDragging;
        /// <summary>
        /// The four crop markers, each stored as the top-left of the marker image in display-bitmap
        /// pixels, not full-scan pixels.
        /// </summary>
        private Point[] _corners = new Point[4];
        /// <summary>
        /// Page-wide rotation in degrees, index 0 for the recto and 1 for the verso.
        /// setPageRotation only ever stores 0, -90, 90 or 180.
        /// </summary>
        private int[] _pageRotation = new int[2];
        private Button buttonAlbum;

        /// <summary>
        /// NoChange is never stored as a status; it only asks AdjustUIToRectoVersoStatus to refresh
        /// the texts for the current status.
        /// </summary>
        private enum RectoVersoStatus { None, Recto, RectoVerso, NoChange }
		private RectoVersoStatus _rectoVersoStatus;

		/// <summary>
		/// Set to Recto to make the next page replace the recto. Whichever path consumes it sets it
		/// back to None.
		/// </summary>
		private RectoVersoStatus _redoScan = RectoVersoStatus.None;

		/// <summary>
		/// Indexed as [action, side]: rows 0 to 4 are Rescan, RotLeft, Rot180, RotRight and Close,
		/// and column 0 is recto, column 1 verso.
		/// </summary>
		private Button[,] _buttonsAction = new Button[5, 2];
		private string MvCircle;
        /// <summary>
        /// True until the driver dialog has been shown once in ShowUI mode 1. A change of mode in
        /// Settings sets it back to true.
        /// </summary>
        private bool _firstScan = true;
		/// <summary>
		/// Driver dialog mode read from the ini file: doScan treats 1 as first scan only, 2 as
		/// every scan, and anything else as never.
		/// </summary>
		private int _showUi;

		/// <summary>
		/// The order of steps matters. _mcScan must be set before InitializeComponent reads it for
		/// the window title, and CustomizeComponents runs before _flatbedManager exists.
		/// </summary>
		public ScanFlatbed(MCScan McScan)
		{
			_mcScan = McScan;
			InitializeComponent();
			LanguageManager.Instance.SetControlsText(this);
			MvCircle = LanguageManager.Instance.GetAppText("MvCircle");
			// Because _flatbedManager is still null here, UpdateStorageBoxInfos writes "(0)" and
			// AdjustUIToRectoVersoStatus skips its count update.
			CustomizeComponents();
			_markerImage = Valrovex.Properties.Resources.redwheel;
			_actualGroup = new GroupOfCards();
			_actualGroup.type = "FBS";
			// The documentation level is taken from the session's common infos; btnInfos_Click
			// repeats these three steps when those infos change.
			_actualGroup.SetDocumentationLevel(_mcScan.ScanSess.commonInfos);


			// scanner init
			cpMan = new CardPanelManager(flowCards, new CallbackSelectedCardChange(cpManCallbackSelectedCardChange));

			// core objects
			ScanParams pp = ScanParams.Instance;
			_cardCropper = new ScanCardCropper();
            // Size limits the cropper applies to the card candidates it detects.
            _cardCropper.SetMinMaxSize(pp.MinWidth, pp.MinHeight, pp.MaxWidth, pp.MaxHeight);

            _receipes = pp.AllReceipes;
			// The manager shares this cropper and the session object, so detection and saving use
			// the same settings.
			_flatbedManager = new CardsFlatbedManager(_cardCropper, _mcScan);
			log.Info("ScanFlatbed created cpMan " + (cpMan != null ? "ok" : "null"));
			// A missing key gives 0, which doScan treats as never showing the driver dialog.
			_showUi = _mcScan.km.Ini.ReadInt (ResNames.I_SCANNER, "ShowUI", 0); // read display mode settings
		}

		/// <summary>
		/// Builds the icon buttons at run time and sends every click to ActionButton_Click. That
		/// handler switches on the button Name, so each name given here must match one of its case
		/// labels.
		/// </summary>
		private void CustomizeComponents ()
		{
			var lm = LanguageManager.Instance;

			// update action panels texts
			kapCards.Text = lm.GetAppText("Results");
			kapRecto.Text = lm.GetCommonText("Recto");
			kapVerso.Text = lm.GetCommonText("Verso");

            // Album mode button

            buttonAlbum = _kuiu.ValrovexButton("Album", "\uf02d", 26, 14);
            toolTip1.SetToolTip(buttonAlbum, lm.GetAppText("ModBinder"));
            buttonAlbum.Click += ActionButton_Click;
            // The button's inverted colours mirror the session's binder flag, and the Album case
            // keeps them in step when it is toggled.
            _kuiu.KButtonInvertColors(buttonAlbum, _mcScan.ScanSess.UseBinder);
            kapVerso.innerActionsPanel.Controls.Add(buttonAlbum);

            // Generic UI buttons

            Button btn = _kuiu.ValrovexButton("CloseZoom", "\uf057", 26, 14);
			toolTip1.SetToolTip(btn, lm.GetAppText("CloseView"));
			btn.Click += ActionButton_Click;
			kapZoom.innerActionsPanel.Controls.Add(btn);

            btn = _kuiu.ValrovexButton("Settings", "\uF013", 26, 14);
            toolTip1.SetToolTip(btn, "Scanner settings");
            btn.Click += ActionButton_Click;
            kapCards.innerActionsPanel.Controls.Add(btn);

            btn = _kuiu.ValrovexButton("Help", "\uf059", 26, 14);
			toolTip1.SetToolTip(btn, lm.GetCommonText("Help"));
			btn.Click += ActionButton_Click;
			kapCards.innerActionsPanel.Controls.Add(btn);

            btn = _kuiu.ValrovexButton("Send", "\uF1D9", 26, 14);
            toolTip1.SetToolTip(btn, lm.GetAppText("SendRes"));
            btn.Click += ActionButton_Click;
            kapCards.innerActionsPanel.Controls.Add(btn);

			Button btnAdd = _kuiu.ValrovexButton("AddCard", "\uF055", 26, 14);
			toolTip1.SetToolTip(btnAdd, lm.GetAppText("AddCard"));
			btnAdd.Click += ActionButton_Click;
			kapCards.innerActionsPanel.Controls.Add(btnAdd);

			Button btnDel = _kuiu.ValrovexButton("RemoveCard", "\uF056", 26, 14);
			toolTip1.SetToolTip(btnDel, lm.GetAppText("RemCard"));
			btnDel.Click += ActionButton_Click;
			kapCards.innerActionsPanel.Controls.Add(btnDel);

			Button btnBig = _kuiu.ValrovexButton("BigResults", "\uF0B2", 26, 14);
			toolTip1.SetToolTip(btnBig, lm.GetAppText("Expand"));
			btnBig.Click += ActionButton_Click;
			kapCards.innerActionsPanel.Controls.Add(btnBig);

			// Others stuff...

			toolTip1.SetToolTip(btnScanRecto, lm.GetAppText("ScanRecto"));
			toolTip1.SetToolTip(btnScanVerso, lm.GetAppText("ScanVerso"));
			toolTip1.SetToolTip(btnInfos, lm.GetAppText("ScanWhat"));
			toolTip1.SetToolTip(btnLocation, lm.GetAppText("ScanLoc"));
			toolTip1.SetToolTip(btnSave, lm.GetAppText("ScanSave"));

			// Each row holds button name, icon glyph and text key. The row index is also the first
			// index into _buttonsAction, so the row order must match the indices used in
			// setPageRotation and SetViewMode.
			string[,] actions = { {"Rescan", "\uf030", "RedoScan"},
								  {"RotLeft", "\uf0e2", "90LeftAll"},
								  {"Rot180", "\uf021", "180All" },
								  {"RotRight", "\uf01e", "90RightAll" },
								  {"Close", "\uf057", "CloseView" }};

			// Buttons are added in reverse order, which assumes the panel lays them out from right
			// to left. Rescan (0) and Close (4) start out hidden.
			for (int i = actions.GetLength(0) - 1; i >= 0; i--)
			{
				// The "AR_" prefix marks recto buttons and "AV_" marks verso buttons; the default
				// case of ActionButton_Click parses it back out.
				Button b = _kuiu.ValrovexButton("AR_" + actions[i, 0], actions[i, 1], 26, 14);
				toolTip1.SetToolTip(b, lm.GetAppText(actions[i,2]));
				b.Click += ActionButton_Click;

				Button b2 = _kuiu.ValrovexButton("AV_" + actions[i, 0], actions[i, 1], 26, 14);
				toolTip1.SetToolTip(b2, lm.GetAppText(actions[i, 2]));
				b2.Click += ActionButton_Click;

				_buttonsAction[i, 0] = b;
				_buttonsAction[i, 1] = b2;

				// hide buttons on specific cases
				if (i == 0 || i == 4)
				{
					b.Visible = false;
					b2.Visible = false;
				}

				kapRecto.innerActionsPanel.Controls.Add(b);
				kapVerso.innerActionsPanel.Controls.Add(b2);
			}

			// update status UI and storage info
			UpdateStorageBoxInfos();
			UpdateCardCommonInfoText();
			// The initial None status shows only the recto scan button and disables Save.
			AdjustUIToRectoVersoStatus(RectoVersoStatus.None);
			log.Info("ScanFlatbed components created");
		}

		/// <summary>
		/// Routes every generated button by its Name. Fixed names come first, and side-specific
		/// "AR_"/"AV_" names fall to the default case.
		/// </summary>
		private void ActionButton_Click(object sender, EventArgs e)
		{
			Button b = (Button)sender;
			switch (b.Name)
			{
				case "Settings":
					{
						// The dialog starts from the current mode. Only a changed choice is
						// written to the ini file, and it resets _firstScan so the next scan
						// follows the new mode.
						ScanSettings ss = new ScanSettings(_showUi);
						if (ss.ShowDialog() == DialogResult.OK && _showUi != ss.UiChoice)
						{
							// If the UI mode change
							_showUi = ss.UiChoice;
							_firstScan = true;
							_mcScan.km.Ini.Write(ResNames.I_SCANNER, "ShowUI", _showUi.ToString());
							_mcScan.km.Ini.Save();
						}
					}
					break;
				case "CloseZoom":
					SetViewMode(CardViewMode.Global); break;
				case "AddCard":
					AddCard(); break;
				case "RemoveCard":
					RemoveCard(); break;
				case "BigResults":
					// BigResults works as a toggle: a second press returns to the global layout.
					SetViewMode(_cardViewMode == CardViewMode.BigResults ? CardViewMode.Global : CardViewMode.BigResults); break;
                case "Album":
                    _mcScan.ScanSess.UseBinder = !_mcScan.ScanSess.UseBinder;
                    _kuiu.KButtonInvertColors(buttonAlbum, _mcScan.ScanSess.UseBinder);
                    // Binder mode changes how the verso is matched to the recto, so the verso is
                    // processed again.
                    if (_versoImg != null)
                    {
                        processVersoImage();
                    }
                    break;
                case "Send":
                    SendResults();
                    break;
                case "Help":
					break;
				default:
					// Names here are "AR_" or "AV_" followed by the action, so the first two
					// characters give the side and the text after position 3 gives the action.
					bool isRecto = b.Name.Substring(0, 2) == "AR";
					// For "AV_Rot180", isRecto is false and action is "Rot180".
					string action = b.Name.Substring(3);
					if (action == "Rescan")
					{
						if (isRecto)
						{
							// Only a recto rescan needs this flag. With no flag, the next page
							// goes to verso once a recto exists.
							_redoScan = RectoVersoStatus.Recto;
							btnScanRecto_Click(sender, e);
						}
						else
						{
							// With a recto present and _redoScan left at None,
							// twainCtrl_PageScanned and NoScanner route the next page to the verso
							// and replace the old one.
							btnScanVerso_Click(sender, e);
						}
					}
					else
					{
						if (action == "Close")
						{
							SetViewMode(CardViewMode.Global);
						}
						else
						{
							// Any remaining action is a page rotation name; setPageRotation
							// ignores names it does not know, apart from refreshing highlights.
							setPageRotation(action, isRecto);
						}
					}
					break;
			}
		}
        /// <summary>
        /// Adds a card by hand when detection missed one, then opens the recto crop editor on it so
        /// the user can place its corners.
        /// </summary>
        private void AddCard()
        {
			// A manual card needs both pages, because its corners default to positions on the
			// page.
			if (_rectoImg == null || _versoImg == null)
			{
				ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("NewReq"));
				return;
			}

			// Create a new card
			var c = new Card();
			c.recto = new CardImage();
			c.group = _actualGroup;
			c.CopyCommons(_mcScan.ScanSess.commonInfos);
			// The new card becomes a recto-only card at the end, and the user then draws its crop.
			_actualGroup.cardCnt++;
			// UpdateImageFromCorners later looks up _flatbedManager.cards by the panel's selected
			// index, so the new panel's index and the manager's key for this card are treated as
			// the same number.
			_flatbedManager.addMissingCard(c);

			// Add to panel, then resize corners & edit borders to the created card
			int newCard = cpMan.addCard(CardPanelManager.CPManMode.Flatbed);
			SetViewMode(CardViewMode.EditRectoCorners);
			// AdjustCorners places the markers from the card's recto box, or from a default square
			// at the page centre if that box has no width.
			AdjustCorners(newCard, true);
			cpMan.HiglightSpecific(newCard, true);
			// Writing the box right away gives the new card a real recto crop and a thumbnail
			// before the user moves any marker.
			UpdateImageFromCorners(imageBoxRecto);
			AdjustUIToRectoVersoStatus(RectoVersoStatus.NoChange);
		}

        private void RemoveCard()
        {
			var lm = LanguageManager.Instance;
            // -1 means no card panel is selected, so there is nothing to remove.
            if (cpMan.SelectedCardIndex == -1) return;
			if (_rectoImg == null || _versoImg == null)
			{
				ValrovexUIHelper.MsgBoxInfo(lm.GetAppText("DelReq"));
				return;
			}
			// The question shows the card number starting at 1, while the index itself starts at
			// 0.
			if (ValrovexUIHelper.Question(string.Format(lm.GetAppText("QDelCard"), cpMan.SelectedCardIndex + 1), MessageBoxButtons.OKCancel) != DialogResult.OK) return;

			// The manager is updated before the panel, while the selected index still points at
			// the same card.
			_flatbedManager.RemoveCard(cpMan.SelectedCardIndex);
			cpMan.RemoveCard(cpMan.SelectedCardIndex);
			AdjustUIToRectoVersoStatus(RectoVersoStatus.NoChange);
		}

        /// <summary>
        /// Sets an absolute rotation for every card on one side. For example, a recto at -90
        /// becomes 180 after Rot180, and pressing Rot180 again brings it back to 0.
        /// </summary>
        private void setPageRotation(string action, bool isRecto)
        {
            int cardSide = isRecto ? 0 : 1;

            switch (action)
            {
                case "RotLeft":
                    // Pressing the same rotate button again returns the page to 0; any other
                    // button replaces the rotation rather than adding to it.
                    _pageRotation[cardSide] = _pageRotation[cardSide] == -90 ? 0 : -90;
                    break;
                case "RotRight":
                    _pageRotation[cardSide] = _pageRotation[cardSide] == 90 ? 0 : 90;
                    break;
                case "Rot180":
                    _pageRotation[cardSide] = _pageRotation[cardSide] == 180 ? 0 : 180;
                    break;
            }

			// Only the button for the active rotation stays highlighted.
			_kuiu.KButtonInvertColors(_buttonsAction[1, cardSide], _pageRotation[cardSide] == -90);
			_kuiu.KButtonInvertColors(_buttonsAction[2, cardSide], _pageRotation[cardSide] ==  180);
			_kuiu.KButtonInvertColors(_buttonsAction[3, cardSide], _pageRotation[cardSide] ==  90);
			// The new angle replaces each card's own rotation, including any set one card at a
			// time through RotateCard.
			RotateAllCards(isRecto, _pageRotation[cardSide]);
		}

		/// <summary>
		/// Hooks the TWAIN device events and fills the primary screen's working area.
		/// </summary>
		private void ScanFlatbed_Load(object sender, EventArgs e)
		{
			log.Info("ScanFlatbed Load");
            kapZoom.Visible = false;

			// In the default layout the results panel covers both rows of the right column.
			tblLayout.SetRowSpan(kapCards, 2);

            // Twain init if used
            if (_mcScan.ScanSess.UseTwain)
			{
				log.Info("FLATBED Scanner: " + _mcScan.ScanSess._currentDeviceVintasoft);
				// Auto-feed is turned off so that each Acquire takes a single page from the glass.
				_mcScan.ScanSess.ScannerSetDuplexAutoFeed(false);
				// These four handlers are removed again in ScanFlatbed_FormClosed.
				_mcScan.ScanSess._currentDeviceVintasoft.ImageAcquired += twainCtrl_PageScanned;
				_mcScan.ScanSess._currentDeviceVintasoft.ScanCanceled += twainCtrl_ScanCancelled;
				_mcScan.ScanSess._currentDeviceVintasoft.ScanFinished += twainCtrl_ScanCloseRequest;
				_mcScan.ScanSess._currentDeviceVintasoft.ScanCompleted += twainCtrl_ScanCloseRequest;
			}

			// Primary monitor full screen

			Rectangle r = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(r.Left, r.Top);
			Size = new Size(r.Width, r.Height);
			int curHelp = _mcScan.km.Ini.ReadInt("HELP", "flatbed", 1);
			log.Info("ScanFlatbed Loaded");
		}

		/// <summary>
		/// Writes a log entry only.
		/// </summary>
		private void twainCtrl_ScanComplete(object sender, EventArgs e)
		{
			log.Info("Scan Complete " + _mcScan.ScanSess.twainCtrlVintasoft.ApplicationProductName);
		}

		/// <summary>
		/// Shared by ScanFinished and ScanCompleted; it only logs.
		/// </summary>
		private void twainCtrl_ScanCloseRequest(object sender, EventArgs e)
		{
			log.Info("Scan Close Request " + _mcScan.ScanSess.twainCtrlVintasoft.ApplicationProductName);
		}

		/// <summary>
		/// Writes a log entry only.
		/// </summary>
		private void twainCtrl_ScanCancelled(object sender, EventArgs e)
		{

			log.Info("Scan Cancelled");
		}

		// Handling events from manager

		public void cpManCallbackSelectedCardChange(int cardIndex, bool isRecto, string Action)
		{
			// Handle actions
			switch (Action)
			{
				// CardPanelManager calls this with the panel index, the side and an action name.
				// Names not listed below fall to the default case.
				case "Zoom":
					ActivateZoom(cardIndex, isRecto);
					break;
				case "RotLeft":
					// Per-card rotations are relative: RotateCard adds -90 to the card's current
					// angle, unlike the page buttons, which set an absolute one.
					RotateCard(cardIndex, isRecto, -90);
					break;
				case "Rot180":
					RotateCard(cardIndex, isRecto, 180);
					break;
				case "RotRight":
					RotateCard(cardIndex, isRecto, 90);
					break;
				case "Crop":
					SetViewMode(isRecto ? CardViewMode.EditRectoCorners : CardViewMode.EditVersoCorners);
					AdjustCorners(cardIndex, isRecto);
					break;

				// Changing between recto and verso opens the crop tool on the selected card/side...
				default:
					// Clicking the other side while editing corners switches the crop editor to
					// that side.
					if ((_cardViewMode == CardViewMode.EditRectoCorners && !isRecto) ||
						(_cardViewMode == CardViewMode.EditVersoCorners && isRecto))
					{
						SetViewMode(isRecto ? CardViewMode.EditRectoCorners : CardViewMode.EditVersoCorners);
						AdjustUIToRectoVersoStatus(RectoVersoStatus.NoChange);
					}
					break;
			}

			// actions auto-invokes zoom on lightbox if it is open
			if (_cardViewMode == CardViewMode.Zoom && Action != "Zoom")
			{ 
				// While zoom is open, any other action on a card also shows that card and side in
				// the zoom view.
				SetImageZoom(cardIndex, isRecto);
			}

			// Similarly for crop
			if (_cardViewMode == CardViewMode.EditRectoCorners || _cardViewMode == CardViewMode.EditVersoCorners)
			{
				// A Crop action already placed the corners above, so only other actions move the
				// open crop editor to the card just chosen.
				if (Action != "Crop")
				{
					SetViewMode(isRecto ? CardViewMode.EditRectoCorners : CardViewMode.EditVersoCorners);
					AdjustCorners(cardIndex, isRecto);
				}
			}
		}

		/// <summary>
		/// Shows one card side in the zoom panel. It cuts the card's rotated box out of the
		/// full-size page and rotates it by the card's own angle. With crop set to false, the
		/// output grows to hold the whole rotated image and the uncovered corners are filled with
		/// BgrGray.
		/// </summary>
		private void SetImageZoom(int cardIndex, bool isRecto)
		{
			CardImage img = GetCardImage(cardIndex, isRecto);
			if (img != null)
			{
				// The old zoom bitmap is disposed before it is replaced, so its memory is released
				// at once.
				if (imageBoxZoom.Image != null)
					imageBoxZoom.Image.Dispose();

				// Prepare image
				using (var cropped = (isRecto ? _rectoImg : _versoImg).Copy(img.box))
				{
					using (var dst = cropped.Rotate(img.rotation, _flatbedManager.BgrGray, false))
					{
						imageBoxZoom.Image = dst.ToBitmap();
					}
				}
			}
			else
			{
				// No card is equal to no card, no ?
				imageBoxZoom.Image = (isRecto ? Properties.Resources.recto : Properties.Resources.verso);
			}

			// Edit labels
			var lm = LanguageManager.Instance;
			// For index 2 on the verso this reads "Card 3 - Verso", using the translated words.
			kapZoom.Text = lm.GetAppText("Card") + " " + (cardIndex + 1).ToString() +
						   " - " + lm.GetAppText(isRecto ? "Recto" : "Verso");
		}

		/// <summary>
		/// Returns null when the key is absent or when that card has no image on the requested
		/// side.
		/// </summary>
		private CardImage GetCardImage(int cardIndex, bool isRecto)
		{
			if (_flatbedManager.cards.ContainsKey(cardIndex))
			{
				Card c = _flatbedManager.cards[cardIndex];
				return (isRecto ? c.recto : c.verso);
			}

			return null;
		}

		/// <summary>
		/// Runs detection on the recto and rebuilds every card panel from its result. The panels
		/// are cleared first, so earlier manual edits on recto panels are not kept.
		/// </summary>
		private void processRectoImage()
		{
			// Layout is suspended until all panels are filled, and resumed further down with
			// SuspendLayout(false).
			cpMan.SuspendLayout(true);
			cpMan.clear(false);
                
            // processes recto image to identify card areas
            ScanParams pp = ScanParams.Instance;
			// A scanner matching that name has its own recipe set and skips the black or white
			// background check.
			if (Is65FScanner())
			{
				// The group is passed by ref, so the manager may replace _actualGroup during
				// detection.
				_flatbedManager.ProcessRectoImage(_rectoImg, pp.WhiteOrBlack65FReceipes, ref _actualGroup);
			}
			else
			{
				List<CropReceipe> cr = _flatbedManager.IsBackgroundBlack(_rectoImg) ? pp.BlackReceipes : pp.WhiteReceipes;
				_flatbedManager.ProcessRectoImage(_rectoImg, cr, ref _actualGroup);
			}
                
            // Add card panels
            // This loop MUST assume that cards are correctly sorted by their key.
            // Otherwise, it will show missing pictures and mess the panel
            foreach (KeyValuePair<int, Card> pair in _flatbedManager.cards)
            {
                int cardOffset = pair.Key;
                Card card = pair.Value;
                // prepare and set the card image
				card.recto.rotation = _pageRotation[0];
				using (var cropped = _rectoImg.Copy(card.recto.box))
                {
					using (var dst = cropped.Rotate(_pageRotation[0], _flatbedManager.BgrGray, false))
					{
						// Panels are appended until the slot for this key exists; with keys 0 and
						// 3, slots 1 and 2 are created empty.
						while (cpMan.count <= cardOffset)
						{
							cpMan.addCard(CardPanelManager.CPManMode.Flatbed);
						}
					

						// Show front image by default
						cpMan.setImage(true, cardOffset, dst, cardOffset == 0);
					}
				}
            }

            cpMan.SuspendLayout(false);
            // Full-size Emgu images hold unmanaged buffers, so a collection is forced to free them
            // after many crops.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Show first card
            if (cpMan.count > 0)
                cpMan.HiglightSpecific(0, true);

			// The status is set to Recto first; if a verso exists, processVersoImage below moves
			// it on to RectoVerso.
			AdjustUIToRectoVersoStatus(RectoVersoStatus.Recto);
			UpdateCardCommonInfoText();

			// Re - calculate verso if available
			if (_versoImg != null)
			{
				// A new recto changes the card boxes, so the existing verso is matched again
				// against them.
				processVersoImage();
			}
		}

        /// <summary>
        /// Matches the verso page to the cards found on the recto and updates each panel's verso
        /// slot. It also runs when the binder flag changes.
        /// </summary>
        private void processVersoImage()
        {
            if (_flatbedManager.cards != null)
            {
				// also processes verso image to identify card areas
				ScanParams pp = ScanParams.Instance;
				// The recipes are chosen by the verso's own background, which can differ from the
				// recto's.
				List<CropReceipe> cr = _flatbedManager.IsBackgroundBlack(_versoImg) ? pp.BlackReceipes : pp.WhiteReceipes;
				// The loop below handles the three results per card: a verso image, no verso but a
				// recto, or neither side.
				_flatbedManager.ProcessVersoImage(_versoImg, cr, _actualGroup);

				// Same as for Recto
				foreach (KeyValuePair<int, Card> pair in _flatbedManager.cards)
				{
					int cardOffset = pair.Key;
					Card card = pair.Value;

					// Matching a valid image ?
					if (card.verso != null)
					{
						// prepare image
						card.verso.rotation = _pageRotation[1];
						// The verso crop uses the verso page rotation, which is kept apart from
						// the recto one in _pageRotation[1].
						using (var cropped = _versoImg.Copy(card.verso.box))
						{
							using (var dst = cropped.Rotate(_pageRotation[1], _flatbedManager.BgrGray, false))
							{
								// Same slot filling as for the recto, for verso matches whose key
								// is beyond the current panels.
								while (cpMan.count <= cardOffset)
								{
									cpMan.addCard(CardPanelManager.CPManMode.Flatbed);
								}


								// Show front image by default
								cpMan.setImage(false, cardOffset, dst, false);
							}
						}
					}
					else
					{
						// A card left with neither side loses its panel; a card with only a recto
						// keeps its panel with an empty verso slot.
						if (card.recto == null)
						{
							cpMan.RemoveCard(cardOffset);
						}
						else
						{
							cpMan.ResetVerso(cardOffset);
						}
					}
				}

				GC.Collect();
				GC.WaitForPendingFinalizers();

				// Show first card
				if (cpMan.count > 0)
					cpMan.HiglightSpecific(0, false);
			}

			// The status becomes RectoVerso even when the manager has no cards, and the count
			// comparison then decides whether Save is enabled.
			AdjustUIToRectoVersoStatus(RectoVersoStatus.RectoVerso);
		}

		/// <summary>
		/// Works in two steps: first it undoes the layout of the current mode, then it applies the
		/// layout of the new one. Requesting the mode already in use does nothing.
		/// </summary>
		public void SetViewMode(CardViewMode newView)
		{
			// Until a page is scanned the view mode is never changed.
			if ((_rectoImg != null || _versoImg != null) && newView != _cardViewMode)
			{
				// Restore to previous state
				if (_cardViewMode == CardViewMode.Zoom)
				{
					imageBoxZoom.Image = null;
					kapZoom.Visible = false;
					tblLayout.SetColumnSpan(kapZoom, 1);
					// Returns the zoom panel to its designer cell, column 2 row 1.
					tblLayout.SetCellPosition(kapZoom, new TableLayoutPanelCellPosition(2, 1));
					kapVerso.Visible = true;
					kapRecto.Visible = true;
				}
				else if (_cardViewMode == CardViewMode.EditRectoCorners)
				{
					tblLayout.SetColumnSpan(kapRecto, 1);
					kapRecto.Text = LanguageManager.Instance.GetCommonText("Recto");
					kapVerso.Visible = true;
					_buttonsAction[4, 0].Visible = false;
					imageBoxRecto.SizeMode = ImageBoxSizeMode.Fit;
				}
				else if (_cardViewMode == CardViewMode.EditVersoCorners)
				{
					tblLayout.SetColumnSpan(kapVerso, 1);
					tblLayout.SetColumn(kapVerso, 1);
					kapVerso.Text = LanguageManager.Instance.GetCommonText("Verso");
					kapRecto.Visible = true;
					_buttonsAction[4, 1].Visible = false;
					imageBoxVerso.SizeMode = ImageBoxSizeMode.Fit;
				}
				else if (_cardViewMode == CardViewMode.BigResults)
				{
					tblLayout.SetColumn(kapCards, 2);
					tblLayout.SetColumnSpan(kapCards, 1);
					kapRecto.Visible = true;
					kapVerso.Visible = true;
				}


				// From here on, _cardViewMode names the new mode.
				_cardViewMode = newView;

				// Show directed view
				if (_cardViewMode == CardViewMode.Zoom)
				{
					kapVerso.Visible = false;
					kapRecto.Visible = false;
					// The zoom panel takes over the two cells used by the recto and verso panels.
					tblLayout.SetCellPosition(kapZoom, new TableLayoutPanelCellPosition(0, 0));
					tblLayout.SetColumnSpan(kapZoom, 2);
					kapZoom.Visible = true;
				}
				else if (_cardViewMode == CardViewMode.EditRectoCorners)
				{
					kapVerso.Visible = false;
					tblLayout.SetColumnSpan(kapRecto, 2);
					// In the crop editor, the rescan and rotate buttons are hidden and only Close
					// stays.
					for (int i = 0; i < 4; i++)
					{
						_buttonsAction[i, 0].Visible = false;
					}
					_buttonsAction[4, 0].Visible = true;
					// The image is shown at full size with panning on; AdjustCorners then sets
					// zoom 75 and centres on the card.
					imageBoxRecto.SizeMode = ImageBoxSizeMode.Normal;
					imageBoxRecto.Zoom = 100;
					imageBoxRecto.AutoPan = true;
				}
				else if (_cardViewMode == CardViewMode.EditVersoCorners)
				{
					kapRecto.Visible = false;
					for (int i = 0; i < 4; i++)
					{
						_buttonsAction[i, 1].Visible = false;
					}
					_buttonsAction[4, 1].Visible = true;
					// The verso panel moves to column 0 so it can span two columns; the restore
					// step above moves it back to column 1.
					tblLayout.SetColumn(kapVerso, 0);
					tblLayout.SetColumnSpan(kapVerso, 2);
					imageBoxVerso.SizeMode = ImageBoxSizeMode.Normal;
					imageBoxVerso.Zoom = 100;
					imageBoxVerso.AutoPan = true;
				}
				else if (_cardViewMode == CardViewMode.BigResults)
				{
					kapRecto.Visible = false;
					kapVerso.Visible = false;
					// BigResults spreads the card list across all three columns, and
					// flowCards_Resize stops resizing the thumbnails while it is active.
					tblLayout.SetColumn(kapCards, 0);
					tblLayout.SetColumnSpan(kapCards, 3);
				}
				else
				{
					// Restore to global mode
					for (int i = 0; i < 3; i++)
					{
						// Rows 1 to 3 are the three rotate buttons on each side.
						_buttonsAction[i + 1, 0].Visible = true;
						_buttonsAction[i + 1, 1].Visible = true;
					}
					// A Rescan button is shown only for a side that has already been scanned.
					_buttonsAction[0, 0].Visible = _rectoImg != null;
					_buttonsAction[0, 1].Visible = _versoImg != null;
				}
			}
		}

		/// <summary>
		/// In the global view, a click on the recto page selects the card under the pointer.
		/// </summary>
		private void imageBoxRecto_MouseClick(object sender, MouseEventArgs e)
		{
			if (_cardViewMode == CardViewMode.Global)
			{
				// PointToImage gives a point in display-bitmap pixels, which is why it is divided
				// by _prescale next.
				Point coord = imageBoxRecto.PointToImage(e.Location);
				// Clicks arrive in display pixels, while card boxes are stored in full-scan
				// pixels.
				coord.X = (int)((double)coord.X / _prescale);
				coord.Y = (int)((double)coord.Y / _prescale);

				foreach (KeyValuePair<int, Card> pair in _flatbedManager.cards)
				{
					int cardOffset = pair.Key;
					// MinAreaRect on the box gives its upright bounding rectangle, so a click just
					// outside a tilted card but inside that rectangle still selects it.
					Card card = pair.Value;

					// The first card whose box holds the point wins, so where boxes overlap the
					// lowest key is selected.
					if (card.recto != null && card.recto.box.MinAreaRect().Contains(coord))
					{
						cpMan.HiglightSpecific(cardOffset, true);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Same as the recto handler, for verso boxes and verso panels.
		/// </summary>
		private void imageBoxVerso_MouseClick(object sender, MouseEventArgs e)
		{
			if (_cardViewMode == CardViewMode.Global)
			{
				Point coord = imageBoxVerso.PointToImage(e.Location);
				coord.X = (int)((double)coord.X / _prescale);
				coord.Y = (int)((double)coord.Y / _prescale);

				foreach (KeyValuePair<int, Card> pair in _flatbedManager.cards)
				{
					int cardOffset = pair.Key;
					Card card = pair.Value;

					if (card.verso != null && card.verso.box.MinAreaRect().Contains(coord))
					{
						cpMan.HiglightSpecific(cardOffset, false);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Starts a marker drag when the left button goes down on a marker in either crop editor.
		/// Markers are tested in index order and the first hit wins.
		/// </summary>
		private void imageBox_MouseDown(object sender, MouseEventArgs e)
		{

			// Shared between RECTO & VERSO
			if (e.Button == MouseButtons.Left)
			{
				if (_cardViewMode == CardViewMode.EditRectoCorners ||
					_cardViewMode == CardViewMode.EditVersoCorners)
				{
					ImageBox imgBox = (ImageBox)sender;
					Point coord = imgBox.PointToImage(e.Location);

					// Check for move button hit
					for (int i = 0; i < _corners.Length; i++)
					{
						Rectangle rect = new Rectangle(_corners[i], _markerImage.Size);
						if (rect.Contains(coord))
						{
							// Remember where inside the marker the grab happened, so the marker
							// does not jump to the cursor.
							_dragOffset = new Point(coord.X - rect.Location.X, coord.Y - rect.Location.Y);
							_isDragging = true;
							_cornerDragIndex = i;
							// Panning is turned off during a drag so the view stays still while
							// the handle moves; MouseUp turns it back on.
							imgBox.AutoPan = false;
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// While dragging, moves the grabbed marker within the bitmap. Otherwise it shows the move
		/// cursor and tooltip when the pointer is over a marker.
		/// </summary>
		private void imageBox_MouseMove(object sender, MouseEventArgs e)
		{
			// Shared between RECTO & VERSO
			if (_cardViewMode == CardViewMode.EditRectoCorners ||
				_cardViewMode == CardViewMode.EditVersoCorners)
			{

				ImageBox imgBox = (ImageBox)sender;
				// The second argument asks for the point without clamping to the image, so the
				// drag can reach the edges above.
				Point coord = imgBox.PointToImage(e.Location, true);

				if (_isDragging)  // Drag!
				{
					// Just in case we are hitting the scrollbars ends
					int x = Math.Max(-_markerImage.Size.Width / 2, coord.X - _dragOffset.X);
					int y = Math.Max(-_markerImage.Size.Height / 2, coord.Y - _dragOffset.Y);

					// The right and bottom limits keep the marker's centre inside the bitmap. With
					// a 20-pixel marker on a 1000-pixel-wide bitmap, x stays between -10 and 990.
					if (x + _markerImage.Size.Width / 2 >= imgBox.Image.Width)
						x = imgBox.Image.Width - _markerImage.Size.Width / 2;
					if (y + _markerImage.Size.Height / 2 >= imgBox.Image.Height)
						y = imgBox.Image.Height - _markerImage.Size.Height / 2;

					_corners[_cornerDragIndex].X = x;
					_corners[_cornerDragIndex].Y = y;
					// The repaint runs DrawCornerHandlers, which draws the marker at its new
					// place. The card box itself changes only on release.
					imgBox.Invalidate();
				}
				else
				{
					// Tooltip
					bool hitButton = false;
					for (int i = 0; i < _corners.Length; i++)
					{
						Rectangle rect = new Rectangle(_corners[i], _markerImage.Size);
						if (rect.Contains(coord))
						{
							hitButton = true;
							break;
						}
					}

					// Change cursor to indicate draggable corner mode
					imgBox.Cursor = hitButton ? Cursors.SizeAll : Cursors.Default;

					// Tooltip setting --

					string newTip = hitButton ? MvCircle : "";
					// The tooltip is set only when its text changes, so it is not reset on every
					// mouse move.
					if (toolTip1.GetToolTip(imgBox) != newTip)
					{
						toolTip1.SetToolTip(imgBox, newTip);
					}
				}
			}
		}

		/// <summary>
		/// Ends a drag and applies the four markers to the selected card's box.
		/// </summary>
		private void imageBox_MouseUp(object sender, MouseEventArgs e)
		{
			ImageBox imgBox = (ImageBox)sender;
			if (_isDragging)  // Drop!
			{
				if (_cardViewMode == CardViewMode.EditRectoCorners ||
					_cardViewMode == CardViewMode.EditVersoCorners)
				{
					_isDragging = false;
					imgBox.Cursor = Cursors.Default;
					imgBox.AutoPan = true;

					// The card box and thumbnail change only here on release, never during the
					// drag.
					UpdateImageFromCorners(imgBox);
				}
			}

			// Update cursor anyway
			imgBox.Cursor = Cursors.Default;
			toolTip1.SetToolTip(imgBox, "");
		}

		/// <summary>
		/// Turns the four markers into the selected card's box on the side being edited. It takes
		/// the marker centres, fits a rotated rectangle, scales it to full-scan pixels, adds the
		/// card margin, folds the angle into a small tilt and refreshes the thumbnail.
		/// cpMan.SelectedCardIndex must be a key in _flatbedManager.cards.
		/// </summary>
		private void UpdateImageFromCorners (ImageBox imgBox)
		{
			// Get a rectangle from desired selection
			MCvBox2D r;
			using (MemStorage m = new MemStorage())
			{
				Contour<Point> c = new Contour<Point>(m);
				for (int i = 0; i < _corners.Length; i++)
				{
					// Corners are stored as the top-left of the marker image, so half the marker
					// width is added to reach the marker centre. The Y offset also uses the width,
					// so it assumes a square marker.
					Point pt = new Point(_corners[i].X + _markerImage.Size.Width / 2, _corners[i].Y + _markerImage.Size.Width / 2);
					c.Push(pt);
				}
				// GetMinAreaRect fits the rectangle to all four points whatever their order, so
				// markers swapped by dragging still give a box.
				r = c.GetMinAreaRect();

			}

			// Apply pre-scaling factor to get actual box
			float scale = (float)_prescale;
			// For example, a display box of 100 x 60 centred at (200, 150) becomes 200 x 120
			// centred at (400, 300).
			r.size.Height /= scale;
			r.size.Width /= scale;
			r.center.X /= scale;
			r.center.Y /= scale;

			// Apply card margin to keep it
			r.size.Width += ScanParams.Instance.CardMargin;
			// AdjustCorners subtracts this margin again, so reopening the editor shows the markers
			// where they were dropped.
			r.size.Height += ScanParams.Instance.CardMargin;

			// Adjust Card recto/verso object depending of the actual image
			CardImage ci;
			if (_cardViewMode == CardViewMode.EditRectoCorners)
			{
				ci = _flatbedManager.cards[cpMan.SelectedCardIndex].recto;
				if (ci == null)
				{
					ci = new CardImage();
					_flatbedManager.cards[cpMan.SelectedCardIndex].recto = ci;
				}
			}
			else
			{
				ci = _flatbedManager.cards[cpMan.SelectedCardIndex].verso;
				if (ci == null)
				{
					ci = new CardImage();
					_flatbedManager.cards[cpMan.SelectedCardIndex].verso = ci;
					// A newly created verso changes the verso count, so the status texts and Save
					// state are refreshed.
					AdjustUIToRectoVersoStatus(RectoVersoStatus.NoChange);
				}
			}

			ci.box = new MCvBox2D(r.center, r.size, r.angle);

			// Make the crop to horizontal or vertical
			// Set rotation from angle (keeping current rotation angle for crop selection)
			while (ci.box.angle > 11.0f)
			{
				// For example, angle 80 with size 100 x 60 becomes angle -10 with size 60 x 100,
				// which is the same rectangle.
				ci.box.angle -= 90.0f;
				float swap = ci.box.size.Height;
				ci.box.size.Height = ci.box.size.Width;
				ci.box.size.Width = swap;
			}

			// Same normalisation in the other direction, so the result always lies in the range
			// -11 to 11 degrees.
			while (ci.box.angle < -11.0f)
			{
				// For example, angle -80 with size 100 x 60 becomes angle 10 with size 60 x 100.
				ci.box.angle += 90.0f;
				float swap = ci.box.size.Height;
				ci.box.size.Height = ci.box.size.Width;
				ci.box.size.Width = swap;
			}

			// Prepare image
			using (var cropped = (_cardViewMode == CardViewMode.EditRectoCorners ? _rectoImg : _versoImg).Copy(ci.box))
			{
				// The card keeps its own rotation; only the box changed.
				using (var dst = cropped.Rotate(ci.rotation, _flatbedManager.BgrGray, false))
				{
					// Set image
					cpMan.setImage(_cardViewMode == CardViewMode.EditRectoCorners, cpMan.SelectedCardIndex, dst, false);
				}
			}
		}

		/// <summary>
		/// In the recto crop editor the markers are drawn; otherwise the detected card outlines are
		/// drawn.
		/// </summary>
		private void imageBoxRecto_Paint(object sender, PaintEventArgs e)
		{
			if (_cardViewMode == CardViewMode.EditRectoCorners)
			{
				DrawCornerHandlers(imageBoxRecto, e.Graphics);
			}
			else
			{
				DrawCardBorders(e.Graphics, true);
			}
		}

		private void imageBoxVerso_Paint(object sender, PaintEventArgs e)
		{
			if (_cardViewMode == CardViewMode.EditVersoCorners)
			{
				DrawCornerHandlers(imageBoxVerso, e.Graphics);
			}
			else
			{
				DrawCardBorders(e.Graphics, false);
			}
		}

		/// <summary>
		/// Outlines each card's box on one page and marks its centre with a numbered disc.
		/// Full-scan vertices are scaled by _prescale, then GetOffsetPoint turns them into control
		/// coordinates that follow the box's zoom and scroll.
		/// </summary>
		private void DrawCardBorders(Graphics g, bool isRecto)
		{
			if (_flatbedManager.cards == null)
				return;

			ImageBox imgBox = (isRecto ? imageBoxRecto : imageBoxVerso);

			using (Font f = new Font("Tahoma", 16.0f))
			{
				foreach (KeyValuePair<int, Card> pair in _flatbedManager.cards)
				{
					int cardOffset = pair.Key;
					Card card = pair.Value;
					CardImage img = (isRecto ? card.recto : card.verso);

					if (img != null)
					{
						PointF[] pts = img.box.GetVertices();
						PointF ctr = img.box.center;
						for (int k = 0; k < pts.Length; k++)
						{
							// Bitmap scale factor
							pts[k].X *= (float)_prescale;
							pts[k].Y *= (float)_prescale;
							pts[k] = imgBox.GetOffsetPoint(pts[k]);
						}

						// The pen changes on every timer tick, so the outlines cycle through red,
						// green and blue.
						g.DrawPolygon(somePens[_penIndex], pts);
						ctr.X *= (float)_prescale;
						ctr.Y *= (float)_prescale;
						ctr = imgBox.GetOffsetPoint(ctr);
						// A 40-pixel disc centred on the card carries the card number, which is
						// the key plus 1.
						g.FillEllipse(Brushes.DarkOrange, ctr.X - 20, ctr.Y - 20, 40, 40);
						string t = (cardOffset + 1).ToString();
						SizeF m = g.MeasureString(t, f);
						g.DrawString(t, f, Brushes.White, ctr.X - m.Width / 2, ctr.Y + 2 - m.Height / 2);
					}
				}
			}
		}

		/// <summary>
		/// Draws the four markers at the current zoom. Painting also clamps the stored positions,
		/// so a marker moved outside the bitmap is pulled back the next time it is drawn.
		/// </summary>
		private void DrawCornerHandlers(ImageBox imgBox, Graphics g)
		{
			Size sz = imgBox.GetScaledSize(_markerImage.Size);
			int hs = _markerImage.Size.Width / 2;

			for (int i = 0; i < _corners.Length; i++)
			{
				// clamp to within boundaries
				if (_corners[i].X < -hs)
					_corners[i].X = -hs;
				// The corners are in display pixels, so the limits are those of the shown page.
				if (_corners[i].X > imgBox.Image.Width)
					_corners[i].X = imgBox.Image.Width;

				if (_corners[i].Y < -hs)
					_corners[i].Y = -hs;
				if (_corners[i].Y > imgBox.Image.Height)
					_corners[i].Y = imgBox.Image.Height;

				Point pt = imgBox.GetOffsetPoint(_corners[i]);
				g.DrawImage(_markerImage, new Rectangle(pt, sz), new Rectangle(Point.Empty, _markerImage.Size), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Both page views are repainted on every tick, which is what redraws the outlines in the
		/// new colour.
		/// </summary>
		private void timer1_Tick(object sender, EventArgs e)
		{
			imageBoxVerso.Invalidate();
			imageBoxRecto.Invalidate();

			// Cycle the border pen each 333 ms tick so the card outlines blink in red, green and
			// blue.
			_penIndex++;
			if (_penIndex >= somePens.Length) _penIndex = 0;
		}

		/// <summary>
		/// The mode changes first, so the zoom panel is visible before its image is set.
		/// </summary>
		private void ActivateZoom(int cardIndex, bool isRecto)
		{
			SetViewMode(CardViewMode.Zoom);
			SetImageZoom(cardIndex, isRecto);
		}

		/// <summary>
		/// Sets one absolute angle on every card of one side and refreshes each thumbnail. Indices
		/// run from 0 to CardCount - 1, and any index that GetCardImage does not find is skipped.
		/// </summary>
		private void RotateAllCards(bool isRecto, float degrees)
		{
			for (int i = 0; i < _flatbedManager.CardCount; i++)
			{
				CardImage img = GetCardImage(i, isRecto);

				if (img != null)
				{
					// update rotation details
					img.rotation = degrees;
					// A page-wide rotation, chosen by the user, replaces each card's rotation; it is
					// not tied to a crop solution.
					img.rotatedBy = RotatedBy.User; // no specific crop solution applied, initial crop will be rotate if needed

					// Prepare image
					using (var cropped = (isRecto ? _rectoImg : _versoImg).Copy(img.box))
					{
						using (var dst = cropped.Rotate(img.rotation, _flatbedManager.BgrGray, false))
						{
							// Set image
							cpMan.setImage(isRecto, i, dst, false);
						}
					}
				}
			}

			// Each card was cropped and rotated from the full-size page, so a collection is forced
			// afterwards, as in processRectoImage.
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Adds degrees to one card's rotation, so two RotRight clicks give 180. The value is not
		/// wrapped, so three give 270.
		/// </summary>
		private void RotateCard(int cardIndex, bool isRecto, float degrees)
		{
			CardImage img = GetCardImage(cardIndex, isRecto);

			if (img != null)
			{
				// update rotation details
				img.rotation += degrees;
				img.rotatedBy = RotatedBy.User; // no specific cropping solution found, need to rotate manually

				// Prepare image
				using (var cropped = (isRecto ? _rectoImg : _versoImg).Copy(img.box))
				{
					using (var dst = cropped.Rotate(img.rotation, _flatbedManager.BgrGray, false))
					{
						// Set image (on card panel)
						if (_cardViewMode == CardViewMode.Zoom)
						{
							// If the zoom view is open it shows the rotated card as well,
							// replacing and disposing the old bitmap.
							if (imageBoxZoom.Image != null)
								imageBoxZoom.Image.Dispose();
								
							imageBoxZoom.Image = dst.ToBitmap();
						}

						cpMan.setImage(isRecto, cardIndex, dst, false);
					}
				}
			}
		}

		/// <summary>
		/// Places the four markers for one card side. It uses that side's box if it exists,
		/// otherwise the other side's box (mirrored across the page in binder mode), and otherwise
		/// a default square at the page centre. A box borrowed from the other side is written back
		/// at once.
		/// </summary>
		private void AdjustCorners(int cardIndex, bool isRecto)
		{
			ImageBox imgBox = (isRecto ? imageBoxRecto : imageBoxVerso);
			bool opposite = false;

			if (!_flatbedManager.cards.ContainsKey(cardIndex))
				return;

			// Get values
			Card c = _flatbedManager.cards[cardIndex];
			PointF[] vertices;
			PointF ctr;

			// Try to match real side else opposite side 
			MCvBox2D b = new MCvBox2D();
			// A width of 0 tells the code below that no box was found on either side.
			b.size.Width = 0;

			if (isRecto && c.recto != null)
			{
				b = c.recto.box;
			}
			else if (!isRecto && c.verso != null)
			{
				b = c.verso.box;
			}
			else if (c.recto != null)
			{
				// Mirror x around x center
				b = c.recto.box;
				if (_mcScan.ScanSess.UseBinder)
				{
					// In binder mode the verso is the mirror image of the recto. With a
					// 2000-pixel-wide page, a centre at x = 500 becomes 1500.
					b.center.X = _rectoImg.Size.Width - b.center.X;
				}
				opposite = true;
			}
			else if (c.verso != null)
			{
				// Mirror x around x center
				b = c.verso.box;
				if (_mcScan.ScanSess.UseBinder)
				{
					b.center.X = _versoImg.Size.Width - b.center.X;
				}
				opposite = true;
			}

			// A width of 0 marks that neither side has a box, and a default small square around
			// the page centre is used instead.
			if (b.size.Width > 0)
			{
				// Remove Card Border Flood Protection margin
				b.size.Width -= ScanParams.Instance.CardMargin;
				b.size.Height -= ScanParams.Instance.CardMargin;

				// Otherwise, set vertices from image
				vertices = b.GetVertices();
				ctr = b.center;
			}
			else
			{
				// If image is missing, set default box
				vertices = new PointF[4] {	new PointF() { X = (float)(0.45 * _rectoImg.Width), Y = (float)(0.45 * _rectoImg.Height) },
											new PointF() { X = (float)(0.55 * _rectoImg.Width), Y = (float)(0.45 * _rectoImg.Height) },
											new PointF() { X = (float)(0.45 * _rectoImg.Width), Y = (float)(0.55 * _rectoImg.Height) },
											new PointF() { X = (float)(0.55 * _rectoImg.Width), Y = (float)(0.55 * _rectoImg.Height) } };

				// For a 2000 x 3000 page the square runs from (900, 1350) to (1100, 1650) around
				// (1000, 1500). Its point order differs from GetVertices, which does not matter
				// because UpdateImageFromCorners fits a rectangle to all four points.
				ctr = new PointF() { X = (float)(0.5 * _rectoImg.Width), Y = (float)(0.5 * _rectoImg.Height) };
			}

			// convert location with scale
			double scale = _prescale;
			for (int i = 0; i < _corners.Length; i++)
			{
				// Turn full-scan vertices into display coordinates, then shift by half the marker
				// so each marker is centred on its vertex.
				double x = vertices[i].X * scale - _markerImage.Size.Width / 2.0;
				double y = vertices[i].Y * scale - _markerImage.Size.Height / 2.0;
				// For example, vertex (800, 600) at scale 0.5 with a 20-pixel marker gives the
				// marker's top-left (390, 290).
				_corners[i] = new Point((int)x, (int)y);
			}

			// Change button texts
			if (isRecto)
			{
				// The title shows the card number starting at 1 and the side name through the
				// "CornerCard" format text.
				kapRecto.Text = string.Format(LanguageManager.Instance.GetAppText("CornerCard"), cardIndex + 1, LanguageManager.Instance.GetCommonText("Recto"));
			}
			else
			{
				kapVerso.Text = string.Format(LanguageManager.Instance.GetAppText("CornerCard"), cardIndex + 1, LanguageManager.Instance.GetCommonText("Verso"));
			}

			// Force show all corners
			imgBox.Zoom = 75;

			// Center on card corners
			imgBox.CenterAt((int)(ctr.X * _prescale), (int)(ctr.Y * _prescale));
			// The box is repainted so the markers appear at once.
			imgBox.Invalidate();

			// A box borrowed from the other side does not exist on this side yet, so it is applied
			// at once to create the missing CardImage and its thumbnail.
			if (opposite)
				UpdateImageFromCorners(imgBox);
		}

		/// <summary>
		/// Resizes the thumbnails to the width of the card list, except in BigResults mode.
		/// </summary>
		private void flowCards_Resize(object sender, EventArgs e)
		{
			flowCards.AutoScroll = false;
			if (_cardViewMode != CardViewMode.BigResults && cpMan != null)
			{
				// Thumbnails are sized to fit two per row, with room for padding.
				int mx = flowCards.Width / 2 - 40;
				cpMan.setPicturesMaxSize(new Size(mx, mx));
			}
			// Scrolling is off during the resize and turned back on afterwards, so the scrollbars
			// are computed once for the new sizes.
			flowCards.AutoScroll = true;
		}

		/// <summary>
		/// Handles form-wide keys before child controls see them: arrows move the card highlight,
		/// Space starts whichever scan button is visible, Ctrl+S saves, and other keys go into the
		/// cheat buffer.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys e)
		{
			switch (e)
			{
				case Keys.Left:
				case Keys.Right:
				case Keys.Down:
				case Keys.Up:
					switch (e)
					{
						case Keys.Left:
							cpMan.HighligthChange("L"); break;
						case Keys.Right:
							cpMan.HighligthChange("R"); break;
						case Keys.Down:
							cpMan.HighligthChange("D"); break;
						case Keys.Up:
							cpMan.HighligthChange("U"); break;
					}
					// Arrow keys are consumed here to move the highlight, so the form's controls
					// never see them.
					return true;
				default:
					// special keys
					if (e == Keys.Space)
					{
						// Space scans the recto if its button is showing, otherwise the verso. If
						// neither is showing, it goes on to base.
						if (btnScanRecto.Visible)
						{
							btnScanRecto_Click(null, null);
							return true;
						}
						else 
						if (btnScanVerso.Visible)
						{
							btnScanVerso_Click(null, null);
							return true;
						}
					}
					else
					if (e == (Keys.S | Keys.Control)) 
					{
						// Ctrl+S saves only when Save is enabled, and the key still goes on to
						// base afterwards.
						if (btnSave.Enabled)
						{
							btnSave_Click(null, null);
						}
					}
					else
					{
						// or remember keys to get cheat codes
						_CheatBuffer += (e).ToString();
						// Keep only the last few key names so the buffer stays short while still
						// holding the trigger word.
						if (_CheatBuffer.Length > 10) _CheatBuffer = _CheatBuffer.Substring(6);

						// Activate debug
						if (_CheatBuffer.IndexOf("DEBUG") > -1)
						{
							// The buffer is cleared so the word has to be typed again to add the
							// debug buttons a second time.
							_CheatBuffer = "";
							ShowDebugOptions();
							break;
						}
					}
					break;
			}
			// Every key not consumed above, Ctrl+S included, goes to the standard handling.
			return base.ProcessCmdKey(ref msg, e);
		}

		private void ScanFlatbed_KeyDown(object sender, KeyEventArgs e)
		{

		}

		private void ScanFlatbed_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Marking every key as an input key lets ProcessCmdKey see arrows and Space even when
			// a child control has focus.
			e.IsInputKey = true;
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{

		}

		/// <summary>
		/// Without TWAIN, a file is chosen in the NoScanner dialog instead of scanning.
		/// </summary>
		private void btnScan_Click(object sender, EventArgs e)
		{
			if (_mcScan.ScanSess.UseTwain == false)
			{
				NoScanner();
				return;
			}
			doScan();
		}

		/// <summary>
		/// Starts one acquisition on the current TWAIN device. The page arrives later through
		/// ImageAcquired in twainCtrl_PageScanned.
		/// </summary>
		private void doScan()
        {
			// Show Settings dialog if it the first time
			// or mode Settings + UI ON in scanner is selected in settings
			_mcScan.ScanSess.ScanFlatbedScannerSetBasicSettings();
			// ShowUI 1 shows the driver dialog only on the first scan, ShowUI 2 shows it every
			// time, and any other value never shows it. Changing the setting resets _firstScan.
			if ((_firstScan && _showUi == 1) || _showUi == 2)
			{
				// NEW WAY to control scanner dialog.
				// shows scanner dialog and ASKS for settings
				// i.e. if advanced scan settings are on
				_mcScan.ScanSess._currentDeviceVintasoft.ShowUI = true;
				_firstScan = false;
			}
			else
			{
				// OLD WAY - i.e.  use curren settings, don't ask
				// may use defaul Scanner settings from its own control panel
				_mcScan.ScanSess._currentDeviceVintasoft.ShowUI = false;
			}
			// The driver's progress indicators are not shown.
			_mcScan.ScanSess._currentDeviceVintasoft.ShowIndicators = false;
			// The device is disabled once the page is acquired, and twainCtrl_PageScanned then
			// closes it.
			_mcScan.ScanSess._currentDeviceVintasoft.DisableAfterAcquire = true;
			// Acquire only starts the scan; routing the page to recto or verso happens in
			// twainCtrl_PageScanned.
			_mcScan.ScanSess._currentDeviceVintasoft.Acquire();
		}


		/// <summary>
		/// Takes an acquired page. It becomes the recto when there is none yet or a recto rescan
		/// was asked for; otherwise it replaces the verso. Errors are logged and not passed on.
		/// </summary>
		private void twainCtrl_PageScanned(object sender, Vintasoft.Twain.ImageAcquiredEventArgs e)
		{
			try {
				// The page is read as a bitmap, which is disposed at the end once both copies
				// below are made.
				Image img = e.Image.GetAsBitmap();
				log.Info("Scan Got A Page " + img.Width + " x " + img.Height);

                // Apply Scanned image to workspace
				if (_rectoImg == null || _redoScan == RectoVersoStatus.Recto)
				{
					_redoScan = RectoVersoStatus.None;
                    if (_rectoImg != null)
                        _rectoImg.Dispose();

					// The Emgu image is built from a new Bitmap copy, so disposing img afterwards
					// does not affect it.
					_rectoImg = new Image<Bgr, Byte>(new Bitmap(img));
					// The display bitmap is a nearest-neighbour copy at _prescale. Every
					// coordinate conversion in this form depends on that same factor.
					imageBoxRecto.Image = _rectoImg.Copy().Resize(_prescale, INTER.CV_INTER_NN).ToBitmap();
					// Detection runs on the full-size image, not on the display copy.
					processRectoImage();
					imageBoxRecto.Invalidate();
					if (_versoImg == null)
					{
						// The verso button appears only while no verso exists.
						btnScanVerso.Visible = true;
					}
				}
				else
				{
					if (_versoImg != null)
						_versoImg.Dispose();

					_versoImg = new Image<Bgr, Byte>(new Bitmap(img));
					imageBoxVerso.Image = _versoImg.Copy().Resize(_prescale, INTER.CV_INTER_NN).ToBitmap();
					processVersoImage();
					imageBoxVerso.Invalidate();
				}

				// Free device for next scan
				_mcScan.ScanSess._currentDeviceVintasoft.Close();

				// Dispose local reference
				img.Dispose();
			}
			catch (Exception ex)
			{
				// Errors are logged here and do not reach the TWAIN event source.
				log.Error("Page Scanned Error", ex);
			}
		}

		private void NoScanner()
		{
			NoScanner ns = new NoScanner();
			ns.ShowDialog();
			if (ns.DialogResult == DialogResult.OK)
			{
				if (_rectoImg == null || _redoScan == RectoVersoStatus.Recto)
				{
					_redoScan = RectoVersoStatus.None;
					RectoFromFile(ns.fileName);
					if (_versoImg == null)
					{
						btnScanVerso.Visible = true;
					}
				}
				else
				{
					VersoFromFile(ns.fileName);
				}
			}
			ns.Dispose();
		}

		/// <summary>
		/// A missing file leaves the current recto and panels unchanged.
		/// </summary>
		private void RectoFromFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				if (_rectoImg != null)
					_rectoImg.Dispose();
				_rectoImg = new Image<Bgr, Byte>(fileName);
				RedoRecto();
			}
		}

		/// <summary>
		/// Rebuilds the recto display bitmap from the full-size image and runs detection again; it
		/// is used after loading a file and after editing recipes.
		/// </summary>
		private void RedoRecto()
		{
			if (_rectoImg != null)
			{
				// The resized copy is only used to make the bitmap and is disposed when the using
				// block ends.
				using (var small = _rectoImg.Resize(_prescale, INTER.CV_INTER_NN))
				{
					if (imageBoxRecto.Image != null)
						imageBoxRecto.Image.Dispose();
					imageBoxRecto.Image = small.ToBitmap();
				}
				processRectoImage();
				imageBoxRecto.Invalidate();
			}
		}

		/// <summary>
		/// A missing file leaves the current verso unchanged.
		/// </summary>
		private void VersoFromFile(string fileName)
		{
			if (File.Exists(fileName))
			{
				if (_versoImg != null)
					_versoImg.Dispose();
				_versoImg = new Image<Bgr, Byte>(fileName);
				RedoVerso();
			}
		}

		/// <summary>
		/// Rebuilds the verso display bitmap and runs matching again; it does nothing when there is
		/// no verso.
		/// </summary>
		private void RedoVerso()
		{
			if (_versoImg != null)
			{
				using (var small = _versoImg.Resize(_prescale, INTER.CV_INTER_NN))
				{
					if (imageBoxVerso.Image != null)
						imageBoxVerso.Image.Dispose();
					imageBoxVerso.Image = small.ToBitmap();
				}
				processVersoImage();
				imageBoxVerso.Invalidate();
			}
		}

		/// <summary>
		/// Edits the session's common card infos. When the dialog is confirmed, a new group is made
		/// and given to the manager, and a category change also swaps the storage box.
		/// </summary>
		private void btnInfos_Click(object sender, EventArgs e)
		{
			CardCommon cc = new CardCommon(_mcScan);
			cc.CommonCard = _mcScan.ScanSess.commonInfos;

			// Check if their is a category change after the form validation. In that case, we'll save the old one, and select the most recent unfilled for the new cat.
			string cat = _mcScan.ScanSess.commonInfos.category;

			// The common infos object is passed to the dialog itself, so cat keeps the old
			// category for the comparison below.
			if (cc.ShowDialog() == DialogResult.OK)
			{
				// A new group is created so cards that are already scanned are attached to it with
				// the updated common info.
				_actualGroup = new GroupOfCards();
				_actualGroup.type = "FBS";
				_actualGroup.SetDocumentationLevel(_mcScan.ScanSess.commonInfos);
				UpdateCardCommonInfoText();
				_flatbedManager.UpdateGroup(_actualGroup);
				// On a category change, the box used for the old category is stored and the last
				// box used for the new one is restored.
				if (cat != _mcScan.ScanSess.commonInfos.category)
				{
					_mcScan.ScanSess.SaveLastStorageBox();
					// The storage box is looked up by category code, not by the name shown.
					string c = _mcScan.km.Categs.GetCodeFromName(_mcScan.ScanSess.commonInfos.category);
					_mcScan.ScanSess.SelectLastStorageBoxFromCategory(c);
				}
				UpdateStorageBoxInfos();
			}
			cc.Dispose();
		}

		/// <summary>
		/// When the group carries forwarded info, the label shows the category and the QR
		/// description of that info; otherwise it shows the common infos in their "Common" format.
		/// </summary>
		private void UpdateCardCommonInfoText()
		{
			var commonInfosText = "";

			if (_actualGroup != null &&
				!String.IsNullOrEmpty(_actualGroup.fowardInfo))
			{
				commonInfosText = _mcScan.ScanSess.commonInfos.category + " " +
					_mcScan.QRDecoder.QRCodeDescription(_actualGroup.fowardInfo);
			}
			else
			{
				commonInfosText = _mcScan.ScanSess.commonInfos.ToString("Common");
			}

			lbCommonInfos.Text = commonInfosText;
		}

		private void btnLocation_Click(object sender, EventArgs e)
		{
			EditStorageBoxInfos();
		}

		/// <summary>
		/// Opens the storage box editor on the session's box object; the label is refreshed only on
		/// OK.
		/// </summary>
		private void EditStorageBoxInfos ()
		{
			// UI, or trigerred by event, edit storage box
			FrmStorageBox fsb = new FrmStorageBox(_mcScan.ScanSess.commonInfos.storeBox);
			if (fsb.ShowDialog() == DialogResult.OK) {
				UpdateStorageBoxInfos();
			}
			fsb.Dispose();
		}

        /// <summary>
        /// Shows the storage box and the position it would reach with the matched pairs still
        /// pending. For example, position 17 plus 4 matched pairs shows "(21)".
        /// </summary>
        private void UpdateStorageBoxInfos()
        {
			linkStorageBox.Text = _mcScan.ScanSess.commonInfos.storeBox.ToString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT);
			// add verso-recto count here
			if (_flatbedManager != null)
				lbCurSectionCardCnt.Text = "(" + (_mcScan.ScanSess.commonInfos.storeBox.position + _flatbedManager.RectoVersoCount) + ")" ;
			else
			    lbCurSectionCardCnt.Text = "(0)";

        }

		/// <summary>
		/// Saves the matched cards with both pages, then clears images, panels and manager for the
		/// next pair. Save is enabled only in the RectoVerso status with matching counts, so both
		/// images exist when this runs.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			// Only notify the server on the first save
			if (_mcScan.km.Ini.ReadInt(ResNames.I_ACTION, "FlatbedSave", 0) == 0)
			{
				// Counted now: the task may run after the cards are reset below.
				int savedCount = _flatbedManager.RectoVersoCount;
				// The notification runs in the background and is not awaited; the ini flag is
				// written at once, so it is sent at most once per ini file.
				Task.Run(() => _mcScan.seller.apiCallService.ScanFlatbedCardsNotificationAsync(savedCount));
				_mcScan.km.Ini.Write(ResNames.I_ACTION, "FlatbedSave", "1");
				_mcScan.km.Ini.Save();
			}

			// Save current cards processed by Flatbed Manager

			if (_flatbedManager.SaveCards(_rectoImg, _versoImg) == false)
			{
				// On a failed save the images and cards stay, so the user can try again.
				ValrovexUIHelper.MsgBoxWarn(LanguageManager.Instance.GetAppText("ErrFSv"));
				return;
			}

			// Reset flatbed manager and UI

			SetViewMode(CardViewMode.Global);
			// Panels and manager are cleared before the images are released, so nothing refers to
			// a disposed page.
			cpMan.clear(false);
			_flatbedManager.Reset();

			imageBoxRecto.Image.Dispose();
			imageBoxRecto.Image = null;
			imageBoxVerso.Image.Dispose();
			imageBoxVerso.Image = null;

			_rectoImg.Dispose();
			_rectoImg = null;
			_versoImg.Dispose();
			_versoImg = null;

            // If section full, close it and re-calc count
            if ( _mcScan.ScanSess.commonInfos.storeBox.position >= _mcScan.ScanSess.commonInfos.storeBox.cardsPerSection)
            {
                // Once the position reaches the section size, the storage box moves on to its next
                // section before the label is refreshed.
                _mcScan.ScanSess.commonInfos.storeBox.Increment();
            }
			UpdateStorageBoxInfos();
			ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("CardSaved"));
			// None hides the verso and rescan buttons and shows the recto scan button again.
			AdjustUIToRectoVersoStatus(RectoVersoStatus.None);
		}

		/// <summary>
		/// Asks for the next page to replace the recto, then scans or opens the file dialog.
		/// </summary>
		private void linkRedoScanRecto_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			_redoScan = RectoVersoStatus.Recto;
			if (_mcScan.ScanSess.UseTwain == false)
			{
				NoScanner();
				return;
			}
			doScan();
		}

		/// <summary>
		/// Without the redo flag the next page goes to the verso when a recto exists.
		/// </summary>
		private void linkRedoScanVerso_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (_mcScan.ScanSess.UseTwain == false)
			{
				NoScanner();
				return;
			}
			doScan();
		}

		private void linkScanMain_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			btnScan_Click(sender, null);
		}

		/// <summary>
		/// Updates the save status text, Save button, scan buttons and pending count for a recto or
		/// verso status.
		/// </summary>
		private void AdjustUIToRectoVersoStatus(RectoVersoStatus wantedStatus)
		{
			var lm = LanguageManager.Instance;
			txtSaveStatus.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			// NoChange keeps the current status and only refreshes the texts, counts and Save
			// state.
			if (wantedStatus != RectoVersoStatus.NoChange)
				_rectoVersoStatus = wantedStatus;

			switch (_rectoVersoStatus)
			{
				case RectoVersoStatus.None:
					// Recto / Verso != null
					// --> At least one or both Recto of Verso are missing
					txtSaveStatus.Text = lm.GetAppText("WaitFront");
					btnSave.Enabled = false;
					btnScanRecto.Visible = true;
					btnScanVerso.Visible = false;
					_buttonsAction[0, 0].Visible = false;
					_buttonsAction[0, 1].Visible = false;
					break;
				case RectoVersoStatus.Recto:
					// Recto != null
					// Verso == null
					// --> At least one or both Recto of Verso are missing
					txtSaveStatus.Text = string.Format(lm.GetAppText("WaitBack"), _flatbedManager.RectoCount);
					btnSave.Enabled = false;
					break;
				case RectoVersoStatus.RectoVerso:
					// Recto, verso and matched counts come from the manager's current cards.
					int rectoCnt = _flatbedManager.RectoCount;
					int versoCnt = _flatbedManager.VersoCount;
					int matchCnt = _flatbedManager.RectoVersoCount;
					// Recto != null
					// Verso != null
					// --> Must check for the same card count between recto and verso, all must be valid
					// if success --> Save button is enabled
					if (rectoCnt == matchCnt && versoCnt == matchCnt)
					{
						// For example, 6 rectos, 6 versos and 6 matches show complete; 6, 6 and 5
						// give ErrRecVer1; 6 rectos and 5 versos give ErrRecVer2.
						txtSaveStatus.Text = string.Format(lm.GetAppText("ScanComplete"), matchCnt);
						btnSave.Enabled = true;
					}
					else
					{
						txtSaveStatus.ForeColor = System.Drawing.Color.Red;
						btnSave.Enabled = false;
						// Equal counts that still differ from the match count mean both sides have
						// cards but some do not pair up.
						if (versoCnt == rectoCnt) // Verso and recto do not match  each other
						{
							txtSaveStatus.Text = lm.GetAppText("ErrRecVer1");
						}
						else // Verso and recto have different number of scans
						{
							txtSaveStatus.Text = string.Format(lm.GetAppText("ErrRecVer2"), rectoCnt, versoCnt);
						}
					}
					break;
			}

			// add verso-recto count here
			if (_flatbedManager != null)
				lbCurSectionCardCnt.Text = "(" + (_mcScan.ScanSess.commonInfos.storeBox.position + _flatbedManager.RectoVersoCount) + ")";
		}

		/// <summary>
		/// Stores the storage box, detaches the four TWAIN handlers added in ScanFlatbed_Load and
		/// closes the device.
		/// </summary>
		private void ScanFlatbed_FormClosed(object sender, FormClosedEventArgs e)
		{
			_mcScan.ScanSess.SaveLastStorageBox();

			if (_mcScan?.ScanSess?._currentDeviceVintasoft != null)
			{
				_mcScan.ScanSess._currentDeviceVintasoft.ImageAcquired -= twainCtrl_PageScanned;
				_mcScan.ScanSess._currentDeviceVintasoft.ScanCanceled -= twainCtrl_ScanCancelled;
				_mcScan.ScanSess._currentDeviceVintasoft.ScanFinished -= twainCtrl_ScanCloseRequest;
				_mcScan.ScanSess._currentDeviceVintasoft.ScanCompleted -= twainCtrl_ScanCloseRequest;
				_mcScan.ScanSess._currentDeviceVintasoft.Close();
			}
		}

		private void linkStorageBox_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			EditStorageBoxInfos();
		}

		/// <summary>
		/// Closing with cards still in the manager asks for confirmation, and answering No keeps
		/// the form open.
		/// </summary>
		private void ScanFlatbed_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing with cards still in the manager asks for confirmation, and answering No
			// keeps the form open.
			if (_flatbedManager.CardCount > 0)
			{
				string msg = string.Format(LanguageManager.Instance.GetAppText("CardsNotSaved"), _flatbedManager.CardCount);
				var rs = ValrovexUIHelper.QuestionWarn(msg, MessageBoxButtons.YesNo);
				if (rs == DialogResult.No)
				{
					e.Cancel = true;
				}
			}
		}

        /// <summary>
        /// The big scan button is hidden and the recto Rescan button shown before the scan or file
        /// dialog starts.
        /// </summary>
        private void btnScanRecto_Click(object sender, EventArgs e)
        {
            btnScanRecto.Visible = false;
            _buttonsAction[0, 0].Visible = true;
            if (_mcScan.ScanSess.UseTwain == false)
            {
                NoScanner();
                return;
            }
            doScan();
        }

        /// <summary>
        /// Same as the recto button, for the verso side.
        /// </summary>
        private void btnScanVerso_Click(object sender, EventArgs e)
        {
            btnScanVerso.Visible = false;
            _buttonsAction[0, 1].Visible = true;
            if (_mcScan.ScanSess.UseTwain == false)
            {
                NoScanner();
                return;
            }
            doScan();
        }

		/// <summary>
		/// Adds buttons for recipe editing, raw page export and folder loading. Each call adds
		/// another set.
		/// </summary>
		private void ShowDebugOptions()
		{
            Button btn_receipes = _kuiu.ValrovexButton("Receipes", "\uF0D0", 26, 14);
            btn_receipes.Click += ActionDebug_Click;
            kapRecto.innerActionsPanel.Controls.Add(btn_receipes);

            Button btn_save_recto = _kuiu.ValrovexButton("SaveRecto", "\uF023", 26, 14);
            btn_save_recto.Click += ActionDebug_Click;
            kapRecto.innerActionsPanel.Controls.Add(btn_save_recto);

            Button btn_save_verso = _kuiu.ValrovexButton("SaveVerso", "\uF023", 26, 14);
            btn_save_verso.Click += ActionDebug_Click;
            kapVerso.innerActionsPanel.Controls.Add(btn_save_verso);

			Button btn_folder = _kuiu.ValrovexButton("FolderMode", "\uf11e", 26, 14);
			btn_folder.Click += ActionDebug_Click;
			kapRecto.innerActionsPanel.Controls.Add(btn_folder);
		}

        /// <summary>
        /// Handles the buttons added by ShowDebugOptions. Each save writes the full-size page as
        /// PNG to a path chosen by the user.
        /// </summary>
        private void ActionDebug_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            switch (b.Name)
            {
                case "Receipes":
                    ChangeReceipes(); break;
                case "SaveRecto":
                    if (_rectoImg != null)
                    {
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.DefaultExt = "png";
                        if(sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            _rectoImg.Bitmap.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        sfd.Dispose();
                    }break;
                case "SaveVerso":
                    if(_versoImg != null)
                    {
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.DefaultExt = "png";
                        if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            _versoImg.Bitmap.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
                        }
                        sfd.Dispose();
                    }break;
				case "FolderMode":
					// The first click, or a click after the last file, asks for a folder; later
					// clicks load one file each as the recto.
					if (_debugFiles == null || _debugFilesIndex >= _debugFiles.Length)
					{
						FolderBrowserDialog fbd = new FolderBrowserDialog();
						// FolderMode first picks a folder of jpg files, then loads one file as the
						// recto on each later click. After the last file, the next click asks for
						// a folder again.
						if (fbd.ShowDialog() == DialogResult.OK)
						{
							// Only .jpg files directly inside the chosen folder are listed.
							_debugFiles = Directory.GetFiles(fbd.SelectedPath, "*.jpg");
							_debugFilesIndex = 0;
						}
					}
					else
					{
						if (File.Exists(_debugFiles[_debugFilesIndex]))
						{
							if (_rectoImg != null)
								_rectoImg.Dispose();
							_rectoImg = new Image<Bgr, Byte>(_debugFiles[_debugFilesIndex]);
							RedoRecto();
						}
						// The index moves on even when the file no longer exists, so a missing
						// file is skipped.
						_debugFilesIndex++;
					}
					break;
            }
        }

		/// <summary>
		/// Edits the black and white recipe texts, then runs detection again on both pages.
		/// </summary>
		private void ChangeReceipes()
        {
            // modify receipes
            ScanParams pp = ScanParams.Instance;
            EditReceipes er = new EditReceipes();
            er.SetBlackWhite(pp.txBlackReceipes, pp.txWhiteReceipes);
            if (er.ShowDialog() == DialogResult.OK)
            {
                pp.txBlackReceipes = er.GetBlack();
                pp.txWhiteReceipes = er.GetWhite();
                RedoRecto();
                RedoVerso();
            }
            er.Dispose();
        }

        private void flowCards_MouseEnter(object sender, EventArgs e)
        {
            // The card list takes focus as soon as the pointer enters it.
            flowCards.Focus();
        }

		/// <summary>
		/// Opens the send dialog, which needs both pages; it receives this form and the session.
		/// </summary>
		private void SendResults()
		{
			if (_rectoImg == null || _versoImg == null)
			{
				ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("ScanBoth"));
				return;
			}
			SendResults sr = new SendResults(_mcScan, this);
			sr.ShowDialog();
			sr.Dispose();
		}

		/// <summary>
		/// Writes both full-size pages under fixed names in pathOut. Both images must exist when it
		/// is called.
		/// </summary>
		internal void SaveRawScansForValrovex (string pathOut)
		{
			// Existing output files are deleted first so the saves always write fresh files.
			string pngRecto = Path.Combine(pathOut, "Front.png");
			string pngVerso = Path.Combine(pathOut, "Back.png");
			if (File.Exists(pngRecto))
				File.Delete(pngRecto);
			if (File.Exists(pngVerso))
				File.Delete(pngVerso);

			_rectoImg.Bitmap.Save(pngRecto, ImageFormat.Png);
			_versoImg.Bitmap.Save(pngVerso, ImageFormat.Png);
		}

		internal void SaveResultsForValrovex(string pathOut)
		{
			// The old file is deleted first, so the append below writes one fresh block.
			string fileInfos = Path.Combine(pathOut, "Results.txt");
			if (File.Exists(fileInfos))
				File.Delete(fileInfos);

			StringBuilder sb = new StringBuilder();
			sb.AppendLine("User: " + _mcScan.seller.AccountEmail);
			sb.AppendLine("Date: " + DateTime.Now.ToString(ValrovexConst.COMMDTH_FORMAT));
			// The scanner name is read from the device info, so a device must be present.
			sb.AppendLine("Scanner: " + _mcScan.ScanSess._currentDeviceVintasoft.Info.ProductName);
			sb.AppendLine("Front: " + _flatbedManager.RectoCount);
			sb.AppendLine("Back: " + _flatbedManager.VersoCount);
			sb.AppendLine("Match: " + _flatbedManager.RectoVersoCount);
			sb.AppendLine("Params: " + ScanParams.Instance.ToString());
			File.AppendAllText(fileInfos, sb.ToString(), Encoding.UTF8);
		}

		/// <summary>
		/// Decides which recipe set processRectoImage uses.
		/// </summary>
		internal bool Is65FScanner()
		{
			// The product name is compared case-insensitively; any null along the chain gives
			// false.
			return (_mcScan?.ScanSess?._currentDeviceVintasoft?.Info?.ProductName?.ToUpper()?.Contains("FI-65F") == true);
		}

		#region Designer code

		/// <summary>
		/// Designer-created controls and the container that owns the timer and tooltip.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tblLayout;
		private KActionPanel kapRecto;
		private KActionPanel kapVerso;
		private KActionPanel kapZoom;
		private KActionPanel kapCards;
		private Cyotek.Windows.Forms.ImageBox imageBoxRecto;
		private Cyotek.Windows.Forms.ImageBox imageBoxVerso;
		private Cyotek.Windows.Forms.ImageBox imageBoxZoom;
		private System.Windows.Forms.FlowLayoutPanel flowCards;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btnLocation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnInfos;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSaveStatus;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.LinkLabel linkStorageBox;
		private System.Windows.Forms.Label lbCommonInfos;
		private System.Windows.Forms.Label lbCurSectionCardCnt;
		private System.Windows.Forms.Button btnScanRecto;
		private System.Windows.Forms.Button btnScanVerso;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// Releases the designer components, both full-size pages, the panel manager and the marker
		/// image when disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();

				if (_versoImg != null)
					_versoImg.Dispose();
				if (_rectoImg != null)
					_rectoImg.Dispose();
				cpMan.Dispose();
				_markerImage.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: a three-column table with recto, verso and results panels on top and
		/// the info bar below. The window title reads _mcScan, so the constructor must set it
		/// first. The timer runs every 333 ms from the start.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanFlatbed));
			this.tblLayout = new System.Windows.Forms.TableLayoutPanel();
			this.kapRecto = new KActionPanel();
			this.btnScanRecto = new System.Windows.Forms.Button();
			this.imageBoxRecto = new Cyotek.Windows.Forms.ImageBox();
			this.kapVerso = new KActionPanel();
			this.btnScanVerso = new System.Windows.Forms.Button();
			this.imageBoxVerso = new Cyotek.Windows.Forms.ImageBox();
			this.kapZoom = new KActionPanel();
			this.imageBoxZoom = new Cyotek.Windows.Forms.ImageBox();
			this.kapCards = new KActionPanel();
			this.flowCards = new System.Windows.Forms.FlowLayoutPanel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.lbCurSectionCardCnt = new System.Windows.Forms.Label();
			this.linkStorageBox = new System.Windows.Forms.LinkLabel();
			this.label5 = new System.Windows.Forms.Label();
			this.btnLocation = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSaveStatus = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lbCommonInfos = new System.Windows.Forms.Label();
			this.btnInfos = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.tblLayout.SuspendLayout();
			this.kapRecto.SuspendLayout();
			this.kapVerso.SuspendLayout();
			this.kapZoom.SuspendLayout();
			this.kapCards.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tblLayout
			// 
			this.tblLayout.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tblLayout.BackColor = System.Drawing.SystemColors.Control;
			this.tblLayout.ColumnCount = 3;
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 35F));
			this.tblLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this.tblLayout.Controls.Add(this.kapRecto, 0, 0);
			this.tblLayout.Controls.Add(this.kapVerso, 1, 0);
			this.tblLayout.Controls.Add(this.kapZoom, 2, 1);
			this.tblLayout.Controls.Add(this.kapCards, 2, 0);
			this.tblLayout.Controls.Add(this.panel3, 0, 1);
			this.tblLayout.Location = new System.Drawing.Point(0, 0);
			this.tblLayout.Name = "tblLayout";
			this.tblLayout.RowCount = 2;
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tblLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tblLayout.Size = new System.Drawing.Size(931, 549);
			this.tblLayout.TabIndex = 25;
			// 
			// kapRecto
			// 
			this.kapRecto.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.kapRecto.Controls.Add(this.btnScanRecto);
			this.kapRecto.Controls.Add(this.imageBoxRecto);
			this.kapRecto.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kapRecto.LabelHeight = 26;
			this.kapRecto.Location = new System.Drawing.Point(3, 3);
			this.kapRecto.Name = "kapRecto";
			this.kapRecto.Size = new System.Drawing.Size(319, 443);
			this.kapRecto.TabIndex = 21;
			this.kapRecto.TabStop = false;
			// 
			// btnScanRecto
			// 
			this.btnScanRecto.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnScanRecto.AutoSize = true;
			this.btnScanRecto.BackColor = System.Drawing.Color.DarkOrange;
			this.btnScanRecto.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnScanRecto.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.btnScanRecto.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
			this.btnScanRecto.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(192, 64, 0);
			this.btnScanRecto.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnScanRecto.Font = CreateCustomFont(48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnScanRecto.ForeColor = System.Drawing.Color.White;
			this.btnScanRecto.Location = new System.Drawing.Point(109, 174);
			this.btnScanRecto.Name = "btnScanRecto";
			this.btnScanRecto.Size = new System.Drawing.Size(111, 103);
			this.btnScanRecto.TabIndex = 27;
			this.btnScanRecto.Text = "\uF030";
			this.btnScanRecto.UseVisualStyleBackColor = false;
			this.btnScanRecto.Click += new System.EventHandler(this.btnScanRecto_Click);
			// 
			// imageBoxRecto
			// 
			this.imageBoxRecto.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.imageBoxRecto.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.imageBoxRecto.ForeColor = System.Drawing.Color.Red;
			this.imageBoxRecto.Location = new System.Drawing.Point(0, 26);
			this.imageBoxRecto.Margin = new System.Windows.Forms.Padding(0);
			this.imageBoxRecto.Name = "imageBoxRecto";
			this.imageBoxRecto.Size = new System.Drawing.Size(317, 415);
			this.imageBoxRecto.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Fit;
			this.imageBoxRecto.TabIndex = 26;
			this.imageBoxRecto.Paint += new System.Windows.Forms.PaintEventHandler(this.imageBoxRecto_Paint);
			this.imageBoxRecto.MouseClick += new System.Windows.Forms.MouseEventHandler(this.imageBoxRecto_MouseClick);
			this.imageBoxRecto.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imageBox_MouseDown);
			this.imageBoxRecto.MouseMove += new System.Windows.Forms.MouseEventHandler(this.imageBox_MouseMove);
			this.imageBoxRecto.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imageBox_MouseUp);
			// 
			// kapVerso
			// 
			this.kapVerso.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.kapVerso.Controls.Add(this.btnScanVerso);
			this.kapVerso.Controls.Add(this.imageBoxVerso);
			this.kapVerso.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kapVerso.LabelHeight = 26;
			this.kapVerso.Location = new System.Drawing.Point(328, 3);
			this.kapVerso.Name = "kapVerso";
			this.kapVerso.Size = new System.Drawing.Size(319, 443);
			this.kapVerso.TabIndex = 22;
			this.kapVerso.TabStop = false;
			// 
			// btnScanVerso
			// 
			this.btnScanVerso.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnScanVerso.AutoSize = true;
			this.btnScanVerso.BackColor = System.Drawing.Color.DarkOrange;
			this.btnScanVerso.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnScanVerso.FlatAppearance.BorderColor = System.Drawing.Color.Black;
			this.btnScanVerso.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
			this.btnScanVerso.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(192, 64, 0);
			this.btnScanVerso.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnScanVerso.Font = CreateCustomFont(48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnScanVerso.ForeColor = System.Drawing.Color.White;
			this.btnScanVerso.Location = new System.Drawing.Point(105, 174);
			this.btnScanVerso.Name = "btnScanVerso";
			this.btnScanVerso.Size = new System.Drawing.Size(111, 103);
			this.btnScanVerso.TabIndex = 28;
			this.btnScanVerso.Text = "\uF030";
			this.btnScanVerso.UseVisualStyleBackColor = false;
			this.btnScanVerso.Visible = false;
			this.btnScanVerso.Click += new System.EventHandler(this.btnScanVerso_Click);
			// 
			// imageBoxVerso
			// 
			this.imageBoxVerso.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.imageBoxVerso.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.imageBoxVerso.ForeColor = System.Drawing.Color.Red;
			this.imageBoxVerso.Location = new System.Drawing.Point(0, 26);
			this.imageBoxVerso.Margin = new System.Windows.Forms.Padding(0);
			this.imageBoxVerso.Name = "imageBoxVerso";
			this.imageBoxVerso.Size = new System.Drawing.Size(317, 415);
			this.imageBoxVerso.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Fit;
			this.imageBoxVerso.TabIndex = 26;
			this.imageBoxVerso.Paint += new System.Windows.Forms.PaintEventHandler(this.imageBoxVerso_Paint);
			this.imageBoxVerso.MouseClick += new System.Windows.Forms.MouseEventHandler(this.imageBoxVerso_MouseClick);
			this.imageBoxVerso.MouseDown += new System.Windows.Forms.MouseEventHandler(this.imageBox_MouseDown);
			this.imageBoxVerso.MouseMove += new System.Windows.Forms.MouseEventHandler(this.imageBox_MouseMove);
			this.imageBoxVerso.MouseUp += new System.Windows.Forms.MouseEventHandler(this.imageBox_MouseUp);
			// 
			// kapZoom
			// 
			this.kapZoom.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.kapZoom.Controls.Add(this.imageBoxZoom);
			this.kapZoom.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kapZoom.LabelHeight = 26;
			this.kapZoom.Location = new System.Drawing.Point(653, 452);
			this.kapZoom.Name = "kapZoom";
			this.kapZoom.Size = new System.Drawing.Size(275, 94);
			this.kapZoom.TabIndex = 23;
			this.kapZoom.TabStop = false;
			// 
			// imageBoxZoom
			// 
			this.imageBoxZoom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.imageBoxZoom.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
			this.imageBoxZoom.Location = new System.Drawing.Point(0, 26);
			this.imageBoxZoom.Margin = new System.Windows.Forms.Padding(0);
			this.imageBoxZoom.Name = "imageBoxZoom";
			this.imageBoxZoom.Size = new System.Drawing.Size(274, 67);
			this.imageBoxZoom.SizeMode = Cyotek.Windows.Forms.ImageBoxSizeMode.Fit;
			this.imageBoxZoom.TabIndex = 26;
			// 
			// kapCards
			// 
			this.kapCards.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.kapCards.Controls.Add(this.flowCards);
			this.kapCards.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kapCards.LabelHeight = 26;
			this.kapCards.Location = new System.Drawing.Point(653, 3);
			this.kapCards.Name = "kapCards";
			this.kapCards.Size = new System.Drawing.Size(275, 443);
			this.kapCards.TabIndex = 24;
			this.kapCards.TabStop = false;
			// 
			// flowCards
			// 
			this.flowCards.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.flowCards.BackColor = System.Drawing.SystemColors.Control;
			this.flowCards.Location = new System.Drawing.Point(1, 26);
			this.flowCards.Name = "flowCards";
			this.flowCards.Size = new System.Drawing.Size(274, 415);
			this.flowCards.TabIndex = 26;
			this.flowCards.MouseEnter += new System.EventHandler(this.flowCards_MouseEnter);
			this.flowCards.Resize += new System.EventHandler(this.flowCards_Resize);
			// 
			// panel3
			// 
			this.tblLayout.SetColumnSpan(this.panel3, 2);
			this.panel3.Controls.Add(this.splitContainer1);
			this.panel3.Controls.Add(this.lbCommonInfos);
			this.panel3.Controls.Add(this.btnInfos);
			this.panel3.Controls.Add(this.label3);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(3, 452);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(644, 94);
			this.panel3.TabIndex = 25;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.splitContainer1.Location = new System.Drawing.Point(1, 49);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.lbCurSectionCardCnt);
			this.splitContainer1.Panel1.Controls.Add(this.linkStorageBox);
			this.splitContainer1.Panel1.Controls.Add(this.label5);
			this.splitContainer1.Panel1.Controls.Add(this.btnLocation);
			this.splitContainer1.Panel1.Controls.Add(this.label1);
			this.splitContainer1.Panel2.Controls.Add(this.txtSaveStatus);
			this.splitContainer1.Panel2.Controls.Add(this.btnSave);
			this.splitContainer1.Panel2.Controls.Add(this.label2);
			this.splitContainer1.Size = new System.Drawing.Size(642, 45);
			this.splitContainer1.SplitterDistance = 320;
			this.splitContainer1.TabIndex = 50;
			// 
			// lbCurSectionCardCnt
			// 
			this.lbCurSectionCardCnt.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.lbCurSectionCardCnt.AutoSize = true;
			this.lbCurSectionCardCnt.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lbCurSectionCardCnt.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lbCurSectionCardCnt.Location = new System.Drawing.Point(283, 22);
			this.lbCurSectionCardCnt.Margin = new System.Windows.Forms.Padding(0);
			this.lbCurSectionCardCnt.Name = "lbCurSectionCardCnt";
			this.lbCurSectionCardCnt.Size = new System.Drawing.Size(25, 13);
			this.lbCurSectionCardCnt.TabIndex = 10;
			this.lbCurSectionCardCnt.Text = "(17)";
			// 
			// linkStorageBox
			// 
			this.linkStorageBox.ActiveLinkColor = System.Drawing.Color.DarkOrange;
			this.linkStorageBox.AutoSize = true;
			this.linkStorageBox.BackColor = System.Drawing.SystemColors.ControlDark;
			this.linkStorageBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.linkStorageBox.LinkColor = System.Drawing.SystemColors.ControlLightLight;
			this.linkStorageBox.Location = new System.Drawing.Point(53, 17);
			this.linkStorageBox.Name = "linkStorageBox";
			this.linkStorageBox.Size = new System.Drawing.Size(145, 20);
			this.linkStorageBox.TabIndex = 9;
			this.linkStorageBox.TabStop = true;
			this.linkStorageBox.Text = "HK B0034 R02 E";
			this.linkStorageBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkStorageBox.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkStorageBox_LinkClicked);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label5.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.label5.Location = new System.Drawing.Point(52, 2);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(72, 13);
			this.label5.TabIndex = 6;
			this.label5.Text = "@PlaceCards";
			// 
			// btnLocation
			// 
			this.btnLocation.BackColor = System.Drawing.Color.DarkOrange;
			this.btnLocation.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnLocation.FlatAppearance.BorderColor = System.Drawing.Color.DarkOrange;
			this.btnLocation.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
			this.btnLocation.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(192, 64, 0);
			this.btnLocation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnLocation.Font = CreateCustomFont(21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnLocation.ForeColor = System.Drawing.Color.White;
			this.btnLocation.Location = new System.Drawing.Point(3, 2);
			this.btnLocation.Margin = new System.Windows.Forms.Padding(0);
			this.btnLocation.Name = "btnLocation";
			this.btnLocation.Size = new System.Drawing.Size(42, 39);
			this.btnLocation.TabIndex = 1;
			this.btnLocation.Text = "\uF01C";
			this.btnLocation.UseVisualStyleBackColor = true;
			this.btnLocation.Click += new System.EventHandler(this.btnLocation_Click);
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Margin = new System.Windows.Forms.Padding(0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 44);
			this.label1.TabIndex = 0;
			// 
			// txtSaveStatus
			// 
			this.txtSaveStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtSaveStatus.BackColor = System.Drawing.SystemColors.ControlDark;
			this.txtSaveStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txtSaveStatus.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.txtSaveStatus.Location = new System.Drawing.Point(53, 0);
			this.txtSaveStatus.Multiline = true;
			this.txtSaveStatus.Name = "txtSaveStatus";
			this.txtSaveStatus.ReadOnly = true;
			this.txtSaveStatus.Size = new System.Drawing.Size(262, 43);
			this.txtSaveStatus.TabIndex = 5;
			this.txtSaveStatus.Text = "@GoodScan";
			// 
			// btnSave
			// 
			this.btnSave.BackColor = System.Drawing.Color.DarkOrange;
			this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.DarkOrange;
			this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
			this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(192, 64, 0);
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Font = CreateCustomFont(21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnSave.ForeColor = System.Drawing.Color.White;
			this.btnSave.Location = new System.Drawing.Point(3, 2);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(42, 39);
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "\uF14A";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label2.Location = new System.Drawing.Point(0, 0);
			this.label2.Margin = new System.Windows.Forms.Padding(0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(318, 44);
			this.label2.TabIndex = 3;
			// 
			// lbCommonInfos
			// 
			this.lbCommonInfos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lbCommonInfos.AutoEllipsis = true;
			this.lbCommonInfos.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lbCommonInfos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbCommonInfos.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lbCommonInfos.Location = new System.Drawing.Point(48, 1);
			this.lbCommonInfos.Name = "lbCommonInfos";
			this.lbCommonInfos.Size = new System.Drawing.Size(593, 43);
			this.lbCommonInfos.TabIndex = 49;
			this.lbCommonInfos.Text = ".";
			// 
			// btnInfos
			// 
			this.btnInfos.BackColor = System.Drawing.Color.DarkOrange;
			this.btnInfos.Cursor = System.Windows.Forms.Cursors.Hand;
			this.btnInfos.FlatAppearance.BorderColor = System.Drawing.Color.DarkOrange;
			this.btnInfos.FlatAppearance.MouseDownBackColor = System.Drawing.Color.PeachPuff;
			this.btnInfos.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(192, 64, 0);
			this.btnInfos.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnInfos.Font = CreateCustomFont(21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btnInfos.ForeColor = System.Drawing.Color.White;
			this.btnInfos.Location = new System.Drawing.Point(3, 3);
			this.btnInfos.Margin = new System.Windows.Forms.Padding(0);
			this.btnInfos.Name = "btnInfos";
			this.btnInfos.Size = new System.Drawing.Size(42, 39);
			this.btnInfos.TabIndex = 4;
			this.btnInfos.Text = "\uF05A";
			this.btnInfos.UseVisualStyleBackColor = true;
			this.btnInfos.Click += new System.EventHandler(this.btnInfos_Click);
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.label3.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label3.Location = new System.Drawing.Point(0, 1);
			this.label3.Margin = new System.Windows.Forms.Padding(0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(643, 44);
			this.label3.TabIndex = 3;
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Interval = 333;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ScanFlatbed
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(930, 548);
			this.Controls.Add(this.tblLayout);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "ScanFlatbed";
			this.Text = "@Flatbed - " + (_mcScan.ScanSess._currentDeviceVintasoft != null ? _mcScan.ScanSess._currentDeviceVintasoft.Info.ProductName : "No Scanner");
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScanFlatbed_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScanFlatbed_FormClosed);
			this.Load += new System.EventHandler(this.ScanFlatbed_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ScanFlatbed_KeyDown);
			this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.ScanFlatbed_PreviewKeyDown);
			this.tblLayout.ResumeLayout(false);
			this.kapRecto.ResumeLayout(false);
			this.kapRecto.PerformLayout();
			this.kapVerso.ResumeLayout(false);
			this.kapVerso.PerformLayout();
			this.kapZoom.ResumeLayout(false);
			this.kapZoom.PerformLayout();
			this.kapCards.ResumeLayout(false);
			this.kapCards.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
