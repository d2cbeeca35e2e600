/*
 * Builds cards from image files on disk. The user browses folders in the list, picks a JPEG and
 * loads it as the recto or verso of a card tile, in one of the three modes offered by the radio
 * buttons. Each loaded image is shown at a reduced working scale in its side's image box.
 * PhotoImportManager records the file and corners and produces the processed side, which is pushed
 * into the CardPanelManager tile at _curImgIdx, the index most handlers key on. Corner markers
 * drawn over the working image can be dragged, and releasing one rebuilds the tile from the file.
 * Saving hands every card to the manager, clears the panel and moves the storage box on once its
 * section is full.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix.Scanner
{
	public partial class PhotoImport : CustomFontBaseForm
	{
		#region Attributes
		/// <summary>
		/// Logger named after this form's type.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Normal is the editing view; Zoom means a PhotoZoom window is open over the form, and the
		/// mouse and Space key handlers then do nothing.
		/// </summary>
		private enum PhotoImportViewMode : int
		{
			Normal = 0,
			Zoom = 1,
		}

		/// <summary>
		/// Session object passed in by the caller; its ScanSess.commonInfos supplies the storage
		/// box counts and the documentation level that every new card uses.
		/// </summary>
		private MCScan _mcScan;
		/// <summary>
		/// Holds the PhotoCard data keyed by tile index in photoCards, plus RectoVersoCount; the
		/// form indexes it with _curImgIdx or a tile index from cpMan, so tile and data indexes
		/// must stay in step.
		/// </summary>
		private PhotoImportManager pim;
		/// <summary>
		/// Drives the thumbnail tiles in flowCards; its count and SelectedCardIndex are compared
		/// with pim and the storage box to decide what the user may do next.
		/// </summary>
		private CardPanelManager cpMan;
		private Font BelvonoFont;
		/// <summary>
		/// Folder shown in the file list and the base of every Path.Combine for a picked file; it
		/// is emptied while drives are listed, and it is written to the settings on close only when
		/// it is not empty.
		/// </summary>
		private string _curFolder;
		/// <summary>
		/// Mode applied to each newly loaded image; restored from the settings at start and saved
		/// on each radio button click.
		/// </summary>
		private PhotoImportType _typeOfPicture;
		/// <summary>
		/// Null while no zoom window exists; ActivateZoom creates it and DeactivateZoom closes it
		/// and sets it back to null.
		/// </summary>
		private PhotoZoom _photoZoom;
		/// <summary>
		/// Group every new card is attached to; rebuilt and handed to pim whenever the common infos
		/// dialog is confirmed.
		/// </summary>
		private GroupOfCards _actualGroup;
		/// <summary>
		/// Drawn at each corner, and its width is the base of the hit-test size, so it must be set
		/// (in Load) before any paint or mouse handler uses it.
		/// </summary>
		private Bitmap _markerImage;
		/// <summary>
		/// Pointer position relative to the grabbed marker's top-left, kept so the corner does not
		/// jump to the pointer when a drag starts.
		/// </summary>
		private Point _dragOffset;
		/// <summary>
		/// Nonzero from a marker hit in MouseDown until MouseUp; while it is set, MouseMove moves
		/// the corner at _cornerDragIndex instead of hit-testing.
		/// </summary>
		private int _isDragging;
		private int _cornerDragIndex;
		/// <summary>
		/// Localized tooltip text shown while the pointer is over a corner marker.
		/// </summary>
		private string MvCircle;
		/// <summary>
		/// Tile index of the card being edited, or -1 for none; accept and save set it to -1, after
		/// which the handlers that look it up in pim.photoCards find nothing and stand down.
		/// </summary>
		private int _curImgIdx;
		/// <summary>
		/// Full path of the file picked last; SetCurrentImage reads it, so each caller sets it just
		/// before loading that file.
		/// </summary>
		private string _currentImgFile;
		/// <summary>
		/// Ratio of the displayed working image to the full file, set on each load and copied into
		/// the card as its show scale; corners stay in full-image pixels and are multiplied by it
		/// for display.
		/// </summary>
		private double _curImgScale;
		private PhotoImportViewMode _viewMode;
		/// <summary>
		/// Pseudo-folder name that makes LoadFolderItems list logical drives instead of a
		/// directory.
		/// </summary>
		private string _Drives = "[Storage]";
		private LanguageManager _lm = LanguageManager.Instance;
		private ValrovexUiUtil _kuiu = new ValrovexUiUtil();
		/// <summary>
		/// Rows 0 to 3 follow the constructor's actions table (Rescan, RotLeft, Rot180, RotRight);
		/// column 0 is recto and column 1 verso.
		/// </summary>
		private Button[,] _buttonsAction = new Button[5, 2];
		/// <summary>
		/// Index 0 is recto and 1 is verso. Each holds 0, -90, 90 or 180.
		/// </summary>
		private int[] _pageRotation = new int[2];
		/// <summary>
		/// Reset to true at the start of every UpdateResultsInfos and cleared there when the
		/// section is full; btnScanRecto_Click then refuses new cards.
		/// </summary>
		private bool _canAddCards = true;
		private bool _userChange = true;
		#endregion

		#region Controls
		private IContainer components;
		private SplitContainer splitContainer1;
		private SplitContainer splitContainer2;
		private TableLayoutPanel tableLayoutPanel1;
		private KActionPanel kapRecto;
		private Button btnScanRecto;
		private ImageBox imageBoxRecto;
		private KActionPanel kapVerso;
		private Button btnScanVerso;
		private ImageBox imageBoxVerso;
		private KActionPanel kapCards;
		private FlowLayoutPanel flowCards;
		private Label lbCommonInfos;
		private Button btnInfos;
		private TextBox txtSaveStatus;
		private Button btnSave;
		private LinkLabel linkStorageBox;
		private Label lbPlaceCards;
		private Button btnLocation;
		private KActionPanel kapFiles;
		private ImageBox imgPreview;
		private ListView listView1;
		private Panel pnlTypeCards;
		private TextBox txtCardsInSet;
		private Label lblCardSize;
		private ComboBox cbCardSize;
		private RadioButton rbExistingScans;
		private RadioButton rbSets;
		private RadioButton rbIndividual;
		private Label lblHelp;
		private ImageList imageList1;
		/// <summary>
		/// Clickable breadcrumb of _curFolder; the constructor moves it from the type panel onto
		/// the top of the file area.
		/// </summary>
		private LinkLabel FolderPart;
		private SplitContainer splitContainer3;
		private ToolTip toolTip1;
		private ToolTip toolTip2;
		private Button btnAcceptPictures;
		/// <summary>
		/// Ticks every 333 ms and invalidates both side boxes, so their Paint handlers redraw the
		/// corner markers.
		/// </summary>
		private Timer timer1;
		private CheckBox chkBorderless;
		private TableLayoutPanel tlpBottom;
		private Panel pnlSave;
		private Panel pnlBox;
		private Panel pnlInfo;
		private Label lbCurSectionCardCnt;
		/// <summary>
		/// Blinks the Save button; its Tag carries the remaining count and its Interval grows on
		/// each tick.
		/// </summary>
		private Timer timer2;
		private Button btnBatchImport;
		#endregion

		#region Constructor
		public PhotoImport(MCScan McScan)
		{
			BelvonoFont = CreateCustomFont(16f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			_mcScan = McScan;
			// Controls must exist before the next lines load saved settings into them.
			InitializeComponent();
			LoadTypeOfPicture();
			// Setting CheckState here raises chkBorderless_CheckedChanged before pim exists, which
			// is why that handler tests pim for null; the handler also writes the same state back
			// to the settings.
			LoadBorderlessCheckboxState();
			_lm.SetControlsText(this);
			MvCircle = _lm.GetAppText("MvCircle");

			// Every card created in this session joins this group, typed "PIC" and given the
			// documentation level of the session's common infos.
			_actualGroup = new GroupOfCards();
			_actualGroup.type = "PIC";
			_actualGroup.SetDocumentationLevel(McScan.ScanSess.commonInfos);

			// pim must exist before switchTypeOfPicture and any card handler runs below.
			pim = new PhotoImportManager(_mcScan);

			listView1.Font = this.Font;
			listView1.SmallImageList = imageList1;

			// FolderPart is designed inside the type panel but re-parented onto the first split
			// panel and brought to the front, so it overlays the top of the files panel.
			pnlTypeCards.Controls.Remove(FolderPart);
			splitContainer1.Panel1.Controls.Add(FolderPart);
			FolderPart.BackColor = Color.DarkOrange;
			FolderPart.Location = new Point(0, 0);
			FolderPart.BringToFront();

			// Starts in the user's Pictures folder unless the settings hold a last folder under
			// Photo/Dir, which FormClosed writes.
			_curFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			_curFolder = _mcScan.km.Ini.Read("Photo", "Dir", _curFolder);
			LoadFolderItems(_curFolder);
			ShowCurFolderNameParts();

			// The Refresh button reloads the current folder through ActionButton_Click, which
			// dispatches on each button's Name.
			Button btn = _kuiu.ValrovexButton("Refresh", "\uF021", 26, 14);
			toolTip1.SetToolTip(btn, _lm.GetAppText("RefreshFiles"));
			btn.Click += new EventHandler(ActionButton_Click);
			kapFiles.innerActionsPanel.Controls.Add(btn);

			switchTypeOfPicture();

			// The remove button goes on the cards panel; RemoveCard works on the panel's selected
			// tile.
			btn = _kuiu.ValrovexButton("RemCard", "\uF056", 26, 14);
			toolTip1.SetToolTip(btn, _lm.GetAppText("RemCard"));
			btn.Click += new EventHandler(ActionButton_Click);
			kapCards.innerActionsPanel.Controls.Add(btn);

			// Each row holds the button name suffix, its icon glyph and the text key of its
			// tooltip. Buttons are named "AR_" or "AV_" plus the suffix, the names
			// ActionButton_Click switches on.
			string[,] actions = new string[,]
			{
				{ "Rescan", "\uF030", "ChgPhoto" },
				{ "RotLeft", "\uF0E2", "R90Left" },
				{ "Rot180", "\uF021", "R180" },
				{ "RotRight", "\uF01E", "R90Right" }
			};

			// Walks the action rows from last to first, but each button is stored under its own
			// row index, so row 1 is always RotLeft, row 2 Rot180 and row 3 RotRight.
			// setPageRotation depends on that mapping.
			for (int i = actions.GetLength(0) - 1; i >= 0; i--)
			{
				Button btnRecto = _kuiu.ValrovexButton("AR_" + actions[i, 0], actions[i, 1], 26, 14);
				toolTip1.SetToolTip(btnRecto, _lm.GetAppText(actions[i, 2]));
				btnRecto.Click += new EventHandler(ActionButton_Click);

				Button btnVerso = _kuiu.ValrovexButton("AV_" + actions[i, 0], actions[i, 1], 26, 14);
				toolTip1.SetToolTip(btnVerso, _lm.GetAppText(actions[i, 2]));
				btnVerso.Click += new EventHandler(ActionButton_Click);

				_buttonsAction[i, 0] = btnRecto;
				_buttonsAction[i, 1] = btnVerso;

				// Rescan (row 0) starts hidden. ScanButtonsAdjust shows it for a side only once
				// that side holds an image.
				if (i == 0)
				{
					btnRecto.Visible = false;
					btnVerso.Visible = false;
				}

				kapRecto.innerActionsPanel.Controls.Add(btnRecto);
				kapVerso.innerActionsPanel.Controls.Add(btnVerso);
			}

			// Tile selection, zoom and rotate requests from the card panel come back through
			// cpManCallbackSelectedCardChange.
			cpMan = new CardPanelManager(flowCards, new CallbackSelectedCardChange(cpManCallbackSelectedCardChange));

			UpdateStorageBoxInfos();
			UpdateCardCommonInfoText();

			// Sizes.kacl under the app data dict folder must exist and hold at least one line, or
			// ReadAllLines or SelectedIndex = 0 throws; an optional Sizes.kacl.cus adds more lines
			// after it.
			string sizesFile = Path.Combine(_mcScan.km.AppDataFolder, "dict", "Sizes.kacl");
			cbCardSize.Items.AddRange(File.ReadAllLines(sizesFile));
			sizesFile += ".cus";
			if (File.Exists(sizesFile))
			{
				cbCardSize.Items.AddRange(File.ReadAllLines(sizesFile));
			}
			// Setting the index raises cbCardSize_SelectedIndexChanged, which only acts if a card
			// already exists at _curImgIdx.
			cbCardSize.SelectedIndex = 0;
			// Owner drawing is switched on after the items are in place; cbCardSize_DrawItem then
			// paints each line in two columns.
			cbCardSize.DrawMode = DrawMode.OwnerDrawFixed;
			cbCardSize.DrawItem += new DrawItemEventHandler(cbCardSize_DrawItem);

			UpdateResultsInfos();
		}
		#endregion Constructor

		#region Form events
		private void cbCardSize_DrawItem(object sender, DrawItemEventArgs e)
		{
			// An index of -1 is raised when there is no item to draw, for example on an empty
			// list.
			if (e.Index < 0)
				return;

			// Each size line is read as three space-separated tokens for the size and the rest as
			// the description. For example, "63 x 88 Poker" draws "63 x 88" in the first 60 pixels
			// and "Poker" after it. A line with fewer than three tokens makes Join throw.
			string[] parts = ((string)cbCardSize.Items[e.Index]).Split(' ');
			string sizeText = string.Join(" ", parts, 0, 3);
			string descText = string.Join(" ", parts, 3, parts.Length - 3);

			e.DrawBackground();

			Rectangle sizeRect = e.Bounds;
			// The size column is a fixed 60 px; the description rectangle starts 60 px in and is
			// 60 px narrower, so the two never overlap.
			sizeRect.Width = 60;
			e.Graphics.DrawString(sizeText, cbCardSize.Font, SystemBrushes.ControlText, sizeRect);

			Rectangle descRect = e.Bounds;
			descRect.Width = descRect.Width - 60;
			descRect.Offset(60, 0);
			e.Graphics.DrawString(descText, cbCardSize.Font, SystemBrushes.ControlText, descRect);

			e.DrawFocusRectangle();
		}

		private void PhotoImport_Load(object sender, EventArgs e)
		{
			// No corner markers can be drawn or hit-tested until this has run.
			_markerImage = Valrovex.Properties.Resources.redwheel;

			// The form covers the primary screen's working area, which excludes the taskbar.
			Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
			Location = new Point(workingArea.Left, workingArea.Top);
			Size = new Size(workingArea.Width, workingArea.Height);

			// Uses the same help page key as lblHelp_Click, with PageType.Context instead of Open.
			new AideHtml(PageType.Context, "evvavia-import-module");
			UpdateBatchImportButtonText();
		}

		private void PhotoImport_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing with unsaved rectos/versos asks first. Answering No cancels the close.
			if (pim.RectoVersoCount > 0 && ValrovexUIHelper.QuestionWarn(string.Format(LanguageManager.Instance.GetAppText("CardsNotSaved"), pim.RectoVersoCount), MessageBoxButtons.YesNo) == DialogResult.No)
			{
				e.Cancel = true;
			}
		}

		private void PhotoImport_FormClosed(object sender, FormClosedEventArgs e)
		{
			// While drives are listed the folder is empty, and the folder already stored in the
			// settings is kept.
			if (!string.IsNullOrEmpty(_curFolder))
			{
				_mcScan.km.Ini.Write("Photo", "Dir", _curFolder);
				_mcScan.km.Ini.Save();
			}

			// A position above 0 means the current section was started, so the next session begins
			// on the following location.
			if (_mcScan.ScanSess.commonInfos.storeBox.position > 0)
			{
				_mcScan.ScanSess.commonInfos.storeBox.Increment();
			}
			// The last storage box is saved on every close, whether or not it was incremented.
			_mcScan.ScanSess.SaveLastStorageBox();
		}

		private void PhotoImport_Resize(object sender, EventArgs e)
		{
			// In zoom mode the zoom window follows the form's new size; otherwise an existing zoom
			// window is only hidden.
			if (_viewMode == PhotoImportViewMode.Zoom)
			{
				RepositionZoom();
				return;
			}
			if (_photoZoom != null)
			{
				_photoZoom.Visible = false;
			}
		}

		private void PhotoImport_Move(object sender, EventArgs e)
		{
			// Keeps the zoom window over the files panel when the form moves.
			if (_viewMode == PhotoImportViewMode.Zoom)
			{
				RepositionZoom();
			}
		}

		/// <summary>
		/// Arrow keys move the card highlight unless the file list has focus, where they keep their
		/// normal list navigation.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (!listView1.Focused)
			{
				// HighligthChange receives a one-letter direction: L, R, D or U. Returning true
				// consumes the key so the focused control does not also act on it.
				switch (keyData)
				{
				case Keys.Left:
					cpMan.HighligthChange("L");
					return true;
				case Keys.Right:
					cpMan.HighligthChange("R");
					return true;
				case Keys.Down:
					cpMan.HighligthChange("D");
					return true;
				case Keys.Up:
					cpMan.HighligthChange("U");
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void PhotoImport_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			// Marks every key as an input key, so arrow keys are not taken for focus navigation
			// before the form sees them.
			e.IsInputKey = true;
		}

		private void PhotoImport_KeyDown(object sender, KeyEventArgs e)
		{
		}

		private void PhotoImport_KeyUp(object sender, KeyEventArgs e)
		{
			// Space advances the capture flow in order: recto, then verso, then accept the pair
			// and start the next recto. It does nothing while the zoom is open.
			if (e.KeyCode == Keys.Space && _viewMode == PhotoImportViewMode.Normal)
			{
				if (btnScanRecto.Visible)
				{
					// Null sender and args are passed because none of these handlers reads them.
					btnScanRecto_Click(null, null);
				}
				else if (btnScanVerso.Visible)
				{
					btnScanVerso_Click(null, null);
				}
				else if (btnAcceptPictures.Enabled)
				{
					btnAcceptPictures_Click(null, null);
					// Accepting clears the current pair first, so the recto scan that follows
					// creates a new card.
					btnScanRecto_Click(null, null);
				}
				e.Handled = true;
				e.SuppressKeyPress = true;
			}
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// Invalidating raises the Paint handlers, which draw the current card's corner
			// markers.
			imageBoxVerso.Invalidate();
			imageBoxRecto.Invalidate();
		}

		private void timer2_Tick(object sender, EventArgs e)
		{
			// Tag holds the remaining blink count and is set to 30 by UpdateResultsInfos. Each
			// tick slows the blink by 10 ms and flips the Save button between inverted (even
			// count) and normal (odd count). It stops when the count reaches 0, and the last flip
			// it applies is at a count of 1, which leaves the button normal.
			int blinkCount = (int)timer2.Tag;
			blinkCount--;
			if (blinkCount == 0)
			{
				timer2.Enabled = false;
				return;
			}
			timer2.Tag = blinkCount;
			timer2.Interval += 10;
			_kuiu.KButtonInvertColors(btnSave, blinkCount % 2 == 0);
		}

		private void lblHelp_Click(object sender, EventArgs e)
		{
			new AideHtml(PageType.Open, "evvavia-import-module");
		}
		#endregion

		#region Actions
		private void ActionButton_Click(object sender, EventArgs e)
		{
			// Every action button created in the constructor is wired here; names not in the
			// switch are ignored.
			Button btn = (Button)sender;
			Image<Bgr, byte> img = null;

			switch (btn.Name)
			{
			case "Refresh":
				LoadFolderItems(_curFolder);
				ShowCurFolderNameParts();
				break;
			case "BatchImport":
				BatchImport();
				break;
			// Replaces the current card's recto with the selected list file without adding a tile,
			// then moves the list selection on as a normal scan does.
			case "AR_Rescan":
				_currentImgFile = getSelectedFileImageName();
				if (!string.IsNullOrEmpty(_currentImgFile))
				{
					img = AddSelectedImageToImgControl(imageBoxRecto, _currentImgFile);
				}
				if (img != null)
				{
					HandleImageImport(true, img);
					// The returned image is the full-size file; the caller owns it and disposes it
					// after processing.
					img.Dispose();
					SelectNextImageFile();
					ScanButtonsAdjust();
					UpdateResultsInfos();
				}
				break;
			// Same as recto Rescan but for the verso box and side.
			case "AV_Rescan":
				_currentImgFile = getSelectedFileImageName();
				if (!string.IsNullOrEmpty(_currentImgFile))
				{
					img = AddSelectedImageToImgControl(imageBoxVerso, _currentImgFile);
				}
				if (img != null)
				{
					HandleImageImport(false, img);
					img.Dispose();
					SelectNextImageFile();
					ScanButtonsAdjust();
					UpdateResultsInfos();
				}
				break;
			// Each rotate button passes its action and a side flag; setPageRotation toggles the
			// page rotation and turns an image already shown.
			case "AR_RotLeft":
				setPageRotation("RotLeft", true);
				break;
			case "AV_RotLeft":
				setPageRotation("RotLeft", false);
				break;
			case "AR_Rot180":
				setPageRotation("Rot180", true);
				break;
			case "AV_Rot180":
				setPageRotation("Rot180", false);
				break;
			case "AR_RotRight":
				setPageRotation("RotRight", true);
				break;
			case "AV_RotRight":
				setPageRotation("RotRight", false);
				break;
			case "AddCard":
				AddCard();
				break;
			case "RemCard":
				RemoveCard();
				break;
			}
		}

		private void BatchImport()
		{
			int cardsPerSection = _mcScan.ScanSess.commonInfos.storeBox.cardsPerSection;
			// Free slots are counted against the cards in the panel only, not against the storage
			// box position.
			int remaining = cardsPerSection - cpMan.count;

			if (remaining <= 0)
			{
				ValrovexUIHelper.MsgBoxWarn(_lm.GetAppText("MaxCardsSave"));
				return;
			}
			if (listView1.SelectedItems.Count == 0)
			{
				ValrovexUIHelper.MsgBoxWarn(_lm.GetAppText("SelectImageToStartBatchImport"));
				return;
			}

			// For example, with 10 cards per section, 7 tiles and items Image, Image, Image,
			// Directory, Image, Image selected from item 0, remaining is 3: cards are 0+1, then 2
			// alone, item 3 is skipped as a recto, then 4+5, and the loop stops at item 6.
			int itemIdx = listView1.SelectedIndices[0];
			int itemCount = listView1.Items.Count;
			int imported = 0;

			// Consumes the list in pairs: an image item becomes a recto and the next item its
			// verso. Non-image items are skipped only in the recto position. If the item after a
			// recto is not an image, the card gets no verso and that item is looked at again as a
			// recto.
			while (imported < remaining && itemIdx < itemCount)
			{
				string rectoFile = GetImageFileName(listView1.Items[itemIdx]);
				if (string.IsNullOrEmpty(rectoFile))
				{
					itemIdx++;
					continue;
				}

				// Each recto gets a new tile first so HandleImageImport fills _curImgIdx; the
				// verso that follows goes to the same tile.
				_curImgIdx = cpMan.addCard(CardPanelManager.CPManMode.Photo);
				_currentImgFile = rectoFile;
				Image<Bgr, byte> rectoImg = AddSelectedImageToImgControl(imageBoxRecto, rectoFile);
				if (rectoImg != null)
				{
					HandleImageImport(true, rectoImg);
					rectoImg.Dispose();
				}
				itemIdx++;
				// A recto on the last list item ends the batch without a verso, but it still
				// counts as started.
				if (itemIdx >= itemCount)
					break;

				string versoFile = GetImageFileName(listView1.Items[itemIdx]);
				if (!string.IsNullOrEmpty(versoFile))
				{
					_currentImgFile = versoFile;
					Image<Bgr, byte> versoImg = AddSelectedImageToImgControl(imageBoxVerso, versoFile);
					if (versoImg != null)
					{
						HandleImageImport(false, versoImg);
						versoImg.Dispose();
					}
					itemIdx++;
				}
				imported++;
			}

			ScanButtonsAdjust();
			UpdateResultsInfos();

			// This check, unlike the one above, includes the box position. It warns when the
			// current section will be full after saving.
			if (_mcScan.ScanSess.commonInfos.storeBox.position + cpMan.count >= cardsPerSection)
			{
				ValrovexUIHelper.MsgBoxWarn(_lm.GetAppText("MaxCardsSave"));
			}

			// The selection moves to the first item not consumed, so pressing again continues from
			// there; past the end an info box says so.
			MoveToNextBatchSelection(itemIdx);
			UpdateBatchImportButtonText();
		}

		private void MoveToNextBatchSelection(int startIndex)
		{
			// Clearing first means nothing stays selected once the list is used up.
			listView1.SelectedItems.Clear();
			if (startIndex < listView1.Items.Count)
			{
				listView1.Items[startIndex].Selected = true;
				// Giving the list focus also makes ProcessCmdKey leave arrow keys to the list.
				listView1.Select();
				return;
			}
			ValrovexUIHelper.MsgBoxInfo("All images have been imported.");
		}

		private string GetImageFileName(ListViewItem item)
		{
			// Item layout: SubItems[0] is the name without extension, [1] is "Image", "Directory"
			// or a drive, and [2] is the extension for images (a date for directories).
			if (item.SubItems[1].Text == "Image")
			{
				return Path.Combine(_curFolder, item.Text + item.SubItems[2].Text);
			}
			return null;
		}

		private void AddCard()
		{
		}

		private void RemoveCard()
		{
			// -1 means no tile is selected.
			if (cpMan.SelectedCardIndex == -1)
				return;

			// The confirmation shows the 1-based tile number.
			if (ValrovexUIHelper.Question(string.Format(_lm.GetAppText("QDelCard"), cpMan.SelectedCardIndex + 1), MessageBoxButtons.OKCancel) != DialogResult.OK)
				return;

			// The data is removed before the tile; afterwards the panel's new selection becomes
			// the current card and ShowCurImages reloads or clears the side boxes.
			pim.RemoveCard(cpMan.SelectedCardIndex);
			cpMan.RemoveCard(cpMan.SelectedCardIndex);
			UpdateResultsInfos();
			_curImgIdx = cpMan.SelectedCardIndex;
			ShowCurImages();
		}

		public void cpManCallbackSelectedCardChange(int cardIndex, bool isRecto, string Action)
		{
			// The current card is switched first, so each action below works on the picked tile.
			if (_curImgIdx != cardIndex)
			{
				_curImgIdx = cardIndex;
				ShowCurImages();
			}

			switch (Action)
			{
			case "Zoom":
				ActivateZoom(cardIndex, isRecto);
				return;
			case "RotLeft":
				RotateCard(cardIndex, isRecto, -90f);
				return;
			case "Rot180":
				RotateCard(cardIndex, isRecto, 180f);
				return;
			case "RotRight":
				RotateCard(cardIndex, isRecto, 90f);
				return;
			case "Crop":
				DeactivateZoom();
				return;
			}

			// Actions not in the switch land here: an open zoom follows the newly selected tile.
			if (_viewMode == PhotoImportViewMode.Zoom)
			{
				ActivateZoom(cardIndex, isRecto);
			}
		}

		private void RotateCard(int cardIndex, bool isRecto, float degrees)
		{
			// Uses _curImgIdx for the data but cardIndex for the panel control. Callers pass the
			// same value.
			if (!pim.photoCards.ContainsKey(_curImgIdx))
				return;

			PhotoCard pc = pim.photoCards[_curImgIdx];
			CardImage cardImg = isRecto ? pc.card.recto : pc.card.verso;
			if (cardImg == null)
				return;

			// The rotation is accumulated and marked as user-set, and only the panel thumbnail is
			// rotated here.
			cardImg.rotation += degrees;
			cardImg.rotatedBy = RotatedBy.User;

			KRectoVersoImage cardCtrl = cpMan.GetCardControl(cardIndex);
			if (isRecto)
			{
				Image<Bgr, byte> src = new Image<Bgr, byte>((Bitmap)cardCtrl.ImageRecto);
				// With crop false, Emgu enlarges the canvas so no corner is cut off, and the
				// uncovered area is filled with pim.BgrGray.
				Image<Bgr, byte> rotated = src.Rotate(degrees, pim.BgrGray, false);
				src.Dispose();
				cardCtrl.ImageRecto = rotated.ToBitmap();
				rotated.Dispose();
			}
			else
			{
				Image<Bgr, byte> src = new Image<Bgr, byte>((Bitmap)cardCtrl.ImageVerso);
				Image<Bgr, byte> rotated = src.Rotate(degrees, pim.BgrGray, false);
				src.Dispose();
				cardCtrl.ImageVerso = rotated.ToBitmap();
				rotated.Dispose();
			}

			if (_viewMode == PhotoImportViewMode.Zoom)
			{
				ActivateZoom(cardIndex, isRecto);
			}
		}

		private void setPageRotation(string action, bool isRecto)
		{
			// _pageRotation is also read by SetCurrentImage, so the choice applies to every later
			// image of that side until it is changed.
			int side = isRecto ? 0 : 1;

			switch (action)
			{
			case "RotLeft":
				// Pressing the same rotation again toggles back to 0. Pressing another one
				// replaces the current value.
				_pageRotation[side] = (_pageRotation[side] != -90) ? -90 : 0;
				break;
			case "RotRight":
				_pageRotation[side] = (_pageRotation[side] != 90) ? 90 : 0;
				break;
			case "Rot180":
				_pageRotation[side] = (_pageRotation[side] != 180) ? 180 : 0;
				break;
			}

			// Only the button matching the active rotation is shown inverted.
			_kuiu.KButtonInvertColors(_buttonsAction[1, side], _pageRotation[side] == -90);
			_kuiu.KButtonInvertColors(_buttonsAction[2, side], _pageRotation[side] == 180);
			_kuiu.KButtonInvertColors(_buttonsAction[3, side], _pageRotation[side] == 90);

			if (isRecto && imageBoxRecto.Image != null)
			{
				// Relies on a card at _curImgIdx whenever the box holds an image; the dictionary
				// indexer throws otherwise.
				PhotoCard pc = pim.photoCards[_curImgIdx];
				// Rotates by the difference between the wanted page rotation and the card's
				// current one. For example, page 90 with the card at -90 rotates by 180.
				RotateCard(_curImgIdx, true, _pageRotation[0] - pc.card.recto.rotation);
			}
			if (!isRecto && imageBoxVerso.Image != null)
			{
				PhotoCard pc = pim.photoCards[_curImgIdx];
				RotateCard(_curImgIdx, false, _pageRotation[1] - pc.card.verso.rotation);
			}
		}
		#endregion

		#region Zoom
		/// <summary>
		/// Mirrors the current card into the form: both sides are reloaded from their files and its
		/// settings are copied into the controls. With no card at _curImgIdx the boxes are emptied
		/// instead. Either way the scan buttons are refreshed.
		/// </summary>
		private void ShowCurImages()
		{
			if (pim.photoCards.ContainsKey(_curImgIdx))
			{
				PhotoCard pc = pim.photoCards[_curImgIdx];

				// A side with no image passes a null name, which empties that box.
				Image<Bgr, byte> img = AddSelectedImageToImgControl(imageBoxRecto, pc.card.recto != null ? pc.card.recto.fileName : null);
				if (img != null)
					img.Dispose();

				img = AddSelectedImageToImgControl(imageBoxVerso, pc.card.verso != null ? pc.card.verso.fileName : null);
				if (img != null)
					img.Dispose();

				// The radio buttons follow the recto's type only; the cards-in-set box is updated
				// only for sets.
				rbExistingScans.Checked = pc.RectoImportType == PhotoImportType.ExistingScans;
				rbIndividual.Checked = pc.RectoImportType == PhotoImportType.IndividualPictures;
				rbSets.Checked = pc.RectoImportType == PhotoImportType.PicturesOfSets;
				if (rbSets.Checked)
				{
					txtCardsInSet.Text = pc.CardsInSet.ToString();
				}

				// Clearing _userChange stops the CheckedChanged/SelectedIndexChanged handlers from
				// writing back into the card while it is being displayed.
				_userChange = false;
				chkBorderless.Checked = pc.Borderless;
				cbCardSize.Text = pc.CardSize;
				_userChange = true;
			}
			else
			{
				DisposeCurrentImages();
			}
			ScanButtonsAdjust();
		}

		private void ActivateZoom(int cardIndex, bool isRecto)
		{
			// The zoom window is created once and reused; DeactivateZoom is its hide callback.
			if (_photoZoom == null)
			{
				_photoZoom = new PhotoZoom(new CallbackHideForm(DeactivateZoom));
				_photoZoom.Show(this);
			}
			// The mode is set and the window placed before the card check, so with no card at
			// cardIndex the zoom stays open and keeps its previous image.
			_viewMode = PhotoImportViewMode.Zoom;
			RepositionZoom();

			if (!pim.photoCards.ContainsKey(cardIndex))
				return;

			PhotoCard pc = pim.photoCards[cardIndex];
			string fileName = null;
			if (isRecto)
			{
				if (pc.card.recto != null)
					fileName = pc.card.recto.fileName;
			}
			else if (pc.card.verso != null)
			{
				fileName = pc.card.verso.fileName;
			}

			if (!string.IsNullOrEmpty(fileName))
			{
				// The full file is read again and pim builds the processed side from it, the same
				// call that builds the tile image.
				Image<Bgr, byte> orig = new Image<Bgr, byte>(fileName);
				Image<Bgr, byte> img = pim.GetImage(pc.GetImportType(isRecto), pc, isRecto, orig);
				orig.Dispose();

				// Caps the zoom image at 1500 px on its longer side and never enlarges it. For
				// example, 3000x2000 gives a scale of 0.5, so the image becomes 1500x1000.
				double scale = 1500d / Math.Max(img.Width, img.Height);
				if (scale < 1d)
				{
					Image<Bgr, byte> resized = img.Resize(scale, INTER.CV_INTER_CUBIC);
					img.Dispose();
					img = resized;
				}
				_photoZoom.SetImage(img);
				img.Dispose();
				return;
			}
			_photoZoom.SetImage(null);
		}

		/// <summary>
		/// Public because PhotoZoom calls it through its hide callback; with no zoom window it only
		/// resets the mode.
		/// </summary>
		public void DeactivateZoom()
		{
			_viewMode = PhotoImportViewMode.Normal;
			if (_photoZoom != null)
			{
				_photoZoom.Close();
				_photoZoom.Dispose();
				_photoZoom = null;
			}
		}

		/// <summary>
		/// _photoZoom must exist; it is called only in zoom mode, after ActivateZoom has created
		/// the window.
		/// </summary>
		private void RepositionZoom()
		{
			// Skipped while minimized so the zoom keeps its last placement.
			if (WindowState != FormWindowState.Minimized)
			{
				// The zoom window covers the area from the files panel across everything except
				// the cards column.
				Point screenPt = PointToScreen(kapFiles.Location);
				_photoZoom.Location = new Point(screenPt.X, screenPt.Y);
				// Width is the client width minus the cards column; height is the whole client
				// area.
				_photoZoom.Size = new Size(ClientSize.Width - kapCards.Width, ClientSize.Height);
				_photoZoom.Visible = true;
			}
		}
		#endregion

		#region Files
		/// <summary>
		/// Lists drives, or subfolders and then JPEG files of folder. An error such as a missing
		/// folder or denied access is shown in a message box and leaves whatever was added before
		/// it.
		/// </summary>
		private void LoadFolderItems(string folder)
		{
			listView1.Items.Clear();
			try
			{
				if (folder == _Drives)
				{
					foreach (string drive in Directory.GetLogicalDrives())
					{
						// Icon indexes 0, 1 and 2 match the Folder, Camera and Drive images named
						// in the image list. A drive item's second column is the drive itself, so
						// it is never taken for an image.
						ListViewItem item = new ListViewItem(drive, 2);
						item.SubItems.Add(drive);
						listView1.Items.Add(item);
					}
				}
				else
				{
					DirectoryInfo dirInfo = new DirectoryInfo(folder);
					foreach (DirectoryInfo subDir in dirInfo.GetDirectories())
					{
						ListViewItem item = new ListViewItem(subDir.Name, 0);
						item.SubItems.Add("Directory");
						item.SubItems.Add(subDir.LastAccessTime.ToShortDateString());
						listView1.Items.Add(item);
					}
					foreach (FileInfo file in dirInfo.GetFiles())
					{
						// Only .jpg and .jpeg files, compared case-insensitively, are offered as
						// images.
						if (string.Compare(file.Extension, ".jpg", true) == 0 || string.Compare(file.Extension, ".jpeg", true) == 0)
						{
							ListViewItem item = new ListViewItem(Path.GetFileNameWithoutExtension(file.FullName), 1);
							item.SubItems.Add("Image");
							item.SubItems.Add(file.Extension);
							listView1.Items.Add(item);
						}
					}
				}
			}
			catch (Exception ex)
			{
				ValrovexUIHelper.MsgBoxError(ex.Message);
			}
		}

		private void listView1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The old preview bitmap is disposed before the new one is built; any load error is
			// shown and leaves the preview empty.
			try
			{
				if (imgPreview.Image != null)
				{
					imgPreview.Image.Dispose();
					imgPreview.Image = null;
				}

				bool previewShown = false;
				if (listView1.SelectedItems.Count >= 1)
				{
					ListViewItem item = listView1.SelectedItems[0];
					if (item.SubItems[1].Text == "Image")
					{
						// The full file is read on each selection change, just to build the
						// preview.
						Image<Bgr, byte> img = new Image<Bgr, byte>(Path.Combine(_curFolder, item.Text + item.SubItems[2].Text));
						// The preview is always scaled so its longer side is 600 px, which
						// enlarges small images.
						double scale = 600d / Math.Max(img.Width, img.Height);
						Image<Bgr, byte> resized = img.Resize(scale, INTER.CV_INTER_CUBIC);
						img.Dispose();
						imgPreview.Image = resized.ToBitmap();
						resized.Dispose();
						previewShown = true;
					}
				}
				if (!previewShown)
				{
					imgPreview.Image = null;
				}
			}
			catch (Exception ex)
			{
				ValrovexUIHelper.MsgBoxError(ex.Message);
			}
		}

		private void listView1_DoubleClick(object sender, EventArgs e)
		{
			if (listView1.SelectedItems.Count < 1)
				return;

			ListViewItem item = listView1.SelectedItems[0];
			if (item.SubItems[1].Text == "Image")
				return;

			if (item.SubItems[1].Text == _Drives)
			{
				_curFolder = "";
				LoadFolderItems(_Drives);
				ShowCurFolderNameParts();
				return;
			}

			// For a drive item while drives are listed, Path.Combine("", "C:\") gives "C:\"; for a
			// folder it appends the subfolder name.
			_curFolder = Path.Combine(_curFolder, item.Text);
			LoadFolderItems(_curFolder);
			ShowCurFolderNameParts();
		}

		private void listView1_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Space)
			{
				// The form, with KeyPreview on, still gets Space in KeyUp and drives the capture
				// flow from it.
				e.Handled = e.SuppressKeyPress = true;
			}
		}

		private void ShowCurFolderNameParts()
		{
			// Builds one link per path segment after the drives link. For example, "C:\Photos"
			// gives the text "[Storage] C:\Photos", a link at 0 of length 9, "C:" at 10 and
			// "Photos" at 13. Their descriptions are "C:\" and "C:\Photos\", which
			// FolderPart_LinkClicked loads.
			string[] parts = _curFolder.Split('\\');
			FolderPart.Text = _Drives + " " + _curFolder;
			FolderPart.Links.Clear();

			int pos = _Drives.Length;
			FolderPart.Links.Add(0, pos, _Drives);
			FolderPart.Links[0].Description = _Drives;
			pos++;

			string path = "";
			for (int i = 0; i < parts.Length; i++)
			{
				FolderPart.Links.Add(pos, parts[i].Length, parts[i]);
				pos += parts[i].Length + 1;
				path = path + parts[i] + "\\";
				FolderPart.Links[i + 1].Description = path;
			}
		}

		private void FolderPart_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Each link's Description holds the full path up to that segment, or the drives
			// pseudo-name for the first link.
			_curFolder = e.Link.Description;
			LoadFolderItems(_curFolder);
			// The drives pseudo-folder is not a real path, so the current folder is emptied and
			// later Path.Combine calls start from the drive name.
			if (_curFolder == _Drives)
			{
				_curFolder = "";
			}
			ShowCurFolderNameParts();
		}

		private string getSelectedFileImageName()
		{
			// Returns null with no selection or when the selected item is not an image.
			string fileName = null;
			if (listView1.SelectedItems.Count >= 1)
			{
				ListViewItem item = listView1.SelectedItems[0];
				if (item.SubItems[1].Text == "Image")
				{
					fileName = Path.Combine(_curFolder, item.Text + item.SubItems[2].Text);
				}
			}
			return fileName;
		}

		private void SelectNextImageFile()
		{
			if (listView1.SelectedItems.Count < 1)
				return;

			int idx = listView1.SelectedIndices[0];
			// The current item is deselected first; if no Image item follows, nothing stays
			// selected.
			listView1.Items[idx].Selected = false;
			while (++idx < listView1.Items.Count)
			{
				if (listView1.Items[idx].SubItems[1].Text == "Image")
				{
					listView1.Items[idx].Selected = true;
					listView1.Select();
					return;
				}
			}
		}
		#endregion

		#region Type of pictures
		private void TypeOfPictures_Click(object sender, EventArgs e)
		{
			// Anything other than the first two buttons counts as sets.
			if (rbExistingScans.Checked)
			{
				_typeOfPicture = PhotoImportType.ExistingScans;
			}
			else if (rbIndividual.Checked)
			{
				_typeOfPicture = PhotoImportType.IndividualPictures;
			}
			else
			{
				_typeOfPicture = PhotoImportType.PicturesOfSets;
			}

			// The choice is saved at once and then applied to the current card.
			_mcScan.km.Ini.Write("Photo", "LastImportType", _typeOfPicture.ToString());
			_mcScan.km.Ini.Save();
			switchTypeOfPicture();
		}

		private void LoadTypeOfPicture()
		{
			string lastType = _mcScan.km.Ini.Read("Photo", "LastImportType");
			PhotoImportType type;
			// An empty or unparseable value keeps the designer's rbIndividual checked and leaves
			// _typeOfPicture at its default.
			if (!string.IsNullOrEmpty(lastType) && Enum.TryParse<PhotoImportType>(lastType, out type))
			{
				_typeOfPicture = type;
				switch (_typeOfPicture)
				{
				case PhotoImportType.ExistingScans:
					rbExistingScans.Checked = true;
					break;
				case PhotoImportType.IndividualPictures:
					rbIndividual.Checked = true;
					break;
				case PhotoImportType.PicturesOfSets:
					rbSets.Checked = true;
					break;
				}
			}
		}

		private void switchTypeOfPicture()
		{
			// Applies the current mode to both sides of the current card and rebuilds each present
			// side's tile from its file; with no current card it does nothing.
			if (!pim.photoCards.ContainsKey(_curImgIdx))
				return;

			PhotoCard pc = pim.photoCards[_curImgIdx];
			pc.RectoImportType = _typeOfPicture;
			pc.VersoImportType = _typeOfPicture;

			if (pc.card.recto != null)
			{
				Image<Bgr, byte> orig = new Image<Bgr, byte>(pc.card.recto.fileName);
				Image<Bgr, byte> img = pim.GetImage(_typeOfPicture, pc, true, orig);
				orig.Dispose();
				cpMan.setImage(true, _curImgIdx, img, false);
				img.Dispose();
			}
			if (pc.card.verso != null)
			{
				Image<Bgr, byte> orig = new Image<Bgr, byte>(pc.card.verso.fileName);
				Image<Bgr, byte> img = pim.GetImage(_typeOfPicture, pc, false, orig);
				orig.Dispose();
				cpMan.setImage(false, _curImgIdx, img, false);
				img.Dispose();
			}
		}
		#endregion

		#region Scan
		private void btnScanRecto_Click(object sender, EventArgs e)
		{
			// Cleared by UpdateResultsInfos when the section is full; a save frees it again.
			if (!_canAddCards)
			{
				ValrovexUIHelper.MsgBoxWarn(_lm.GetAppText("MaxCardsSave"));
				return;
			}

			_currentImgFile = getSelectedFileImageName();
			if (string.IsNullOrEmpty(_currentImgFile))
				return;

			// A tile is added before the file is read, so if the load fails the tile remains
			// without images.
			_curImgIdx = cpMan.addCard(CardPanelManager.CPManMode.Photo);
			Image<Bgr, byte> img = AddSelectedImageToImgControl(imageBoxRecto, _currentImgFile);
			if (img != null)
			{
				HandleImageImport(true, img);
				img.Dispose();
				SelectNextImageFile();
				ScanButtonsAdjust();
				UpdateResultsInfos();
			}
		}

		private void btnScanVerso_Click(object sender, EventArgs e)
		{
			// No tile is added here; the verso joins the card at _curImgIdx left by the preceding
			// recto, and ScanButtonsAdjust shows this button only once a recto exists.
			_currentImgFile = getSelectedFileImageName();
			if (string.IsNullOrEmpty(_currentImgFile))
				return;

			Image<Bgr, byte> img = AddSelectedImageToImgControl(imageBoxVerso, _currentImgFile);
			if (img != null)
			{
				HandleImageImport(false, img);
				img.Dispose();
				SelectNextImageFile();
				ScanButtonsAdjust();
				UpdateResultsInfos();
			}
		}

		private Image<Bgr, byte> AddSelectedImageToImgControl(ImageBox imgBox, string filename)
		{
			Image<Bgr, byte> img = null;
			// The box's old bitmap is disposed first, even when the new load then fails.
			if (imgBox.Image != null)
			{
				imgBox.Image.Dispose();
			}

			bool loaded = false;
			try
			{
				if (!string.IsNullOrEmpty(filename))
				{
					img = new Image<Bgr, byte>(filename);
					// The working image is shown at 1000 px on its longer side. For example,
					// 4000x3000 gives a scale of 0.25 and shows 1000x750. The full-size image is
					// returned to the caller, who disposes it.
					_curImgScale = 1000d / Math.Max(img.Width, img.Height);
					Image<Bgr, byte> resized = img.Resize(_curImgScale, INTER.CV_INTER_CUBIC);
					imgBox.Image = resized.ToBitmap();
					resized.Dispose();
					loaded = true;

					// imgBox.Parent is the side's KActionPanel, whose title becomes the side name
					// plus the file name.
					imgBox.Parent.Text = _lm.GetCommonText(imgBox == imageBoxRecto ? "Recto" : "Verso") + " " + Path.GetFileNameWithoutExtension(filename);
					imgBox.SizeMode = ImageBoxSizeMode.Stretch;
					imgBox.AutoPan = true;
					imgBox.SizeMode = ImageBoxSizeMode.Normal;
				}
			}
			catch (Exception ex)
			{
				log.Error("AddSelectedImageToImgControl", ex);
			}

			// On a null name or a load failure (logged), the box is emptied and the title falls
			// back to the bare side name.
			if (!loaded)
			{
				imgBox.Image = null;
				imgBox.Parent.Text = _lm.GetCommonText(imgBox == imageBoxRecto ? "Recto" : "Verso");
			}
			return img;
		}

		private void HandleImageImport(bool recto, Image<Bgr, byte> fullimg)
		{
			// Dispatches on _typeOfPicture; each handler records the file on the card at
			// _curImgIdx and refreshes its tile, and any other mode value does nothing.
			if (_typeOfPicture == PhotoImportType.PicturesOfSets)
			{
				HandleSets(recto, fullimg);
				return;
			}
			if (_typeOfPicture == PhotoImportType.ExistingScans)
			{
				HandleExistingScans(recto, true, fullimg);
				return;
			}
			if (_typeOfPicture == PhotoImportType.IndividualPictures)
			{
				DetectPhotoCorners(recto, fullimg);
			}
		}

		/// <summary>
		/// The card of the current tile, its side now the image file just read, at the display
		/// scale of that image and turned by the page rotation.
		/// </summary>
		private PhotoCard SetCurrentImage(bool recto, PhotoImportType type)
		{
			// Must run after AddSelectedImageToImgControl, since it reads _currentImgFile and
			// _curImgScale set by that load.
			PhotoCard pc = pim.AddCard(_curImgIdx, _mcScan.ScanSess.commonInfos, _actualGroup);
			pc.SetImportType(recto, type);
			pc.SetImage(recto, _currentImgFile, _pageRotation[recto ? 0 : 1]);
			pc.SetShowScale(recto, _curImgScale);
			pc.Borderless = chkBorderless.Checked;
			pc.CardSize = cbCardSize.Text;
			return pc;
		}

		private static Point[] WholeImageCorners(Image<Bgr, byte> img)
		{
			// Clockwise from top-left at full size; for example, a 4000x3000 image gives (0,0),
			// (4000,0), (4000,3000) and (0,3000).
			return new Point[] { new Point(0, 0), new Point(img.Width, 0), new Point(img.Width, img.Height), new Point(0, img.Height) };
		}

		/// <summary>
		/// The side's tile shows the card as it will be saved; the corner markers are redrawn.
		/// </summary>
		private void ShowPhotoResult(PhotoCard pc, bool recto, Image<Bgr, byte> fullimg)
		{
			// The processed image is disposed as soon as setImage returns; the Invalidate that
			// follows redraws the markers at the new corners.
			using (Image<Bgr, byte> img = pim.GetImage(pc.GetImportType(recto), pc, recto, fullimg))
			{
				cpMan.setImage(recto, _curImgIdx, img, false);
			}
			(recto ? imageBoxRecto : imageBoxVerso).Invalidate();
		}

		/// <summary>
		/// A photo of a set of cards is kept whole, with the number of cards it shows.
		/// </summary>
		private void HandleSets(bool recto, Image<Bgr, byte> fullimg)
		{
			PhotoCard pc = SetCurrentImage(recto, PhotoImportType.PicturesOfSets);
			// A parsed value below 1 becomes 1; for example, "5" stays 5.
			pc.CardsInSet = Math.Max(1, Valrovex.PelritixLib.Util.Parse(txtCardsInSet.Text));
			pc.card.CardsInPhoto = pc.CardsInSet;
			pc.SetCorners(recto, WholeImageCorners(fullimg));
			ShowPhotoResult(pc, recto, fullimg);
		}

		/// <summary>
		/// An existing scan of one card: a borderless scan is the card itself; else the card is
		/// found in it as in a photo, and cropped upright. With newImage false the current card's
		/// side is done again (the borderless choice changed).
		/// </summary>
		private void HandleExistingScans(bool recto, bool newImage, Image<Bgr, byte> fullimg)
		{
			// With newImage false the card must already exist; the only such caller checks
			// photoCards first.
			PhotoCard pc = newImage ? SetCurrentImage(recto, PhotoImportType.ExistingScans) : pim.photoCards[_curImgIdx];
			if (pc.Borderless)
			{
				pc.SetCorners(recto, WholeImageCorners(fullimg));
			}
			else
			{
				pim.DetectPhotoCorners(pc, recto, fullimg);
				pc.SetImportType(recto, PhotoImportType.ExistingScans);
			}
			ShowPhotoResult(pc, recto, fullimg);
		}

		/// <summary>
		/// A photo of one card: its four corners are found (the whole photo when none are), and
		/// the card is straightened from them.
		/// </summary>
		private void DetectPhotoCorners(bool recto, Image<Bgr, byte> fullimg)
		{
			PhotoCard pc = SetCurrentImage(recto, PhotoImportType.IndividualPictures);
			// The card and its file are set up before corners are detected on the full-size image.
			pim.DetectPhotoCorners(pc, recto, fullimg);
			ShowPhotoResult(pc, recto, fullimg);
		}

		private void UpdateBatchImportButtonText()
		{
			// For example, 10 cards per section and 7 tiles shows "(3)".
			int remaining = _mcScan.ScanSess.commonInfos.storeBox.cardsPerSection - cpMan.count;
			// Shown as 0 rather than negative when the panel already exceeds the section size.
			if (remaining < 0)
			{
				remaining = 0;
			}
			btnBatchImport.Text = string.Format("{0} ({1})", _lm.GetAppText("BatchLoadImage"), remaining);
		}

		private void btnAcceptPictures_Click(object sender, EventArgs e)
		{
			// Detaches the side boxes from any card, so the next recto scan adds a new tile; the
			// tiles and their data stay for saving.
			_curImgIdx = -1;
			DisposeCurrentImages();
			ScanButtonsAdjust();
			UpdateResultsInfos();
		}

		private void btnBatchImport_Click(object sender, EventArgs e)
		{
			BatchImport();
		}

		private void DisposeCurrentImages()
		{
			if (imageBoxRecto.Image != null)
			{
				imageBoxRecto.Image.Dispose();
			}
			imageBoxRecto.Image = null;

			if (imageBoxVerso.Image != null)
			{
				imageBoxVerso.Image.Dispose();
			}
			imageBoxVerso.Image = null;

			// Resets the titles that AddSelectedImageToImgControl set on the two side panels.
			kapRecto.Text = _lm.GetCommonText("Recto");
			kapVerso.Text = _lm.GetCommonText("Verso");
		}

		private void ScanButtonsAdjust()
		{
			// Every state here is derived from whether the side boxes hold an image, so this must
			// run after the boxes change.
			btnScanRecto.Visible = imageBoxRecto.Image == null;
			// Verso can be scanned only after a recto exists, and accept needs both sides.
			btnScanVerso.Visible = imageBoxRecto.Image != null && imageBoxVerso.Image == null;
			btnAcceptPictures.Enabled = imageBoxRecto.Image != null && imageBoxVerso.Image != null;
			// A side's Rescan button is shown only while that side holds an image.
			_buttonsAction[0, 0].Visible = imageBoxRecto.Image != null;
			_buttonsAction[0, 1].Visible = imageBoxVerso.Image != null;
		}
		#endregion

		#region Cards panel
		private void flowCards_MouseEnter(object sender, EventArgs e)
		{
			// Focus moves off the file list, so ProcessCmdKey sends arrow keys to the tiles.
			flowCards.Focus();
		}

		private void flowCards_Resize(object sender, EventArgs e)
		{
			flowCards.AutoScroll = false;
			if (cpMan != null)
			{
				// Sizes the thumbnails for two cards per row. AutoScroll is turned off around the
				// change so the panel does not scroll mid-resize.
				int maxSize = flowCards.Width / 2 - 40;
				cpMan.setPicturesMaxSize(new Size(maxSize, maxSize));
			}
			flowCards.AutoScroll = true;
		}
		#endregion

		#region Corners
		private void DrawCornerHandlers(Graphics g, PhotoCard pc, bool IsRecto)
		{
			Point[] corners = pc.GetCorners(IsRecto);
			ImageBox imgBox = IsRecto ? imageBoxRecto : imageBoxVerso;
			// Corners are stored in full-image pixels; multiplying by the show scale gives
			// working-image pixels, and GetOffsetPoint turns those into control coordinates for
			// the current pan and zoom.
			double scale = pc.GetShowScale(IsRecto);

			if (corners == null || imgBox.Image == null)
				return;

			Size markerSize = _markerImage.Size;
			int halfMarker = _markerImage.Size.Width / 2;
			Size scaledMarker = imgBox.GetScaledSize(_markerImage.Size);
			// Marker half-width converted from screen size back into image pixels, so the marker
			// centre sits on the corner at any zoom.
			int offset = halfMarker * markerSize.Width / scaledMarker.Width;

			Point pos = new Point();
			for (int i = 0; i < corners.Length; i++)
			{
				// For example, a corner at (2000, 800) with scale 0.25 lands at (500, 200), less
				// the offset.
				pos.X = (int)(corners[i].X * scale) - offset;
				pos.Y = (int)(corners[i].Y * scale) - offset;

				// Keeps markers for corners outside the image at the image edge so they stay
				// grabbable.
				if (pos.X < -offset)
					pos.X = -offset;
				if (pos.X > imgBox.Image.Width)
					pos.X = imgBox.Image.Width;
				if (pos.Y < -offset)
					pos.Y = -offset;
				if (pos.Y > imgBox.Image.Height)
					pos.Y = imgBox.Image.Height;

				Point drawPt = imgBox.GetOffsetPoint(pos);
				// The marker is drawn at its own pixel size, so it keeps the same size on screen
				// at any zoom.
				g.DrawImage(_markerImage, new Rectangle(drawPt, markerSize), new Rectangle(Point.Empty, _markerImage.Size), GraphicsUnit.Pixel);
			}
		}

		private void imageBoxRecto_Paint(object sender, PaintEventArgs e)
		{
			// Each box draws only the current card's markers for its own side.
			if (pim.photoCards.ContainsKey(_curImgIdx))
			{
				DrawCornerHandlers(e.Graphics, pim.photoCards[_curImgIdx], true);
			}
		}

		private void imageBoxVerso_Paint(object sender, PaintEventArgs e)
		{
			if (pim.photoCards.ContainsKey(_curImgIdx))
			{
				DrawCornerHandlers(e.Graphics, pim.photoCards[_curImgIdx], false);
			}
		}

		private void imageBoxRV_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || _viewMode != PhotoImportViewMode.Normal)
				return;

			ImageBox imgBox = (ImageBox)sender;
			// Passing true keeps the point inside the image bounds.
			Point imgPt = imgBox.PointToImage(e.Location, true);
			if (!pim.photoCards.ContainsKey(_curImgIdx))
				return;

			PhotoCard pc = pim.photoCards[_curImgIdx];
			bool isRecto = imgBox == imageBoxRecto;
			if ((isRecto ? pc.RectoCorners : pc.VersoCorners) == null)
				return;

			Size markerSize = imgBox.GetScaledSize(_markerImage.Size);
			// The hit test runs in image pixels. The point is shifted by half a marker because
			// marker rectangles start at the corner, not centred on it.
			int offset = _markerImage.Size.Width / 2 * _markerImage.Size.Width / markerSize.Width;
			// Hit rectangles are sized in image pixels to match the marker as drawn; for example,
			// a 32 px marker displayed at 16 px gives a hit square of 32 * 32 / 16 = 64 image
			// pixels.
			markerSize.Height = markerSize.Width = _markerImage.Size.Width * _markerImage.Size.Width / markerSize.Width;
			imgPt.X += offset;
			imgPt.Y += offset;

			Point[] corners = pc.GetScaledCorners(isRecto);
			for (int i = 0; i < corners.Length; i++)
			{
				Rectangle markerRect = new Rectangle(corners[i], markerSize);
				if (markerRect.Contains(imgPt))
				{
					imgPt.X -= offset;
					imgPt.Y -= offset;
					// The offset is measured after the half-marker shift is taken off again.
					_dragOffset = new Point(imgPt.X - markerRect.Location.X, imgPt.Y - markerRect.Location.Y);
					// 1 means a recto drag, -1 a verso drag, and 0 no drag. Auto-pan is disabled
					// so the drag moves the corner instead of the view.
					_isDragging = isRecto ? 1 : -1;
					_cornerDragIndex = i;
					imgBox.AutoPan = false;
					return;
				}
			}
		}

		private void imageBoxRV_MouseMove(object sender, MouseEventArgs e)
		{
			if (_viewMode != PhotoImportViewMode.Normal)
				return;

			ImageBox imgBox = (ImageBox)sender;
			bool isRecto = imgBox == imageBoxRecto;
			Point imgPt = imgBox.PointToImage(e.Location, true);
			if (!pim.photoCards.ContainsKey(_curImgIdx))
				return;

			PhotoCard pc = pim.photoCards[_curImgIdx];
			Point[] corners = pc.GetCorners(isRecto);
			double scale = pc.GetShowScale(isRecto);
			if (corners == null)
				return;

			Size markerSize = imgBox.GetScaledSize(_markerImage.Size);
			int offset = _markerImage.Size.Width / 2 * _markerImage.Size.Width / markerSize.Width;
			markerSize.Height = markerSize.Width = _markerImage.Size.Width * _markerImage.Size.Width / markerSize.Width;

			if (_isDragging != 0)
			{
				// Clamps the dragged corner to within the displayed image.
				int newX = Math.Max(-markerSize.Width / 2, imgPt.X - _dragOffset.X);
				int newY = Math.Max(-markerSize.Height / 2, imgPt.Y - _dragOffset.Y);
				if (newX > imgBox.Image.Width)
					newX = imgBox.Image.Width;
				if (newY > imgBox.Image.Height)
					newY = imgBox.Image.Height;
				if (newX < 0)
					newX = 0;
				if (newY < 0)
					newY = 0;

				// Corners are stored in full-image coordinates, so the display scale is divided
				// out.
				corners[_cornerDragIndex].X = (int)(newX / scale);
				// For example, newY 200 at scale 0.25 stores 800.
				corners[_cornerDragIndex].Y = (int)(newY / scale);
				imgBox.Invalidate();
				return;
			}

			bool overMarker = false;
			// Hover uses the same shifted hit test as MouseDown, so the cursor changes exactly
			// where a press would grab.
			imgPt.X += offset;
			imgPt.Y += offset;
			foreach (Point corner in pc.GetScaledCorners(isRecto))
			{
				Rectangle markerRect = new Rectangle(corner, markerSize);
				if (markerRect.Contains(imgPt))
				{
					overMarker = true;
					break;
				}
			}

			imgBox.Cursor = overMarker ? Cursors.SizeAll : Cursors.Default;

			string tip = overMarker ? MvCircle : "";
			if (toolTip1.GetToolTip(imgBox) != tip)
			{
				toolTip1.SetToolTip(imgBox, tip);
			}
		}

		private void imageBoxRV_MouseUp(object sender, MouseEventArgs e)
		{
			ImageBox imgBox = (ImageBox)sender;
			// Ends a drag and rebuilds the tile from the moved corners; cursor and tooltip are
			// reset on every release, drag or not.
			if (_isDragging != 0 && _viewMode == PhotoImportViewMode.Normal)
			{
				_isDragging = 0;
				imgBox.Cursor = Cursors.Default;
				imgBox.AutoPan = true;
				SetResultFromImageBox(imgBox, imgBox == imageBoxRecto);
			}
			imgBox.Cursor = Cursors.Default;
			toolTip1.SetToolTip(imgBox, "");
		}

		private void SetResultFromImageBox(ImageBox imgBox, bool IsRecto)
		{
			// Relies on the side's file name being set whenever the box holds an image.
			if (!pim.photoCards.ContainsKey(_curImgIdx) || imgBox.Image == null)
				return;

			PhotoCard pc = pim.photoCards[_curImgIdx];
			string fileName;
			if (IsRecto)
			{
				// After a drag the corners are reordered before rebuilding the cropped card, since
				// the user may have moved one corner past another.
				pc.RectoCorners = pim.ReorderCorners(pc.RectoCorners);
				fileName = pc.card.recto.fileName;
			}
			else
			{
				pc.VersoCorners = pim.ReorderCorners(pc.VersoCorners);
				fileName = pc.card.verso.fileName;
			}

			// The file is read again at full size, since the corners are in full-image pixels.
			Image<Bgr, byte> orig = new Image<Bgr, byte>(fileName);
			Image<Bgr, byte> img = pim.GetImage(pc.GetImportType(IsRecto), pc, IsRecto, orig);
			orig.Dispose();
			cpMan.setImage(IsRecto, _curImgIdx, img, false);
			img.Dispose();
		}
		#endregion

		#region Card settings
		private void txtCardsInSet_Leave(object sender, EventArgs e)
		{
			if (pim.photoCards.ContainsKey(_curImgIdx))
			{
				PhotoCard pc = pim.photoCards[_curImgIdx];
				// Only when the current card's recto is a set; the tile is not rebuilt here.
				if (pc.RectoImportType == PhotoImportType.PicturesOfSets)
				{
					// The set count is read only when focus leaves the box.
					pc.CardsInSet = Valrovex.PelritixLib.Util.Parse(txtCardsInSet.Text);
				}
			}
		}

		private void chkAdjustProportions_CheckedChanged(object sender, EventArgs e)
		{
			if (_userChange && pim.photoCards.ContainsKey(_curImgIdx))
			{
				PhotoCard pc = pim.photoCards[_curImgIdx];
				if (pc.RectoImportType == PhotoImportType.IndividualPictures)
				{
					// Turns proportion adjustment on, never off, and rebuilds both tiles with the
					// current size text.
					pc.AdjustProp = true;
					pc.CardSize = cbCardSize.Text;
					SetResultFromImageBox(imageBoxRecto, true);
					SetResultFromImageBox(imageBoxVerso, false);
				}
			}
		}

		private void cbCardSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_userChange && pim.photoCards.ContainsKey(_curImgIdx))
			{
				PhotoCard pc = pim.photoCards[_curImgIdx];
				// The size is always stored; tiles are rebuilt only when AdjustProp is on for
				// one-card photos.
				pc.CardSize = cbCardSize.Text;
				if (pc.AdjustProp && pc.RectoImportType == PhotoImportType.IndividualPictures)
				{
					SetResultFromImageBox(imageBoxRecto, true);
					SetResultFromImageBox(imageBoxVerso, false);
				}
			}
		}

		private void chkBorderless_CheckedChanged(object sender, EventArgs e)
		{
			if (pim != null && _userChange && pim.photoCards.ContainsKey(_curImgIdx))
			{
				PhotoCard pc = pim.photoCards[_curImgIdx];
				pc.Borderless = chkBorderless.Checked;
				// Only existing scans are reprocessed at once. Other types keep the flag for later
				// use.
				if (pc.RectoImportType == PhotoImportType.ExistingScans)
				{
					if (pc.card.recto != null)
					{
						// Each side is read again from its file and redone with newImage false, so
						// the card keeps its tile and its other settings.
						Image<Bgr, byte> img = new Image<Bgr, byte>(pc.card.recto.fileName);
						HandleExistingScans(true, false, img);
						img.Dispose();
					}
					if (pc.card.verso != null)
					{
						Image<Bgr, byte> img = new Image<Bgr, byte>(pc.card.verso.fileName);
						HandleExistingScans(false, false, img);
						img.Dispose();
					}
				}
			}

			// The checkbox state is persisted even when no card is selected.
			_mcScan.km.Ini.Write("Photo", "BorderLessChecked", chkBorderless.CheckState.ToString());
			_mcScan.km.Ini.Save();
		}

		private void LoadBorderlessCheckboxState()
		{
			string savedState = _mcScan.km.Ini.Read("Photo", "BorderLessChecked");
			CheckState state;
			if (!string.IsNullOrEmpty(savedState) && Enum.TryParse<CheckState>(savedState, out state))
			{
				// An empty or unparseable value keeps the designer state, which is unchecked.
				chkBorderless.CheckState = state;
			}
		}
		#endregion

		#region Common infos and storage
		private void btnInfos_Click(object sender, EventArgs e)
		{
			CardCommon frm = new CardCommon(_mcScan) { CommonCard = _mcScan.ScanSess.commonInfos };
			// Read before the dialog opens, so a category change can be detected afterwards.
			string previousCategory = _mcScan.ScanSess.commonInfos.category;

			if (frm.ShowDialog() == DialogResult.OK)
			{
				_actualGroup = new GroupOfCards();
				_actualGroup.type = "PIC";
				_actualGroup.SetDocumentationLevel(_mcScan.ScanSess.commonInfos);
				UpdateCardCommonInfoText();
				// The new group replaces _actualGroup for later cards and is handed to pim.
				pim.UpdateGroup(_actualGroup);

				// A new category saves the current box and switches to the last box used for that
				// category.
				if (previousCategory != _mcScan.ScanSess.commonInfos.category)
				{
					_mcScan.ScanSess.SaveLastStorageBox();
					string categoryCode = _mcScan.km.Categs.GetCodeFromName(_mcScan.ScanSess.commonInfos.category);
					_mcScan.ScanSess.SelectLastStorageBoxFromCategory(categoryCode);
				}
				UpdateStorageBoxInfos();
			}
			// Disposed whether or not OK was pressed.
			frm.Dispose();
		}

		private void UpdateCardCommonInfoText()
		{
			string text;
			// A non-empty fowardInfo shows the category plus the QR decoder's description of it;
			// otherwise the common infos' "Common" text is shown.
			if (_actualGroup != null && !string.IsNullOrEmpty(_actualGroup.fowardInfo))
			{
				text = _mcScan.ScanSess.commonInfos.category + " " + _mcScan.QRDecoder.QRCodeDescription(_actualGroup.fowardInfo);
			}
			else
			{
				text = _mcScan.ScanSess.commonInfos.ToString("Common");
			}
			lbCommonInfos.Text = text;
		}

		private void btnLocation_Click(object sender, EventArgs e)
		{
			EditStorageBoxInfos();
		}

		private void linkStorageBox_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			EditStorageBoxInfos();
		}

		private void EditStorageBoxInfos()
		{
			// The dialog gets the session's storeBox; only OK refreshes the labels.
			FrmStorageBox frm = new FrmStorageBox(_mcScan.ScanSess.commonInfos.storeBox);
			if (frm.ShowDialog() == DialogResult.OK)
			{
				UpdateStorageBoxInfos();
			}
			frm.Dispose();
		}

		private void UpdateStorageBoxInfos()
		{
			linkStorageBox.Text = _mcScan.ScanSess.commonInfos.storeBox.ToString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT);
			// Shows the box position plus the cards captured so far, so the user sees where the
			// next card would go.
			lbCurSectionCardCnt.Text = "(" + (_mcScan.ScanSess.commonInfos.storeBox.position + pim.RectoVersoCount).ToString() + ")";
			UpdateResultsInfos();
		}
		#endregion

		#region Save
		private void btnSave_Click(object sender, EventArgs e)
		{
			// The first save records that the photo save action has been used.
			if (_mcScan.km.Ini.ReadInt(ResNames.I_ACTION, "PhotoSave", 0) == 0)
			{
				_mcScan.km.Ini.Write(ResNames.I_ACTION, "PhotoSave", "1");
				_mcScan.km.Ini.Save();
			}

			ValrovexUIHelper.ShowWork();
			bool saved = pim.SaveCards();
			ValrovexUIHelper.WorkDone();

			// A false result leaves the tiles, data and side boxes as they were.
			if (saved)
			{
				// Clears the panel, detaches the boxes and resets pim before the labels are
				// redrawn.
				cpMan.clear(false);
				_curImgIdx = -1;
				DisposeCurrentImages();
				ScanButtonsAdjust();
				pim.Reset();

				// A full section after saving moves to the next location.
				if (_mcScan.ScanSess.commonInfos.storeBox.position >= _mcScan.ScanSess.commonInfos.storeBox.cardsPerSection)
				{
					_mcScan.ScanSess.commonInfos.storeBox.Increment();
				}

				UpdateStorageBoxInfos();
				UpdateResultsInfos();
				ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("CardSaved"));
				listView1.Focus();
			}
		}

		/// <summary>
		/// Recomputes the status text, Save button, results title, section count and batch button
		/// from cpMan.count, pim.RectoVersoCount and the storage box; called after each change to
		/// tiles or images.
		/// </summary>
		private void UpdateResultsInfos()
		{
			_canAddCards = true;
			if (cpMan.count == 0)
			{
				// An empty panel shows the start hint and keeps Save disabled.
				txtSaveStatus.Text = _lm.GetAppText("SelImgClickCam");
				btnSave.Enabled = false;
				kapCards.Text = _lm.GetAppText("Results");
			}
			else
			{
				// The plural key is used only for a count above 1.
				kapCards.Text = _lm.GetAppText("Results") + " " + cpMan.count.ToString() + " " + _lm.GetCommonText(cpMan.count > 1 ? "Cards" : "Card");

				// Save is allowed only when every card in the panel has its images.
				if (pim.RectoVersoCount == cpMan.count)
				{
					txtSaveStatus.Text = string.Format(_lm.GetAppText("Rdy2Save"), cpMan.count);
					btnSave.Enabled = true;

					// When the section fills, Save blinks and new recto scans are refused until a
					// save.
					if (_mcScan.ScanSess.commonInfos.storeBox.position + cpMan.count >= _mcScan.ScanSess.commonInfos.storeBox.cardsPerSection)
					{
						txtSaveStatus.Text = _lm.GetAppText("MaxCardsSave");
						timer2.Interval = 100;
						timer2.Tag = 30;
						timer2.Enabled = true;
						_canAddCards = false;
					}
				}
				else
				{
					// The message gets the number of tiles still missing images.
					txtSaveStatus.Text = string.Format(_lm.GetAppText("ImgMissing"), cpMan.count - pim.RectoVersoCount);
					btnSave.Enabled = false;
				}
			}

			lbCurSectionCardCnt.Text = "(" + (_mcScan.ScanSess.commonInfos.storeBox.position + cpMan.count).ToString() + ")";
			UpdateBatchImportButtonText();
		}
		#endregion

		#region Designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
				// The card panel manager is disposed together with the designer components.
				cpMan.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: the file list and preview on top, the type panel above side-by-side
		/// recto and verso boxes, the info, storage and save panels below them, and the card tiles
		/// in the right column; the event handlers above are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(PhotoImport));
			splitContainer1 = new SplitContainer();
			kapFiles = new KActionPanel();
			splitContainer3 = new SplitContainer();
			listView1 = new ListView();
			imgPreview = new ImageBox();
			splitContainer2 = new SplitContainer();
			tableLayoutPanel1 = new TableLayoutPanel();
			kapRecto = new KActionPanel();
			btnScanRecto = new Button();
			imageBoxRecto = new ImageBox();
			pnlTypeCards = new Panel();
			chkBorderless = new CheckBox();
			btnAcceptPictures = new Button();
			FolderPart = new LinkLabel();
			txtCardsInSet = new TextBox();
			lblCardSize = new Label();
			cbCardSize = new ComboBox();
			rbExistingScans = new RadioButton();
			rbSets = new RadioButton();
			rbIndividual = new RadioButton();
			lblHelp = new Label();
			kapVerso = new KActionPanel();
			btnScanVerso = new Button();
			imageBoxVerso = new ImageBox();
			tlpBottom = new TableLayoutPanel();
			pnlSave = new Panel();
			btnSave = new Button();
			txtSaveStatus = new TextBox();
			pnlBox = new Panel();
			lbCurSectionCardCnt = new Label();
			btnLocation = new Button();
			linkStorageBox = new LinkLabel();
			lbPlaceCards = new Label();
			pnlInfo = new Panel();
			lbCommonInfos = new Label();
			btnInfos = new Button();
			kapCards = new KActionPanel();
			flowCards = new FlowLayoutPanel();
			imageList1 = new ImageList(components);
			toolTip1 = new ToolTip(components);
			timer1 = new Timer(components);
			timer2 = new Timer(components);
			btnBatchImport = new Button();
			((ISupportInitialize)splitContainer1).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			kapFiles.SuspendLayout();
			((ISupportInitialize)splitContainer3).BeginInit();
			splitContainer3.Panel1.SuspendLayout();
			splitContainer3.Panel2.SuspendLayout();
			splitContainer3.SuspendLayout();
			((ISupportInitialize)splitContainer2).BeginInit();
			splitContainer2.Panel1.SuspendLayout();
			splitContainer2.Panel2.SuspendLayout();
			splitContainer2.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			kapRecto.SuspendLayout();
			pnlTypeCards.SuspendLayout();
			kapVerso.SuspendLayout();
			tlpBottom.SuspendLayout();
			pnlSave.SuspendLayout();
			pnlBox.SuspendLayout();
			pnlInfo.SuspendLayout();
			kapCards.SuspendLayout();
			SuspendLayout();
			// 
			// splitContainer1
			// 
			splitContainer1.Dock = DockStyle.Fill;
			splitContainer1.Location = new Point(0, 0);
			splitContainer1.Name = "splitContainer1";
			splitContainer1.Orientation = Orientation.Horizontal;
			splitContainer1.Panel1.Controls.Add(kapFiles);
			splitContainer1.Panel1MinSize = 100;
			splitContainer1.Panel2.Controls.Add(splitContainer2);
			splitContainer1.Panel2MinSize = 300;
			splitContainer1.Size = new Size(1238, 729);
			splitContainer1.SplitterDistance = 180;
			splitContainer1.TabIndex = 0;
			// 
			// kapFiles
			// 
			kapFiles.Controls.Add(splitContainer3);
			kapFiles.Dock = DockStyle.Fill;
			kapFiles.LabelHeight = 25;
			kapFiles.Location = new Point(0, 0);
			kapFiles.Name = "kapFiles";
			kapFiles.Size = new Size(1238, 180);
			kapFiles.TabIndex = 0;
			kapFiles.Text = "c";
			// 
			// splitContainer3
			// 
			splitContainer3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			splitContainer3.Location = new Point(0, 26);
			splitContainer3.Name = "splitContainer3";
			splitContainer3.Panel1.Controls.Add(listView1);
			splitContainer3.Panel1MinSize = 400;
			splitContainer3.Panel2.Controls.Add(imgPreview);
			splitContainer3.Panel2MinSize = 200;
			splitContainer3.Size = new Size(1238, 155);
			splitContainer3.SplitterDistance = 1000;
			splitContainer3.TabIndex = 28;
			// 
			// listView1
			// 
			listView1.Dock = DockStyle.Fill;
			listView1.HideSelection = false;
			listView1.Location = new Point(0, 0);
			listView1.MultiSelect = false;
			listView1.Name = "listView1";
			listView1.Size = new Size(1000, 155);
			listView1.TabIndex = 26;
			listView1.UseCompatibleStateImageBehavior = false;
			listView1.View = View.List;
			listView1.SelectedIndexChanged += new EventHandler(listView1_SelectedIndexChanged);
			listView1.DoubleClick += new EventHandler(listView1_DoubleClick);
			listView1.KeyDown += new KeyEventHandler(listView1_KeyDown);
			// 
			// imgPreview
			// 
			imgPreview.Dock = DockStyle.Fill;
			imgPreview.Location = new Point(0, 0);
			imgPreview.Name = "imgPreview";
			imgPreview.Size = new Size(234, 155);
			imgPreview.SizeMode = ImageBoxSizeMode.Stretch;
			imgPreview.TabIndex = 27;
			imgPreview.TextDisplayMode = ImageBoxGridDisplayMode.None;
			// 
			// splitContainer2
			// 
			splitContainer2.Dock = DockStyle.Fill;
			splitContainer2.Location = new Point(0, 0);
			splitContainer2.Name = "splitContainer2";
			splitContainer2.Panel1.Controls.Add(tableLayoutPanel1);
			splitContainer2.Panel1MinSize = 300;
			splitContainer2.Panel2.Controls.Add(kapCards);
			splitContainer2.Panel2MinSize = 150;
			splitContainer2.Size = new Size(1238, 545);
			splitContainer2.SplitterDistance = 875;
			splitContainer2.TabIndex = 0;
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.ColumnCount = 2;
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			tableLayoutPanel1.Controls.Add(kapRecto, 0, 1);
			tableLayoutPanel1.Controls.Add(pnlTypeCards, 0, 0);
			tableLayoutPanel1.Controls.Add(kapVerso, 1, 1);
			tableLayoutPanel1.Controls.Add(tlpBottom, 0, 2);
			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.Location = new Point(0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.RowCount = 3;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 64f));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 53f));
			tableLayoutPanel1.Size = new Size(875, 545);
			tableLayoutPanel1.TabIndex = 0;
			// 
			// kapRecto
			// 
			kapRecto.BorderStyle = BorderStyle.FixedSingle;
			kapRecto.Controls.Add(btnScanRecto);
			kapRecto.Controls.Add(imageBoxRecto);
			kapRecto.Dock = DockStyle.Fill;
			kapRecto.LabelHeight = 26;
			kapRecto.Location = new Point(3, 67);
			kapRecto.Name = "kapRecto";
			kapRecto.Size = new Size(431, 422);
			kapRecto.TabIndex = 22;
			kapRecto.TabStop = false;
			kapRecto.Text = "#Recto";
			// 
			// btnScanRecto
			// 
			btnScanRecto.Anchor = AnchorStyles.None;
			btnScanRecto.AutoSize = true;
			btnScanRecto.BackColor = Color.DarkOrange;
			btnScanRecto.Cursor = Cursors.Hand;
			btnScanRecto.FlatAppearance.BorderColor = Color.Black;
			btnScanRecto.FlatAppearance.MouseDownBackColor = Color.PeachPuff;
			btnScanRecto.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 64, 0);
			btnScanRecto.FlatStyle = FlatStyle.Flat;
			btnScanRecto.Font = CreateCustomFont(48f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			btnScanRecto.ForeColor = Color.White;
			btnScanRecto.Location = new Point(160, 181);
			btnScanRecto.Name = "btnScanRecto";
			btnScanRecto.Size = new Size(111, 103);
			btnScanRecto.TabIndex = 27;
			btnScanRecto.Text = "\uF030";
			btnScanRecto.UseVisualStyleBackColor = false;
			btnScanRecto.Click += new EventHandler(btnScanRecto_Click);
			// 
			// imageBoxRecto
			// 
			imageBoxRecto.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			imageBoxRecto.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			imageBoxRecto.ForeColor = Color.Red;
			imageBoxRecto.Location = new Point(0, 26);
			imageBoxRecto.Margin = new Padding(0);
			imageBoxRecto.Name = "imageBoxRecto";
			imageBoxRecto.Size = new Size(429, 395);
			imageBoxRecto.TabIndex = 26;
			imageBoxRecto.Paint += new PaintEventHandler(imageBoxRecto_Paint);
			imageBoxRecto.MouseDown += new MouseEventHandler(imageBoxRV_MouseDown);
			imageBoxRecto.MouseMove += new MouseEventHandler(imageBoxRV_MouseMove);
			imageBoxRecto.MouseUp += new MouseEventHandler(imageBoxRV_MouseUp);
			// 
			// pnlTypeCards
			// 
			pnlTypeCards.BackColor = Color.DarkOrange;
			tableLayoutPanel1.SetColumnSpan(pnlTypeCards, 2);
			pnlTypeCards.Controls.Add(chkBorderless);
			pnlTypeCards.Controls.Add(btnAcceptPictures);
			pnlTypeCards.Controls.Add(FolderPart);
			pnlTypeCards.Controls.Add(txtCardsInSet);
			pnlTypeCards.Controls.Add(lblCardSize);
			pnlTypeCards.Controls.Add(cbCardSize);
			pnlTypeCards.Controls.Add(btnBatchImport);
			pnlTypeCards.Controls.Add(rbExistingScans);
			pnlTypeCards.Controls.Add(rbSets);
			pnlTypeCards.Controls.Add(rbIndividual);
			pnlTypeCards.Controls.Add(lblHelp);
			pnlTypeCards.Dock = DockStyle.Fill;
			pnlTypeCards.Location = new Point(3, 3);
			pnlTypeCards.Name = "pnlTypeCards";
			pnlTypeCards.Size = new Size(869, 58);
			pnlTypeCards.TabIndex = 25;
			// 
			// chkBorderless
			// 
			chkBorderless.AutoSize = true;
			chkBorderless.BackColor = Color.Transparent;
			chkBorderless.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			chkBorderless.ForeColor = Color.White;
			chkBorderless.Location = new Point(456, 38);
			chkBorderless.Name = "chkBorderless";
			chkBorderless.Size = new Size(97, 19);
			chkBorderless.TabIndex = 31;
			chkBorderless.Text = "@Borderless";
			chkBorderless.UseVisualStyleBackColor = false;
			chkBorderless.CheckedChanged += new EventHandler(chkBorderless_CheckedChanged);
			// 
			// btnAcceptPictures
			// 
			btnAcceptPictures.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			btnAcceptPictures.BackColor = Color.DarkOrange;
			btnAcceptPictures.Cursor = Cursors.Hand;
			btnAcceptPictures.Enabled = false;
			btnAcceptPictures.FlatAppearance.BorderColor = Color.Black;
			btnAcceptPictures.FlatAppearance.MouseDownBackColor = Color.PeachPuff;
			btnAcceptPictures.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 64, 0);
			btnAcceptPictures.FlatStyle = FlatStyle.Flat;
			btnAcceptPictures.Font = CreateCustomFont(27.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			btnAcceptPictures.ForeColor = Color.White;
			btnAcceptPictures.Location = new Point(809, 3);
			btnAcceptPictures.Name = "btnAcceptPictures";
			btnAcceptPictures.Size = new Size(57, 52);
			btnAcceptPictures.TabIndex = 29;
			btnAcceptPictures.Text = "\uF055";
			btnAcceptPictures.TextAlign = ContentAlignment.MiddleLeft;
			toolTip1.SetToolTip(btnAcceptPictures, "Import another card (or set of cards)");
			btnAcceptPictures.UseVisualStyleBackColor = false;
			btnAcceptPictures.Click += new EventHandler(btnAcceptPictures_Click);
			// 
			// FolderPart
			// 
			FolderPart.AutoSize = true;
			FolderPart.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			FolderPart.ForeColor = Color.White;
			FolderPart.LinkBehavior = LinkBehavior.AlwaysUnderline;
			FolderPart.LinkColor = Color.White;
			FolderPart.Location = new Point(674, 4);
			FolderPart.Name = "FolderPart";
			FolderPart.Size = new Size(95, 20);
			FolderPart.TabIndex = 0;
			FolderPart.TabStop = true;
			FolderPart.Text = "Folder\\Parts";
			FolderPart.VisitedLinkColor = Color.White;
			FolderPart.LinkClicked += new LinkLabelLinkClickedEventHandler(FolderPart_LinkClicked);
			// 
			// txtCardsInSet
			// 
			txtCardsInSet.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			txtCardsInSet.Location = new Point(381, 11);
			txtCardsInSet.MaxLength = 4;
			txtCardsInSet.Name = "txtCardsInSet";
			txtCardsInSet.Size = new Size(41, 24);
			txtCardsInSet.TabIndex = 6;
			txtCardsInSet.Text = "5";
			txtCardsInSet.TextAlign = HorizontalAlignment.Center;
			txtCardsInSet.Leave += new EventHandler(txtCardsInSet_Leave);
			// 
			// lblCardSize
			// 
			lblCardSize.AutoSize = true;
			lblCardSize.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			lblCardSize.ForeColor = Color.White;
			lblCardSize.Location = new Point(568, 4);
			lblCardSize.Name = "lblCardSize";
			lblCardSize.Size = new Size(65, 15);
			lblCardSize.TabIndex = 5;
			lblCardSize.Text = "@CardsSz";
			// 
			// cbCardSize
			// 
			cbCardSize.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cbCardSize.DropDownStyle = ComboBoxStyle.DropDownList;
			cbCardSize.DropDownWidth = 200;
			cbCardSize.FlatStyle = FlatStyle.Flat;
			cbCardSize.FormattingEnabled = true;
			cbCardSize.Location = new Point(569, 21);
			cbCardSize.MaximumSize = new Size(200, 0);
			cbCardSize.Name = "cbCardSize";
			cbCardSize.Size = new Size(200, 21);
			cbCardSize.TabIndex = 4;
			cbCardSize.SelectedIndexChanged += new EventHandler(cbCardSize_SelectedIndexChanged);
			// 
			// btnBatchImport
			// 
			btnBatchImport.BackColor = Color.DarkOrange;
			btnBatchImport.Cursor = Cursors.Hand;
			btnBatchImport.FlatAppearance.BorderColor = Color.DarkOrange;
			btnBatchImport.FlatAppearance.MouseDownBackColor = Color.PeachPuff;
			btnBatchImport.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 64, 0);
			btnBatchImport.FlatStyle = FlatStyle.Flat;
			btnBatchImport.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			btnBatchImport.ForeColor = Color.White;
			btnBatchImport.Location = new Point(780, 8);
			btnBatchImport.Name = "btnBatchImport";
			btnBatchImport.Size = new Size(200, 42);
			btnBatchImport.TabIndex = 32;
			btnBatchImport.Text = "@BatchLoadImage (0)";
			btnBatchImport.UseVisualStyleBackColor = false;
			btnBatchImport.Click += new EventHandler(btnBatchImport_Click);
			btnBatchImport.Visible = true;
			btnBatchImport.BringToFront();
			btnBatchImport.FlatAppearance.BorderColor = Color.White;
			btnBatchImport.FlatAppearance.BorderSize = 4;
			btnBatchImport.FlatAppearance.CheckedBackColor = Color.DarkRed;
			// 
			// rbExistingScans
			// 
			rbExistingScans.Appearance = Appearance.Button;
			rbExistingScans.FlatAppearance.BorderSize = 4;
			rbExistingScans.FlatAppearance.CheckedBackColor = Color.DarkRed;
			rbExistingScans.FlatStyle = FlatStyle.Flat;
			rbExistingScans.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			rbExistingScans.ForeColor = Color.White;
			rbExistingScans.Location = new Point(438, 5);
			rbExistingScans.Name = "rbExistingScans";
			rbExistingScans.Size = new Size(122, 37);
			rbExistingScans.TabIndex = 3;
			rbExistingScans.Text = "@Scans";
			rbExistingScans.TextAlign = ContentAlignment.TopLeft;
			rbExistingScans.UseVisualStyleBackColor = true;
			rbExistingScans.Click += new EventHandler(TypeOfPictures_Click);
			// 
			// rbSets
			// 
			rbSets.Appearance = Appearance.Button;
			rbSets.FlatAppearance.BorderSize = 4;
			rbSets.FlatAppearance.CheckedBackColor = Color.DarkRed;
			rbSets.FlatStyle = FlatStyle.Flat;
			rbSets.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			rbSets.ForeColor = Color.White;
			rbSets.Location = new Point(231, 5);
			rbSets.Name = "rbSets";
			rbSets.Size = new Size(200, 37);
			rbSets.TabIndex = 2;
			rbSets.Text = "@SetQty";
			rbSets.TextAlign = ContentAlignment.TopLeft;
			rbSets.UseVisualStyleBackColor = true;
			rbSets.Click += new EventHandler(TypeOfPictures_Click);
			// 
			// rbIndividual
			// 
			rbIndividual.Appearance = Appearance.Button;
			rbIndividual.Checked = true;
			rbIndividual.FlatAppearance.BorderSize = 4;
			rbIndividual.FlatAppearance.CheckedBackColor = Color.DarkRed;
			rbIndividual.FlatStyle = FlatStyle.Flat;
			rbIndividual.Font = new Font("Microsoft Sans Serif", 11.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			rbIndividual.ForeColor = Color.White;
			rbIndividual.Location = new Point(45, 5);
			rbIndividual.Name = "rbIndividual";
			rbIndividual.Size = new Size(181, 37);
			rbIndividual.TabIndex = 1;
			rbIndividual.TabStop = true;
			rbIndividual.Text = "@CardPhoto";
			rbIndividual.TextAlign = ContentAlignment.TopLeft;
			rbIndividual.UseVisualStyleBackColor = true;
			rbIndividual.Click += new EventHandler(TypeOfPictures_Click);
			// 
			// lblHelp
			// 
			lblHelp.Font = CreateCustomFont(27.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			lblHelp.ForeColor = Color.White;
			lblHelp.Location = new Point(-1, 4);
			lblHelp.Name = "lblHelp";
			lblHelp.Size = new Size(45, 38);
			lblHelp.TabIndex = 0;
			lblHelp.Text = "\uF059";
			lblHelp.Click += new EventHandler(lblHelp_Click);
			// 
			// kapVerso
			// 
			kapVerso.BorderStyle = BorderStyle.FixedSingle;
			kapVerso.Controls.Add(btnScanVerso);
			kapVerso.Controls.Add(imageBoxVerso);
			kapVerso.Dock = DockStyle.Fill;
			kapVerso.LabelHeight = 26;
			kapVerso.Location = new Point(440, 67);
			kapVerso.Name = "kapVerso";
			kapVerso.Size = new Size(432, 422);
			kapVerso.TabIndex = 23;
			kapVerso.TabStop = false;
			kapVerso.Text = "#Verso";
			// 
			// btnScanVerso
			// 
			btnScanVerso.Anchor = AnchorStyles.None;
			btnScanVerso.AutoSize = true;
			btnScanVerso.BackColor = Color.DarkOrange;
			btnScanVerso.Cursor = Cursors.Hand;
			btnScanVerso.FlatAppearance.BorderColor = Color.Black;
			btnScanVerso.FlatAppearance.MouseDownBackColor = Color.PeachPuff;
			btnScanVerso.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 64, 0);
			btnScanVerso.FlatStyle = FlatStyle.Flat;
			btnScanVerso.Font = CreateCustomFont(48f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			btnScanVerso.ForeColor = Color.White;
			btnScanVerso.Location = new Point(159, 181);
			btnScanVerso.Name = "btnScanVerso";
			btnScanVerso.Size = new Size(111, 103);
			btnScanVerso.TabIndex = 28;
			btnScanVerso.Text = "\uF030";
			btnScanVerso.UseVisualStyleBackColor = false;
			btnScanVerso.Visible = false;
			btnScanVerso.Click += new EventHandler(btnScanVerso_Click);
			// 
			// imageBoxVerso
			// 
			imageBoxVerso.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			imageBoxVerso.Font = new Font("Microsoft Sans Serif", 20.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			imageBoxVerso.ForeColor = Color.Red;
			imageBoxVerso.Location = new Point(0, 26);
			imageBoxVerso.Margin = new Padding(0);
			imageBoxVerso.Name = "imageBoxVerso";
			imageBoxVerso.Size = new Size(430, 395);
			imageBoxVerso.SizeMode = ImageBoxSizeMode.Stretch;
			imageBoxVerso.TabIndex = 26;
			imageBoxVerso.Paint += new PaintEventHandler(imageBoxVerso_Paint);
			imageBoxVerso.MouseDown += new MouseEventHandler(imageBoxRV_MouseDown);
			imageBoxVerso.MouseMove += new MouseEventHandler(imageBoxRV_MouseMove);
			imageBoxVerso.MouseUp += new MouseEventHandler(imageBoxRV_MouseUp);
			// 
			// tlpBottom
			// 
			tlpBottom.CellBorderStyle = TableLayoutPanelCellBorderStyle.Inset;
			tlpBottom.ColumnCount = 3;
			tableLayoutPanel1.SetColumnSpan(tlpBottom, 2);
			tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
			tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33f));
			tlpBottom.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 34f));
			tlpBottom.Controls.Add(pnlSave, 2, 0);
			tlpBottom.Controls.Add(pnlBox, 1, 0);
			tlpBottom.Controls.Add(pnlInfo, 0, 0);
			tlpBottom.Dock = DockStyle.Fill;
			tlpBottom.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
			tlpBottom.Location = new Point(0, 492);
			tlpBottom.Margin = new Padding(0);
			tlpBottom.Name = "tlpBottom";
			tlpBottom.RowCount = 1;
			tlpBottom.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
			tlpBottom.Size = new Size(875, 53);
			tlpBottom.TabIndex = 26;
			// 
			// pnlSave
			// 
			pnlSave.BackColor = SystemColors.ControlDark;
			pnlSave.Controls.Add(btnSave);
			pnlSave.Controls.Add(txtSaveStatus);
			pnlSave.Dock = DockStyle.Fill;
			pnlSave.Location = new Point(578, 2);
			pnlSave.Margin = new Padding(0);
			pnlSave.Name = "pnlSave";
			pnlSave.Size = new Size(295, 49);
			pnlSave.TabIndex = 2;
			// 
			// btnSave
			// 
			btnSave.BackColor = Color.DarkOrange;
			btnSave.Cursor = Cursors.Hand;
			btnSave.FlatAppearance.BorderColor = Color.DarkOrange;
			btnSave.FlatAppearance.MouseDownBackColor = Color.PeachPuff;
			btnSave.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 64, 0);
			btnSave.FlatStyle = FlatStyle.Flat;
			btnSave.Font = CreateCustomFont(21.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			btnSave.ForeColor = Color.White;
			btnSave.Location = new Point(2, 4);
			btnSave.Name = "btnSave";
			btnSave.Size = new Size(42, 39);
			btnSave.TabIndex = 54;
			btnSave.Text = "\uF14A";
			btnSave.UseVisualStyleBackColor = true;
			btnSave.Click += new EventHandler(btnSave_Click);
			// 
			// txtSaveStatus
			// 
			txtSaveStatus.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			txtSaveStatus.BackColor = SystemColors.ControlDark;
			txtSaveStatus.BorderStyle = BorderStyle.None;
			txtSaveStatus.ForeColor = SystemColors.ControlLightLight;
			txtSaveStatus.Location = new Point(48, 0);
			txtSaveStatus.Multiline = true;
			txtSaveStatus.Name = "txtSaveStatus";
			txtSaveStatus.ReadOnly = true;
			txtSaveStatus.Size = new Size(245, 47);
			txtSaveStatus.TabIndex = 55;
			txtSaveStatus.Text = "...";
			// 
			// pnlBox
			// 
			pnlBox.BackColor = SystemColors.ControlDark;
			pnlBox.Controls.Add(lbCurSectionCardCnt);
			pnlBox.Controls.Add(btnLocation);
			pnlBox.Controls.Add(linkStorageBox);
			pnlBox.Controls.Add(lbPlaceCards);
			pnlBox.Dock = DockStyle.Fill;
			pnlBox.Location = new Point(290, 2);
			pnlBox.Margin = new Padding(0);
			pnlBox.Name = "pnlBox";
			pnlBox.Size = new Size(286, 49);
			pnlBox.TabIndex = 1;
			// 
			// lbCurSectionCardCnt
			// 
			lbCurSectionCardCnt.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			lbCurSectionCardCnt.AutoSize = true;
			lbCurSectionCardCnt.BackColor = SystemColors.ControlDark;
			lbCurSectionCardCnt.ForeColor = SystemColors.ControlLightLight;
			lbCurSectionCardCnt.Location = new Point(252, 32);
			lbCurSectionCardCnt.Margin = new Padding(0);
			lbCurSectionCardCnt.Name = "lbCurSectionCardCnt";
			lbCurSectionCardCnt.Size = new Size(25, 13);
			lbCurSectionCardCnt.TabIndex = 60;
			lbCurSectionCardCnt.Text = "(17)";
			// 
			// btnLocation
			// 
			btnLocation.BackColor = Color.DarkOrange;
			btnLocation.Cursor = Cursors.Hand;
			btnLocation.FlatAppearance.BorderColor = Color.DarkOrange;
			btnLocation.FlatAppearance.MouseDownBackColor = Color.PeachPuff;
			btnLocation.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 64, 0);
			btnLocation.FlatStyle = FlatStyle.Flat;
			btnLocation.Font = CreateCustomFont(21.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			btnLocation.ForeColor = Color.White;
			btnLocation.Location = new Point(2, 4);
			btnLocation.Name = "btnLocation";
			btnLocation.Size = new Size(42, 39);
			btnLocation.TabIndex = 57;
			btnLocation.Text = "\uF01C";
			btnLocation.UseVisualStyleBackColor = true;
			btnLocation.Click += new EventHandler(btnLocation_Click);
			// 
			// linkStorageBox
			// 
			linkStorageBox.ActiveLinkColor = Color.DarkOrange;
			linkStorageBox.AutoSize = true;
			linkStorageBox.BackColor = SystemColors.ControlDark;
			linkStorageBox.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			linkStorageBox.LinkColor = SystemColors.ControlLightLight;
			linkStorageBox.Location = new Point(47, 17);
			linkStorageBox.Name = "linkStorageBox";
			linkStorageBox.Size = new Size(145, 20);
			linkStorageBox.TabIndex = 59;
			linkStorageBox.TabStop = true;
			linkStorageBox.Text = "HK B0034 R02 E";
			linkStorageBox.TextAlign = ContentAlignment.MiddleLeft;
			linkStorageBox.LinkClicked += new LinkLabelLinkClickedEventHandler(linkStorageBox_LinkClicked);
			// 
			// lbPlaceCards
			// 
			lbPlaceCards.AutoSize = true;
			lbPlaceCards.BackColor = SystemColors.ControlDark;
			lbPlaceCards.ForeColor = SystemColors.ControlLightLight;
			lbPlaceCards.Location = new Point(48, 0);
			lbPlaceCards.Name = "lbPlaceCards";
			lbPlaceCards.Size = new Size(72, 13);
			lbPlaceCards.TabIndex = 58;
			lbPlaceCards.Text = "@PlaceCards";
			// 
			// pnlInfo
			// 
			pnlInfo.BackColor = SystemColors.ControlDark;
			pnlInfo.Controls.Add(lbCommonInfos);
			pnlInfo.Controls.Add(btnInfos);
			pnlInfo.Dock = DockStyle.Fill;
			pnlInfo.Location = new Point(2, 2);
			pnlInfo.Margin = new Padding(0);
			pnlInfo.Name = "pnlInfo";
			pnlInfo.Size = new Size(286, 49);
			pnlInfo.TabIndex = 0;
			// 
			// lbCommonInfos
			// 
			lbCommonInfos.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			lbCommonInfos.AutoEllipsis = true;
			lbCommonInfos.BackColor = SystemColors.ControlDark;
			lbCommonInfos.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			lbCommonInfos.ForeColor = SystemColors.ControlLightLight;
			lbCommonInfos.Location = new Point(45, 2);
			lbCommonInfos.Name = "lbCommonInfos";
			lbCommonInfos.Size = new Size(239, 35);
			lbCommonInfos.TabIndex = 52;
			lbCommonInfos.Text = ".";
			// 
			// btnInfos
			// 
			btnInfos.BackColor = Color.DarkOrange;
			btnInfos.Cursor = Cursors.Hand;
			btnInfos.FlatAppearance.BorderColor = Color.DarkOrange;
			btnInfos.FlatAppearance.MouseDownBackColor = Color.PeachPuff;
			btnInfos.FlatAppearance.MouseOverBackColor = Color.FromArgb(192, 64, 0);
			btnInfos.FlatStyle = FlatStyle.Flat;
			btnInfos.Font = CreateCustomFont(21.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			btnInfos.ForeColor = Color.White;
			btnInfos.Location = new Point(3, 4);
			btnInfos.Name = "btnInfos";
			btnInfos.Size = new Size(42, 39);
			btnInfos.TabIndex = 51;
			btnInfos.Text = "\uF05A";
			btnInfos.UseVisualStyleBackColor = true;
			btnInfos.Click += new EventHandler(btnInfos_Click);
			// 
			// kapCards
			// 
			kapCards.BorderStyle = BorderStyle.FixedSingle;
			kapCards.Controls.Add(flowCards);
			kapCards.Dock = DockStyle.Fill;
			kapCards.LabelHeight = 26;
			kapCards.Location = new Point(0, 0);
			kapCards.Name = "kapCards";
			kapCards.Size = new Size(359, 545);
			kapCards.TabIndex = 25;
			kapCards.TabStop = false;
			kapCards.Text = "@Results";
			// 
			// flowCards
			// 
			flowCards.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			flowCards.BackColor = SystemColors.Control;
			flowCards.Location = new Point(0, 26);
			flowCards.Name = "flowCards";
			flowCards.Size = new Size(357, 517);
			flowCards.TabIndex = 26;
			flowCards.MouseEnter += new EventHandler(flowCards_MouseEnter);
			flowCards.Resize += new EventHandler(flowCards_Resize);
			// 
			// imageList1
			// 
			imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			imageList1.TransparentColor = Color.White;
			imageList1.Images.SetKeyName(0, "Folder.bmp");
			imageList1.Images.SetKeyName(1, "Camera.bmp");
			imageList1.Images.SetKeyName(2, "Drive.bmp");
			// 
			// timer1
			// 
			timer1.Enabled = true;
			timer1.Interval = 333;
			timer1.Tick += new EventHandler(timer1_Tick);
			// 
			// timer2
			// 
			timer2.Tick += new EventHandler(timer2_Tick);
			// 
			// PhotoImport
			// 
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(1238, 729);
			Controls.Add(splitContainer1);
			Icon = (Icon)resources.GetObject("$this.Icon");
			KeyPreview = true;
			MinimumSize = new Size(800, 600);
			Name = "PhotoImport";
			Text = "PhotoImport";
			FormClosing += new FormClosingEventHandler(PhotoImport_FormClosing);
			FormClosed += new FormClosedEventHandler(PhotoImport_FormClosed);
			Load += new EventHandler(PhotoImport_Load);
			KeyDown += new KeyEventHandler(PhotoImport_KeyDown);
			KeyUp += new KeyEventHandler(PhotoImport_KeyUp);
			Move += new EventHandler(PhotoImport_Move);
			PreviewKeyDown += new PreviewKeyDownEventHandler(PhotoImport_PreviewKeyDown);
			Resize += new EventHandler(PhotoImport_Resize);
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer1).EndInit();
			splitContainer1.ResumeLayout(false);
			kapFiles.ResumeLayout(false);
			kapFiles.PerformLayout();
			splitContainer3.Panel1.ResumeLayout(false);
			splitContainer3.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer3).EndInit();
			splitContainer3.ResumeLayout(false);
			splitContainer2.Panel1.ResumeLayout(false);
			splitContainer2.Panel2.ResumeLayout(false);
			((ISupportInitialize)splitContainer2).EndInit();
			splitContainer2.ResumeLayout(false);
			tableLayoutPanel1.ResumeLayout(false);
			kapRecto.ResumeLayout(false);
			kapRecto.PerformLayout();
			pnlTypeCards.ResumeLayout(false);
			pnlTypeCards.PerformLayout();
			kapVerso.ResumeLayout(false);
			kapVerso.PerformLayout();
			tlpBottom.ResumeLayout(false);
			pnlSave.ResumeLayout(false);
			pnlSave.PerformLayout();
			pnlBox.ResumeLayout(false);
			pnlBox.PerformLayout();
			pnlInfo.ResumeLayout(false);
			kapCards.ResumeLayout(false);
			kapCards.PerformLayout();
			ResumeLayout(false);
		}
		#endregion
	}
}
