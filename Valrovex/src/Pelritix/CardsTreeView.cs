/*
 * Shows a card collection as a lazily loaded tree of storage locations (an "ALL" root, then
 * category, box (header plus number), row and separator) and, beside it, either summary tiles for
 * the children of the selected level or the cards of one separator. Selecting a node rebuilds a
 * CardLocation from the node's dash-separated Name and its tree depth, and ShowClocData picks the
 * level from whichever location fields are set, querying GetLocationCounts for child counts or
 * loading the cards themselves. Action buttons edit, move, delete or export the current selection,
 * and optional status filter buttons narrow what is shown and edited. Other code signals changes
 * through RefreshView, which holds the rebuild and redisplay until the form is activated unless
 * asked to run them now.
 */
using Valrovex.AI;
using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Valrovex.Pelritix {
	public class CardsTreeView : Valrovex.PelritixLib.CustomFontBaseForm {
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		private DBManager _dbMan;

		AIDataDB _aiDataDB;

		private CardDetailsView _cardDetailsView;
		/// <summary>
		/// Builds every action and filter button of this form.
		/// </summary>
		private ValrovexUiUtil _kuiu = new ValrovexUiUtil();
		private KdbLocations _dbLoc;
		/// <summary>
		/// Location last passed to ShowClocData; RefreshView, EditAllCards, ChangeBox and the
		/// export read it, so it can lag behind the tree selection only until the next
		/// ShowClocData.
		/// </summary>
		private CardLocation _currentCloc;
		/// <summary>
		/// True when the seller has a pro product; it decides whether status filter buttons exist
		/// and whether cards and group edits are filtered by them.
		/// </summary>
		private bool _withFilters;
		/// <summary>
		/// One button per status, in the order DOC, ASK, RDY, BUY, EB, AUC, SLD, NOT, SHP;
		/// AcceptedStatus reads them by these indexes, and each button's Tag holds a bool meaning
		/// "status shown".
		/// </summary>
		private Button[] _btnFilterStatus;
		/// <summary>
		/// Card actions in fixed order: 0 edit current, 1 edit all, 2 change box, 3 delete, and 4
		/// export only with the SCANEXP product; ViewNodeData relies on these indexes.
		/// </summary>
		private Button[] _cardButtons;
		//if there are too many cards at one location, use a fallback list
		private ListBox _fallback;
		private MCMain _mcMain;
		/// <summary>
		/// Node painted in highlight colours by treeView1_Validating when the tree lost focus;
		/// AfterSelect restores its colours.
		/// </summary>
		private TreeNode previousSelectedNode;

		private IContainer components;
		private SplitContainer splitContainer1;
		private KActionPanel kapTree;
		private TreeView treeView1;
		private KActionPanel kapView;
		private FlowLayoutPanel flowLayoutPanel1;
		private ToolTip toolTip1;
		private ListBox listBox1;
		private kFaButton btnSaveRot;
		private FlowLayoutPanel flpFilter;

		/// <summary>
		/// Wires the form to the shared database managers, builds the card action buttons (four, or
		/// five with SCANEXP), the card details panel, the optional status filters and the category
		/// level of the tree.
		/// </summary>
		public CardsTreeView(MCMain mcMain) {
			_mcMain = mcMain;
			_dbMan = mcMain.dbMan;
			_dbLoc = _dbMan.kdbLocations;
			_aiDataDB = mcMain.aiDataDB;
			if (_mcMain.seller.webProducts.HaveProduct("SCANEXP")) {
				_cardButtons = new Button[5];
			} else {
				_cardButtons = new Button[4];
			}
			this.InitializeComponent();
			var lm = LanguageManager.Instance;
			btnSaveRot.Text = lm.GetAppText("SaveRot");
			this.kapTree.Text = lm.GetAppText("Location");


			// Buttons are identified later by their Name, which Actions_Click switches on, so
			// these names must stay in step with that switch.
			_cardButtons[0] = _kuiu.ValrovexButton("EditCur", "\uF040", 26, 14);
			_cardButtons[1] = _kuiu.ValrovexButton("EditAll", "\uF0CE", 26, 14);
			_cardButtons[2] = _kuiu.ValrovexButton("ChgBox", "\uF01C", 26, 14);
			_cardButtons[3] = _kuiu.ValrovexButton("Delete", "\uF014", 26, 14);

			if (_mcMain.seller.webProducts.HaveProduct("SCANEXP")) {
				_cardButtons[4] = _kuiu.ValrovexButton("ExpData", "\uF0EE", 26, 14);

			}
			// Only the export button starts visible; the others appear when a separator's cards
			// are shown and are hidden again by ViewNodeData at summary levels.
			for (int i = 0; i < _cardButtons.Length; i++) {
				_cardButtons[i].Click += Actions_Click;
				if (_cardButtons[i].Name == "ExpData") _cardButtons[i].Visible = true;
				else _cardButtons[i].Visible = false;
				this.kapView.innerActionsPanel.Controls.Add(_cardButtons[i]);
			}
			toolTip1.SetToolTip(_cardButtons[0], lm.GetAppText("EditCur"));
			toolTip1.SetToolTip(_cardButtons[1], lm.GetAppText("EditAll"));
			toolTip1.SetToolTip(_cardButtons[2], lm.GetAppText("ChgBox"));
			toolTip1.SetToolTip(_cardButtons[3], lm.GetAppText("DelCards"));
			if (_mcMain.seller.webProducts.HaveProduct("SCANEXP")) {
				toolTip1.SetToolTip(_cardButtons[4], lm.GetAppText("ExpData"));
			}

			btnSaveRot.button.Font = this.Font;
			btnSaveRot.labelFa.Font = CreateCustomFont(12);
			// Adding btnSaveRot here moves it out of flowLayoutPanel1, where InitializeComponent
			// first placed it, because a WinForms control has one parent at a time.
			this.kapView.innerActionsPanel.Controls.Add(btnSaveRot);

			_cardDetailsView = new CardDetailsView(flowLayoutPanel1, mcMain.kmf.CardMenu);
			// Double-clicking a card opens it for editing, the same as the EditCur button.
			_cardDetailsView.fph.DoubleClick += fph_DoubleClick;

			this._cardDetailsView.SelectMode = FlowPanelSelectMode.multiple;
			this._cardDetailsView.AllowRotations = true;

			_withFilters = _mcMain.seller.webProducts.HaveProProduct();
			if (_withFilters) {
				string[] filters = { "DOC", "ASK", "RDY", "BUY", "EB", "AUC", "SLD", "NOT", "SHP" };
				_btnFilterStatus = new Button[filters.Length];
				for (int i = 0; i < filters.Length; i++) {
					// The first six statuses (DOC to AUC) start shown with Tag true, and SLD, NOT
					// and SHP start hidden with Tag false.
					Button b = _kuiu.ValrovexButton(filters[i], i <= 8 ? CardStatuses.getFA(filters[i]) : filters[i], 26, 14);
					b.Click += btnFilter_Click;
					flpFilter.Controls.Add(b);
					_btnFilterStatus[i] = b;
					setResultFilter(b, i < 6 || i > 8);
				}
				// Moves flpFilter from flowLayoutPanel1 into the action panel, like btnSaveRot
				// above.
				this.kapView.innerActionsPanel.Controls.Add(flpFilter);
			}
			// The filter bar stays hidden until a separator's cards are on screen, even when
			// filters exist.
			flpFilter.Visible = false;

			SetInitialTreeView();
		}

		/// <summary>
		/// Flips the button's shown or hidden state and redisplays the current location at once
		/// with the new filter, without rebuilding the tree.
		/// </summary>
		void btnFilter_Click(object sender, EventArgs e) {
			Button b = (Button)sender;
			setResultFilter(b, !(bool)b.Tag);
			RefreshView(true, false);
		}

		/// <summary>
		/// Stores the state in Tag so AcceptedStatus can read it; inverted colours mark a status
		/// that is shown.
		/// </summary>
		private void setResultFilter(Button btn, bool invert) {
			this._kuiu.KButtonInvertColors(btn, invert);
			btn.Tag = invert;
		}


		void fph_DoubleClick(object sender, EventArgs e) {
			EditCurCard();
		}

		/// <summary>
		/// Dispatches on the button Name set in the constructor; Delete removes every card in a
		/// storage box when a summary tile is selected, otherwise only the selected cards.
		/// </summary>
		void Actions_Click(object sender, EventArgs e) {
			switch (((Button)sender).Name) {
				case "EditCur":
					EditCurCard();
					break;
				case "EditAll":
					EditAllCards();
					break;
				case "ChgBox":
					ChangeBox();
					break;
				case "Delete":
					if ((this._cardDetailsView.fph.GetSelected() as kStateSummary) != null) {
						DangerDeleteCardsFromLocation();
					} else {
						DangerDeleteSelectedCards();
					}
					break;
				case "ExpData":
					DoExportCardsFromLocation();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Collects the selected cards from whichever view is visible, the fallback list for large
		/// locations or the card panel, and hands them to DoDeleteCards; nothing happens when no
		/// card is selected.
		/// </summary>
		void DangerDeleteSelectedCards() {
			List<Card> cards = new List<Card>();
			if (_fallback != null && _fallback.Visible) {
				for (int i = 0; i < _fallback.SelectedItems.Count; i++) {
					Card c = (Card)_fallback.SelectedItems[i];
					cards.Add(c);
				}
			} else {
				foreach (KRectoVersoDetails krvd in _cardDetailsView.ActiveKrvds) {
					if (krvd.Selected) {
						cards.Add(krvd.card);
					}
				}
			}
			if (cards.Count > 0) {
				this._mcMain.DoDeleteCards(cards);
			}
		}

		/// <summary>
		/// Loads every card of the tile's storage box, fills their AI data and SKU, then deletes
		/// them all; it returns when the selected control is not a summary tile.
		/// </summary>
		void DangerDeleteCardsFromLocation() {
			var control = this._cardDetailsView.fph.GetSelected();
			if ((control as kStateSummary) == null) {
				return;
			}
			kStateSummary statKss = (kStateSummary)control;
			List<Card> cards = new List<Card>();
			_dbMan.kdbCards.GetCardsFromStorageBox(statKss.Cloc.sb, ref cards);
			_aiDataDB.kdbAIData.SetAIDataAndSKUToExistingCards(ref cards);
			_mcMain.DoDeleteCards(cards);
		}

		/// <summary>
		/// Builds the export from the tree depth and the selected control: a selected card exports
		/// the current location, a selected tile exports its level's locations found by
		/// GetLocationCounts, and the cards of every location found are gathered and grouped into
		/// sheets by depth.
		/// </summary>
		private void DoExportCardsFromLocation() {
			CardLocation[] clocs = null;
			var selectedNode = this.treeView1.SelectedNode;
			if (selectedNode == null) return;
			// Depth counts path segments: 1 is the ALL root, 2 a category, 3 a box, 4 a row, 5 a
			// separator.
			var depth = selectedNode.FullPath.Split('\\').Count();
			var cardsToExport = new List<Card>();
			var selectedControl = this._cardDetailsView.fph.GetSelected();
			LocationExportModel locationExportModel;
			if (selectedControl is KRectoVersoDetails) {
				clocs = new CardLocation[] { _currentCloc };
			} else if (selectedControl is kStateSummary) {
				if (depth == 1) {
					/*depth = 1
					 * 
					 * Exportation of all cards of the location key
					 * all other parameters are null
					 * GetLocationCounts return each Card grouped by 
					 * category code
					 * 
					 */
					clocs = _dbLoc.GetLocationCounts(
					new int[] { 1, 2 },
					null,
					null);

				} else {
					// The first set field decides the grouping, checked from the deepest (row) up,
					// the same order as in ShowClocData.
					var temp = _currentCloc;
					if (temp.sb.row != 0) {
						//GetLocationCounts return each Card grouped by
						//separator from number 
						clocs = _dbLoc.GetLocationCounts(
							new int[] { 5 },
							new int[] { 1, 2, 3, 4 },
							temp);
					} else if (temp.sb.no != 0) {

						/*depth >= 3
						 * 
						 * Exportation of all cards in the location
						 * 
						 * GetLocationCounts return each Card grouped by
						 * row from number  
						 */
						clocs = _dbLoc.GetLocationCounts(
						new int[] { 4 },
						new int[] { 1, 2, 3 },
						temp);

					} else if (!string.IsNullOrEmpty(temp.sb.CategoryCode)) {

						/* depth = 2
						 * 
						 * Exportation of all cards by categoryCode
						 * 
						 * GetLocationCounts return each Card grouped by
						 * number  
						 */

						clocs = _dbLoc.GetLocationCounts(
						new int[] { 2, 3 },
						new int[] { 1 },
						temp);
					}
				}

			} else {
				return;
			}

			if (clocs != null) {
				foreach (var cloc in clocs) {
					List<Card> cards = new List<Card>();
					_dbMan.kdbCards.GetCardsFromStorageBox(cloc.sb, ref cards);
					if (cards != null && cards.Any()) {
						cardsToExport.AddRange(cards);
					}
				}

			}

			// Runs even when no location was found, in which case the model gets an empty list of
			// nodes.
			locationExportModel = CreateLocationExportModel(cardsToExport, depth);

			this.ExportCardByLocations(locationExportModel);
		}

		private void ExportCardByLocations(LocationExportModel locationExportModel) {
			Export export = new Export(_mcMain, locationExportModel);
			export.ShowDialog();
			export.Dispose();
		}
		/// <summary>
		/// IsSimpleExport is false so Export receives sheets grouped by location rather than a flat
		/// list.
		/// </summary>
		private LocationExportModel CreateLocationExportModel(List<Card> cards, int depth) {
			return new LocationExportModel() {
				IsSimpleExport = false,
				Nodes = GroupCards(cards, depth)
			};
		}
		/// <summary>
		/// Depths 1 to 3 make one sheet per box, 4 one per row and 5 one per separator; any other
		/// depth gives null nodes.
		/// </summary>
		private List<LocationExportNode> GroupCards(List<Card> cards, int depth) {
			switch (depth) {
				case 1:
				case 2:
				case 3:
					return GroupCardByBox(cards);
				case 4:
					return GroupCardByRange(cards);
				case 5:
					return GroupCardBySection(cards);
				default:
					return null;
			}
		}
		/// <summary>
		/// For category "X", header "B" and number 7 the sheet name is "X B0007", the number padded
		/// to four digits.
		/// </summary>
		private List<LocationExportNode> GroupCardByBox(List<Card> cards) {
			return cards.GroupBy(p => new { category = p.category, storeBox = p.storeBox.Header, no = p.storeBox.no }).
					Select(p => new LocationExportNode() {
						SheetName = p.Key.category + " " + p.Key.storeBox + p.Key.no.ToString("D4"),
						Cards = p.ToList()
					}).ToList();
		}
		/// <summary>
		/// Adds the row unpadded: category "X", header "B", number 7, row 2 gives "X B0007 R2".
		/// </summary>
		private List<LocationExportNode> GroupCardByRange(List<Card> cards) {
			return cards.GroupBy(p => new { category = p.category, storeBox = p.storeBox.Header, no = p.storeBox.no, row = p.storeBox.row }).
					Select(p =>
					{
						LocationExportNode model = new LocationExportNode();
						model.SheetName = p.Key.category + " " + p.Key.storeBox + p.Key.no.ToString("D4") + " R" + p.Key.row.ToString();
						model.Cards = p.ToList();
						return model;
					}).ToList();
		}
		/// <summary>
		/// Adds the separator after a space, so the example above with separator "S1" becomes "X
		/// B0007 R2 S1".
		/// </summary>
		private List<LocationExportNode> GroupCardBySection(List<Card> cards) {
			return cards.GroupBy(p => new { category = p.category, storeBox = p.storeBox.Header, no = p.storeBox.no, row = p.storeBox.row, separator = p.storeBox.separator }).
					Select(p =>
					{
						LocationExportNode model = new LocationExportNode();
						model.SheetName = p.Key.category + " " + p.Key.storeBox + p.Key.no.ToString("D4") + " R" + p.Key.row.ToString() + " " + p.Key.separator;
						model.Cards = p.ToList();
						return model;
					}).ToList();
		}
		/// <summary>
		/// Counts come from the fallback list when it is visible, otherwise from the card panel;
		/// the move dialog opens only if at least one card is selected, and an OK result forces a
		/// tree rebuild, since cards may now sit in new locations.
		/// </summary>
		private void ChangeBox() {
			int selCardCnt = _fallback != null && _fallback.Visible ? this._fallback.SelectedItems.Count : this._cardDetailsView.SelectedCnt();
			int allCardCnt = (_fallback != null && _fallback.Visible ? this._fallback.Items.Count : this._cardDetailsView.ActiveKrvds.Count);
			if (selCardCnt > 0 && (allCardCnt) > 0) {
				MoveBox mb = new MoveBox(_mcMain, this._cardDetailsView, this._currentCloc, this._fallback);
				DialogResult dr = mb.ShowDialog();
				mb.Dispose();
				if (dr == DialogResult.OK) {
					RefreshView(true, true);
				}
			}
		}

		/// <summary>
		/// A dbId of 0 stands for no selection, so nothing opens; in the fallback list
		/// SelectedIndex gives the first selected item of a multi-selection.
		/// </summary>
		void EditCurCard() {
			int dbId = 0;
			if (_fallback != null && _fallback.Visible) {
				if (_fallback.SelectedIndex != -1) {
					dbId = ((Card)_fallback.Items[_fallback.SelectedIndex]).dbId;
				}
			} else {
				KRectoVersoDetails krvs = _cardDetailsView.GetSelected();
				if (krvs != null) {
					dbId = krvs.card.dbId;
				}
			}
			if (dbId != 0) {
				this._mcMain.kmf.EditOneCard(dbId);
			}
		}

		/// <summary>
		/// Opens a group editor for one status of a location, loading cards that match the
		/// location's like-pattern and the status; more than 4000 are cut to the first 4000 with a
		/// warning.
		/// </summary>
		void EditLocationFilter(CardLocation cloc, string StatusFilter) {
			List<Card> cards = new List<Card>();
			string sLoc = cloc.sb.ToLikeString();
			_dbMan.kdbCards.GetCardsFromLocation(sLoc, ref cards, StatusFilter);
			_aiDataDB.kdbAIData.SetAIDataAndSKUToExistingCards(ref cards);
			if (cards.Count > 4000) {
				cards = cards.GetRange(0, 4000);
				ValrovexUIHelper.MsgBoxWarn("There is more than 4000 cards in this group. Only the first 4000 will shown in the Group Edition Window");
			}
			if (cards.Count > 0) {
				CardEdit c = new CardEdit(_mcMain, false);
				c.EditCards(cards);
				c.Text = string.Format(LanguageManager.Instance.GetAppText("CardsLoc"), cloc.sb.ToLikeString());
				((KMainForm)MdiParent).AddCardsChild(c, cards[0].recto.fileName, (int)cards[0].recto.rotation, "LG");
			}
		}
		/// <summary>
		/// Loads all cards at the current location and, with filters on, keeps only shown statuses;
		/// kept cards get Index renumbered from 0, so with statuses DOC, SLD, RDY and SLD hidden
		/// they become 0 and 1.
		/// </summary>
		void EditAllCards() {
			List<Card> cards = new List<Card>();
			_dbMan.kdbCards.GetCardsFromLocation(_currentCloc.sb.SBLocation, ref cards);
			_aiDataDB.kdbAIData.SetAIDataAndSKUToExistingCards(ref cards);
			if (_withFilters) {
				List<Card> cardsFiltered = new List<Card>();
				foreach (Card c in cards) {
					if (AcceptedStatus(c.SaleStatus)) {
						c.Index = cardsFiltered.Count;
						cardsFiltered.Add(c);
					}
				}
				cards = cardsFiltered;
			}
			if (cards.Count > 0) {
				CardEdit c = new CardEdit(_mcMain, false);
				c.EditCards(cards);
				c.Text = string.Format(LanguageManager.Instance.GetAppText("CardsLoc"), _currentCloc.sb.ToString(ValrovexConst.BOXNUMBER_FORMAT, ValrovexConst.BOXROW_FORMAT));
				((KMainForm)MdiParent).AddCardsChild(c, cards[0].recto.fileName, (int)cards[0].recto.rotation, "LG");
			}
		}

		/// <summary>
		/// Adds the ALL root and one node per category, keyed by category code and labelled with
		/// the category name; each gets a "~" placeholder child so it shows an expand button and
		/// raises BeforeExpand.
		/// </summary>
		void SetInitialTreeView() {
			CardLocation[] clocs = _dbLoc.GetLocationCounts(
				new int[] { 1 },
				null,
				null);
			treeView1.BeginUpdate();
			treeView1.Nodes.Add(LanguageManager.Instance.GetAppText("ALL"));

			TreeNodeCollection nodes = treeView1.Nodes[0].Nodes;
			int idx = 0;
			foreach (CardLocation cloc in clocs) {
				nodes.Add(cloc.sb.CategoryCode, _mcMain.km.Categs.GetNameFromCode(cloc.sb.CategoryCode));
				nodes[idx].Nodes.Add("~");
				idx++;
			}
			treeView1.EndUpdate();
		}

		void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e) {
			ExpandNodeChilds(e.Node);
		}

		/// <summary>
		/// Loads children only while the first child is still the "~" placeholder, so each node
		/// queries the database once; depth chooses the level, and the Name parts fill the
		/// CategoryCode, Header, no and row filters for GetLocationCounts.
		/// </summary>
		void ExpandNodeChilds(TreeNode node) {
			if (node == null) return;
			if (node.FirstNode.Text == "~") {
				CardLocation cloc = new CardLocation();
				CardLocation[] clocs = null;
				int depth = node.FullPath.Split('\\').Count();
				string[] hierarchie = node.Name.Split('-');
				if (depth >= 2) {
					cloc.sb.CategoryCode = hierarchie[0];
					if (depth == 2) { //level
						// The first array names the fields to group on and the second the fields
						// of cloc used as a filter, numbered as in AddSubNodes: 2 and 3 header and
						// number grouped under category 1.
						clocs = _dbLoc.GetLocationCounts(
							new int[] { 2, 3 },
							new int[] { 1 },
							cloc);
						if (clocs != null) {
							AddSubNodes(node.Nodes, clocs, 3);
						}
					}
				}
				if (depth >= 3) {
					cloc.sb.Header = hierarchie[1];
					cloc.sb.no = Util.Parse(hierarchie[2]);
					if (depth == 3) {
						clocs = _dbLoc.GetLocationCounts(
							new int[] { 4 },
							new int[] { 1, 2, 3 },
							cloc);
						if (clocs != null) {
							AddSubNodes(node.Nodes, clocs, 4);
						}
					}
				}
				if (depth >= 4) {
					cloc.sb.row = Util.Parse(hierarchie[3]);
					if (depth == 4) {
						clocs = _dbLoc.GetLocationCounts(
							new int[] { 5 },
							new int[] { 1, 2, 3, 4 },
							cloc);
						if (clocs != null) {
							AddSubNodes(node.Nodes, clocs, 5);
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the placeholder and adds one node per location, keyed by its SBLocation; box and
		/// row nodes get a new "~" placeholder, separator leaves get none and so cannot expand.
		/// </summary>
		void AddSubNodes(TreeNodeCollection tnc, CardLocation[] clocs, int idxDbLocFld) {
			treeView1.BeginUpdate();
			tnc.Clear();
			// idx counts the nodes added so far and is used to reach each new node for its
			// placeholder.
			int idx = 0;
			foreach (CardLocation cloc in clocs) {
				switch (idxDbLocFld) {
					case 3://sb.no
						tnc.Add(cloc.sb.SBLocation,
							cloc.sb.CategoryCode + " "
							+ cloc.sb.Header + cloc.sb.no.ToString(ValrovexConst.BOXNUMBER_FORMAT)
							);
						tnc[idx].Nodes.Add("~");
						break;
					case 4: //sb.row
						tnc.Add(cloc.sb.SBLocation, "R" + cloc.sb.row.ToString(ValrovexConst.BOXROW_FORMAT));
						tnc[idx].Nodes.Add("~");
						break;
					case 5://sb.separator
						tnc.Add(cloc.sb.SBLocation, cloc.sb.separator);
						break;
				}
				idx++;
			}
			treeView1.EndUpdate();
		}

		/// <summary>
		/// Restores the default colours of the node highlighted on losing focus before showing the
		/// newly selected node.
		/// </summary>
		void treeView1_AfterSelect(object sender, TreeViewEventArgs e) {
			if (previousSelectedNode != null) {
				previousSelectedNode.BackColor = treeView1.BackColor;
				previousSelectedNode.ForeColor = treeView1.ForeColor;
			}
			ShowNodeChilds(e.Node);
		}

		/// <summary>
		/// Depth 1 shows one tile per category; deeper nodes are turned into a CardLocation by
		/// splitting the Name on '-', so name "X-B-7-2-S1" at depth 5 gives category X, header B,
		/// number 7, row 2 and separator S1.
		/// </summary>
		void ShowNodeChilds(TreeNode node) {
			if (node == null) return;
			flowLayoutPanel1.Controls.Clear();
			int depth = node.FullPath.Split('\\').Count();
			string[] hierarchie = node.Name.Split('-');
			CardLocation cloc = new CardLocation();
			if (depth == 1) {
				flpFilter.Visible = false;
				flowLayoutPanel1.Visible = true;
				if (_fallback != null) {
					_fallback.Visible = false;
					_fallback.Items.Clear();
				}
				kapView.Text = LanguageManager.Instance.GetAppText("ALL");
				// Grouping on field 1 alone gives one count per category.
				CardLocation[] clocs = _dbLoc.GetLocationCounts(new int[] { 1 }, null, null);
				ViewNodeData(clocs, 1);
				return;
			} else {
				if (depth >= 2) {
					cloc.sb.CategoryCode = hierarchie[0];
				}
				if (depth >= 3) {
					cloc.sb.Header = hierarchie[1];
					cloc.sb.no = Util.Parse(hierarchie[2]);
				}
				if (depth >= 4) {
					cloc.sb.row = Util.Parse(hierarchie[3]);
				}
				if (depth == 5) {
					cloc.sb.separator = hierarchie[4];
				}
				ShowClocData(cloc);
				return;
			}
		}

		/// <summary>
		/// Builds the panel title from the category name and, by depth, the box, row and separator;
		/// the caller then appends counts in brackets.
		/// </summary>
		private void SetKapViewText(int depth, CardLocation cloc) {
			string ktext = _mcMain.km.Categs.GetNameFromCode(cloc.sb.CategoryCode) + " ";
			if (depth >= 3) {
				ktext += cloc.sb.CategoryCode + " " + cloc.sb.Header + cloc.sb.no.ToString(ValrovexConst.BOXNUMBER_FORMAT);
			}
			if (depth >= 4) {
				ktext += " R" + cloc.sb.row.ToString(ValrovexConst.BOXROW_FORMAT);
			}
			if (depth >= 5) {
				ktext += " " + cloc.sb.separator;
			}
			kapView.Text = ktext;
		}

		/// <summary>
		/// A non-empty separator means a single storage box, whose cards are shown; otherwise a
		/// non-zero row, number or category code chooses the level whose children are shown as
		/// tiles, so 0 and empty mean "not set".
		/// </summary>
		void ShowClocData(CardLocation cloc) {
			_currentCloc = cloc;
			flowLayoutPanel1.Controls.Clear();
			// Hiding the save button also clears RotationMade, so a rotation must be made again
			// before the button can return.
			ShowSaveRotationsButton(false);
			CardLocation[] clocs = null;
			if (!string.IsNullOrEmpty(cloc.sb.separator)) {
				//store box known
				SetKapViewText(5, cloc);
				if (_withFilters) {
					flpFilter.Visible = true;
				}
				ViewCardsOfLocation(cloc);
				return;
			}
			flpFilter.Visible = false;
			flowLayoutPanel1.Visible = true;
			// The fallback list only serves card display, so it is hidden and emptied at summary
			// levels.
			if (_fallback != null) {
				_fallback.Visible = false;
				_fallback.Items.Clear();
			}
			if (cloc.sb.row != 0) { //separator not known, but row known
				SetKapViewText(4, cloc);
				//search for one level below
				clocs = _dbLoc.GetLocationCounts(
				new int[] { 5 },
				new int[] { 1, 2, 3, 4 },
				cloc);
				//result contains 5:separator
				if (clocs != null) {
					ViewNodeData(clocs, 5);
					return;
				}
			} else if (cloc.sb.no != 0) {
				//cat - Header - no known
				SetKapViewText(3, cloc);
				clocs = _dbLoc.GetLocationCounts(
				new int[] { 4 },
				new int[] { 1, 2, 3 },
				cloc);
				if (clocs != null) {
					ViewNodeData(clocs, 4);
					return;
				}
			} else if (!string.IsNullOrEmpty(cloc.sb.CategoryCode)) {
				SetKapViewText(2, cloc);
				clocs = _dbLoc.GetLocationCounts(
				new int[] { 2, 3 }, //Header & number
				new int[] { 1 },
				cloc);
				if (clocs != null) {
					ViewNodeData(clocs, 3);
					return;
				}
			}
		}

		/// <summary>
		/// Loads the cards of one location, counts them in the title as "(shown / total)" with
		/// filters or "(total)" without, and shows them in the card panel, or in a list when over
		/// 300 remain.
		/// </summary>
		void ViewCardsOfLocation(CardLocation cloc) {
			List<Card> cards = new List<Card>();
			_dbMan.kdbCards.GetCardsFromLocation(cloc.sb.SBLocation, ref cards);
			_aiDataDB.kdbAIData.SetAIDataAndSKUToExistingCards(ref cards);
			for (int i = 0; i < _cardButtons.Length; i++) {
				_cardButtons[i].Visible = true;
			}
			if (_withFilters) {
				List<Card> cardsFiltered = new List<Card>();
				foreach (Card c in cards) {
					if (AcceptedStatus(c.SaleStatus)) {
						cardsFiltered.Add(c);
					}
				}
				kapView.Text += " (" + cardsFiltered.Count.ToString()
					+ " / " + cards.Count.ToString() + ")";
				cards = cardsFiltered;
			} else {
				kapView.Text += " (" + cards.Count.ToString() + ")";
			}
			// Over 300 cards, for example 320 shown out of 450, go into a ListBox created once
			// with multi-extended selection, placed under kapView's label and anchored to all
			// sides, while the card panel is hidden.
			if (cards.Count > 300) {
				ShowSaveRotationsButton(false);
				if (_fallback != null) {
					_fallback.Items.Clear();
					_fallback.Visible = true;
				} else {
					_fallback = new ListBox();
					_fallback.SelectionMode = SelectionMode.MultiExtended;
					_fallback.Top = kapView.LabelHeight;
					_fallback.Width = kapView.Width;
					_fallback.Height = kapView.Height - kapView.LabelHeight;
					kapView.Controls.Add(_fallback);
					_fallback.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				}
				flowLayoutPanel1.Visible = false;
				_fallback.Items.AddRange(cards.ToArray());
			} else {
				if (_fallback != null) {
					_fallback.Visible = false;
					_fallback.Items.Clear();
				}
				flowLayoutPanel1.Visible = true;
				this._cardDetailsView.SetCards(cards);
				ShowSaveRotationsButton(false);
				this._cardDetailsView.SelectFirst();
			}
		}

		/// <summary>
		/// Maps a sale status to its filter button's Tag; EBF and EBA both follow the EB button and
		/// any other status is always shown. It reads _btnFilterStatus, which exists only when
		/// _withFilters is true.
		/// </summary>
		private bool AcceptedStatus(string status) {
			switch (status) {
				case "DOC": return (bool)_btnFilterStatus[0].Tag;
				case "ASK": return (bool)_btnFilterStatus[1].Tag;
				case "RDY": return (bool)_btnFilterStatus[2].Tag;
				case "BUY": return (bool)_btnFilterStatus[3].Tag;
				case "EBF":
				case "EBA":
					return (bool)_btnFilterStatus[4].Tag;
				case "AUC": return (bool)_btnFilterStatus[5].Tag;
				case "SLD": return (bool)_btnFilterStatus[6].Tag;
				case "NOT": return (bool)_btnFilterStatus[7].Tag;
				case "SHP": return (bool)_btnFilterStatus[8].Tag;
				default: return true;
			}
		}

		/// <summary>
		/// Shows one summary tile per location with its total; edit and move buttons are hidden
		/// since no card is selected, and Delete shows only from box level down (idxDbLocFld 3 or
		/// more).
		/// </summary>
		void ViewNodeData(CardLocation[] clocs, int idxDbLocFld) {
			for (int i = 0; i < 3; i++) {
				_cardButtons[i].Visible = false;
			}
			_cardButtons[3].Visible = (idxDbLocFld >= 3);
			int total = 0;
			foreach (CardLocation cloc in clocs) {
				total += cloc.getTotal();
				kStateSummary ki = new kStateSummary();
				ki.Font = this.Font;
				if (_withFilters) {
					ki.StatusClick += kss_StatusClick;
				}
				switch (idxDbLocFld) {
					case 1:
						ki.Text = _mcMain.km.Categs.GetNameFromCode(cloc.sb.CategoryCode);
						break;
					case 3:
						ki.Text = cloc.sb.Header + cloc.sb.no.ToString(ValrovexConst.BOXNUMBER_FORMAT);
						break;
					case 4:
						ki.Text = LanguageManager.Instance.GetCommonText("R") + cloc.sb.row.ToString(ValrovexConst.BOXROW_FORMAT);
						break;
					case 5:
						ki.Text = LanguageManager.Instance.GetCommonText("R") + cloc.sb.row.ToString(ValrovexConst.BOXROW_FORMAT) + " " + cloc.sb.separator;
						break;
				}
				ki.Cloc = cloc;
				// Clicks go through the card panel's selection handler so GetSelected returns the
				// tile, which Delete and export rely on.
				ki.Click += _cardDetailsView.fph.ControlClick;
				ki.DoubleClick += kss_DoubleClick;
				flowLayoutPanel1.Controls.Add(ki);
			}
			kapView.Text += " (" + total.ToString() + ")";
			// Selecting the first tile keeps Delete and export acting on a defined tile.
			this._cardDetailsView.fph.SelectFirst();
		}

		/// <summary>
		/// The sender is a status label whose Tag holds the status code; it may sit in a Panel
		/// inside the tile, so one extra parent step reaches the kStateSummary before the tile is
		/// selected and the filtered group editor opens.
		/// </summary>
		void kss_StatusClick(object sender, EventArgs e) {
			Label l = (Label)sender;
			Control c = (Control)sender;
			if (c.Parent is Panel) {
				c = c.Parent;
			}
			kStateSummary kss = (kStateSummary)c.Parent;
			this._cardDetailsView.fph.ControlClick(sender, e);
			EditLocationFilter(kss.Cloc, (string)l.Tag);
		}

		/// <summary>
		/// Drills down: shows the tile's location, expands the selected tree node so its children
		/// load, then selects the matching child, which raises AfterSelect. Any exception is logged
		/// and not rethrown.
		/// </summary>
		void kss_DoubleClick(object sender, EventArgs e) {
			try {
				kStateSummary kss;
				if (sender is kStateSummary) {
					kss = (kStateSummary)sender;
				} else {
					Control c = (Control)sender;
					if (c.Parent is Panel) {
						c = c.Parent;
					}
					kss = (kStateSummary)c.Parent;
				}
				if (kss != null && kss.Cloc != null) {
					this.ShowClocData(kss.Cloc);
					this.treeView1.SelectedNode.Expand();
					var hierarchie = this.treeView1.SelectedNode.Name.Split('-');
					// The root's Name is empty and splits to one empty string; its children are
					// category nodes, whose key is taken as the first two characters of
					// SBLocation.
					if (hierarchie.Length == 1 && hierarchie[0] == string.Empty) {
						this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[kss.Cloc.sb.SBLocation.Substring(0, 2)];
					} else {
						this.treeView1.SelectedNode = this.treeView1.SelectedNode.Nodes[kss.Cloc.sb.SBLocation];
					}
					this.treeView1.Select();
				}
			} catch (Exception ex) {
				log.Error("kss_DoubleClick", ex);
			}
		}

		/// <summary>
		/// While the tree lacks focus, keys go to the card panel first; when it handles one and a
		/// rotation was made, the save button appears.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys e) {
			if (!treeView1.Focused && _cardDetailsView.ProcessKey(e)) {
				if (_cardDetailsView.RotationMade) {
					ShowSaveRotationsButton(true);
				}
				return true;
			}
			return base.ProcessCmdKey(ref msg, e);
		}

		private void ShowSaveRotationsButton(bool show) {
			if (!show) _cardDetailsView.RotationMade = false;
			btnSaveRot.Visible = show;
		}

		/// <summary>
		/// Marshals to the UI thread, then marks a refresh as pending; newCards is ORed in so a
		/// later plain refresh does not cancel a pending tree rebuild. With Now false the work
		/// waits for the next Activated event.
		/// </summary>
		internal void RefreshView(bool Now, bool newCards) {
			if (this.InvokeRequired) {
				this.Invoke(new Action(() => { RefreshView(Now, newCards); }));
				return;
			}
			_defferedRefresh = true;
			_newCards |= newCards;
			if (Now) {
				this.CardsTreeView_Activated(null, null);
			}
		}
		/// <summary>
		/// Set by RefreshView and cleared when the Activated handler runs the refresh.
		/// </summary>
		bool _defferedRefresh;
		/// <summary>
		/// Set when new locations may exist, so the Activated handler must run rebuildTree.
		/// </summary>
		bool _newCards;
		/// <summary>
		/// Does nothing unless a refresh is pending; then it rebuilds the tree if needed and
		/// redisplays the current location, if any.
		/// </summary>
		void CardsTreeView_Activated(object sender, EventArgs e) {
			if (_defferedRefresh) {
				_defferedRefresh = false;
				if (_newCards) {
					_newCards = false;
					rebuildTree();
				}
				if (_currentCloc != null) {
					this.ShowClocData(_currentCloc);
				}
			}
		}

		/// <summary>
		/// Adds only the highest missing level for each new location, with a "~" placeholder below
		/// it, and leaves deeper levels to lazy loading; e.g. category "X", header "B", number 7
		/// gives box key "X-B-7-0-", with row 0 at box level.
		/// </summary>
		private void rebuildTree() {
			string[] list = _mcMain.dbMan.kdbLocations.getNewLocationsThenClear();
			foreach (string sbLocation in list) {
				StorageBox sb = new StorageBox();
				sb.SBLocation = sbLocation;
				var nodes = treeView1.Nodes[0].Nodes;
				if (!nodes.ContainsKey(sb.CategoryCode)) {
					nodes.Add(sb.CategoryCode, _mcMain.km.Categs.GetNameFromCode(sb.CategoryCode)).Nodes.Add("~");
				} else {
					nodes = nodes[sb.CategoryCode].Nodes;
					string key = sb.CategoryCode + "-" + sb.Header + "-" + sb.no.ToString() + "-" + "0" + "-";
					if (!nodes.ContainsKey(key)) {
						nodes.Add(key, sb.CategoryCode + " " + sb.Header + sb.no.ToString(ValrovexConst.BOXNUMBER_FORMAT)).Nodes.Add("~");
					} else {
						nodes = nodes[key].Nodes;
						key = sb.CategoryCode + "-" + sb.Header + "-" + sb.no.ToString() + "-" + sb.row.ToString() + "-";
						if (!nodes.ContainsKey(key)) {
							nodes.Add(key, "R" + sb.row.ToString(ValrovexConst.BOXROW_FORMAT)).Nodes.Add("~");
							continue;
						}
						nodes = nodes[key].Nodes;
						key = sb.CategoryCode + "-" + sb.Header + "-" + sb.no.ToString() + "-" + sb.row.ToString() + "-" + sb.separator;
						if (!nodes.ContainsKey(key)) {
							nodes.Add(sb.SBLocation, sb.separator);
						}
					}
				}
			}
			// Sorting keeps added nodes in order alongside those loaded earlier.
			treeView1.Sort();
		}

		/// <summary>
		/// Walks category, box, row and separator, expanding each level to load its children before
		/// looking up the next key, then shows and selects the leaf. Only the category is checked;
		/// the deeper keys are looked up directly.
		/// </summary>
		internal void SelectLocation(StorageBox sb) {
			var nodes = treeView1.Nodes[0].Nodes; //category
			if (nodes.ContainsKey(sb.CategoryCode)) {
				ExpandNodeChilds(nodes[sb.CategoryCode]); //Box-n
				var boxes = nodes[sb.CategoryCode].Nodes;
				string key = sb.CategoryCode + "-" + sb.Header + "-" + sb.no.ToString() + "-" + "0" + "-";
				ExpandNodeChilds(boxes[key]); //row
				var rows = boxes[key].Nodes;
				key = sb.CategoryCode + "-" + sb.Header + "-" + sb.no.ToString() + "-" + sb.row.ToString() + "-";
				ExpandNodeChilds(rows[key]); //separator
				var seps = rows[key].Nodes;
				key = sb.CategoryCode + "-" + sb.Header + "-" + sb.no.ToString() + "-" + sb.row.ToString() + "-" + sb.separator;
				ShowNodeChilds(seps[key]); //leaf
				this.treeView1.SelectedNode = seps[key];
			}
		}

		/// <summary>
		/// In the fallback list the first card whose guidTxt matches is selected; otherwise the
		/// card panel selects by name.
		/// </summary>
		internal void SelectCard(string GuidCard) {
			if (_fallback != null && _fallback.Visible) {
				for (int i = 0; i < _fallback.Items.Count; i++) {
					if (((Card)_fallback.Items[i]).guidTxt == GuidCard) {
						_fallback.SelectedIndex = i;
						break;
					}
				}
			} else {
				this._cardDetailsView.fph.SelectedName = GuidCard;
			}
		}

		/// <summary>
		/// Saves rotations of modified cards whose recto or verso rotation changed, inside one
		/// transaction on each database; the main transaction is ended before the common one, then
		/// cards are sent for transfer if any update asked for it.
		/// </summary>
		private void btnSaveRot_Click(object sender, EventArgs e) {
			bool needTransfer = false;
			using (var commTrans = _mcMain.commDbMan.GetTransaction())
			using (var dbTrans = _dbMan.GetTransaction()) {
				foreach (KRectoVersoDetails krvd in _cardDetailsView.ActiveKrvds) {
					Card card = krvd.card;
					if (card.modified) {
						if (card.recto.originalRotation != card.recto.rotation
							|| card.verso.originalRotation != card.verso.rotation) {
							needTransfer |= _mcMain.dbMan.kdbCards.UpdateCardInfos(card, false, dbTrans, commTrans);
						}
					}
				}
				_dbMan.EndTransaction(dbTrans);
				_mcMain.commDbMan.EndTransaction(commTrans);
			}
			if (needTransfer) {
				_mcMain.CardsToTransfer();
			}
			this.ShowSaveRotationsButton(false);
		}

		/// <summary>
		/// Keeps the selection visible when focus leaves the tree by painting it in highlight
		/// colours and remembering it for AfterSelect.
		/// </summary>
		private void treeView1_Validating(object sender, CancelEventArgs e) {
			if (treeView1.SelectedNode != null) {
				treeView1.SelectedNode.BackColor = SystemColors.Highlight;
				treeView1.SelectedNode.ForeColor = SystemColors.Window;
				previousSelectedNode = treeView1.SelectedNode;
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				_cardDetailsView.Dispose();
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; btnSaveRot and flpFilter start in flowLayoutPanel1 and are moved by the
		/// constructor, flpFilter only when filters exist, and ShowNodeChilds clears
		/// flowLayoutPanel1's controls on every selection.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			this.splitContainer1 = new SplitContainer();
			this.kapTree = new KActionPanel();
			this.treeView1 = new TreeView();
			this.kapView = new KActionPanel();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.listBox1 = new ListBox();
			this.btnSaveRot = new kFaButton();
			this.toolTip1 = new ToolTip(this.components);
			this.flpFilter = new FlowLayoutPanel();
			((ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.kapTree.SuspendLayout();
			this.kapView.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.FixedPanel = FixedPanel.Panel1;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.kapTree);
			this.splitContainer1.Panel2.Controls.Add(this.kapView);
			this.splitContainer1.Size = new Size(606, 563);
			this.splitContainer1.SplitterDistance = 202;
			this.splitContainer1.TabIndex = 0;
			// 
			// kapTree
			// 
			this.kapTree.Controls.Add(this.treeView1);
			this.kapTree.Dock = DockStyle.Fill;
			this.kapTree.LabelHeight = 26;
			this.kapTree.Location = new Point(0, 0);
			this.kapTree.Name = "kapTree";
			this.kapTree.Size = new Size(202, 563);
			this.kapTree.TabIndex = 0;
			this.kapTree.Text = "Text";
			// 
			// treeView1
			// 
			this.treeView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.treeView1.Location = new Point(3, 27);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new Size(199, 536);
			this.treeView1.TabIndex = 26;
			this.treeView1.BeforeExpand += new TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.treeView1.AfterSelect += new TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.Validating += new CancelEventHandler(this.treeView1_Validating);
			// 
			// kapView
			// 
			this.kapView.Controls.Add(this.flowLayoutPanel1);
			this.kapView.Dock = DockStyle.Fill;
			this.kapView.LabelHeight = 26;
			this.kapView.Location = new Point(0, 0);
			this.kapView.Name = "kapView";
			this.kapView.Size = new Size(400, 563);
			this.kapView.TabIndex = 0;
			this.kapView.Text = "Text";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Controls.Add(this.listBox1);
			this.flowLayoutPanel1.Controls.Add(this.btnSaveRot);
			this.flowLayoutPanel1.Controls.Add(this.flpFilter);
			this.flowLayoutPanel1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.flowLayoutPanel1.Location = new Point(3, 27);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(397, 536);
			this.flowLayoutPanel1.TabIndex = 26;
			// 
			// listBox1
			// 
			this.listBox1.FormattingEnabled = true;
			this.listBox1.Location = new Point(3, 3);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new Size(120, 95);
			this.listBox1.TabIndex = 0;
			// 
			// btnSaveRot
			// 
			this.btnSaveRot.FaText = "\uF058";
			this.btnSaveRot.Location = new Point(126, 0);
			this.btnSaveRot.Margin = new Padding(0);
			this.btnSaveRot.Name = "btnSaveRot";
			this.btnSaveRot.Size = new Size(130, 26);
			this.btnSaveRot.TabIndex = 1;
			this.btnSaveRot.Text = "@SaveRot";
			this.btnSaveRot.Visible = false;
			this.btnSaveRot.Click += new EventHandler(this.btnSaveRot_Click);
			// 
			// flpFilter
			// 
			this.flpFilter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.flpFilter.BackColor = Color.DarkOrange;
			this.flpFilter.ForeColor = Color.White;
			this.flpFilter.Location = new Point(0, 101);
			this.flpFilter.Margin = new Padding(0);
			this.flpFilter.Name = "flpFilter";
			this.flpFilter.Size = new Size(285, 26);
			this.flpFilter.TabIndex = 30;
			// 
			// CardsTreeView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(606, 563);
			this.ControlBox = false;
			this.Controls.Add(this.splitContainer1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "CardsTreeView";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "CardsTreeView";
			this.Activated += new EventHandler(this.CardsTreeView_Activated);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.kapTree.ResumeLayout(false);
			this.kapTree.PerformLayout();
			this.kapView.ResumeLayout(false);
			this.kapView.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
