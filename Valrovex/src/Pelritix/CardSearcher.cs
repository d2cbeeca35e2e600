/*
 * Shows as tiles the cards found by a free-text search or by a saved query, each capped at
 * MaxCards. Search and RunQuery each remember their own input and clear the other's, so only the
 * last kind of search is kept. RefreshView, which may be called from any thread, sets a
 * pending-refresh flag that the Activated handler consumes by running that last search again. Both
 * searches end in ShowCards, which updates the heading with a count and hands the cards to the
 * CardDetailsView that draws the tiles and tracks selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Valrovex.DB;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;

namespace Valrovex.Pelritix
{
	/// <summary>
	/// The "Search" view: a free-text search over the cards' word index (CardSearch.Search), or a
	/// saved query picked or built in QueryManage; the cards found show as tiles, to edit one or
	/// all. The last search is run again when the cards change (RefreshView).
	/// </summary>
	public class CardSearcher : CustomFontBaseForm
	{
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		// As the location view, no more tiles than this are shown.
		private const int MaxCards = 300;

		private MCMain _mcMain;
		private CardDetailsView _cardDetailsView;
		private ValrovexUiUtil _kuiu = new ValrovexUiUtil();
		private List<QueryElem> _lastQuery;
		private string _lastPhrase;
		/// <summary>
		/// Set by RefreshView and cleared when the refresh actually runs.
		/// </summary>
		private bool _defferedRefresh;

		private IContainer components;
		private KActionPanel kapView;
		private FlowLayoutPanel flowLayoutPanel1;
		private TextBox txtSearch;
		private CheckBox chkExact;
		private ToolTip toolTip1;

		public CardSearcher(MCMain mcMain)
		{
			_mcMain = mcMain;
			InitializeComponent();
			LanguageManager lm = LanguageManager.Instance;
			lm.SetControlsText(this);
			kapView.Text = lm.GetAppText("Search");

			kapView.innerActionsPanel.Controls.Add(txtSearch);
			kapView.innerActionsPanel.Controls.Add(chkExact);
			// Each pair is a button name, which Actions_Click switches on and which is also the
			// tooltip's text key, and its icon glyph.
			foreach (string[] b in new[] { new[] { "Search", "\uF002" }, new[] { "Queries", "\uF0B0" }, new[] { "EditCur", "\uF040" }, new[] { "EditAll", "\uF0CE" } })
			{
				Button btn = _kuiu.ValrovexButton(b[0], b[1], 26, 14);
				btn.Click += Actions_Click;
				kapView.innerActionsPanel.Controls.Add(btn);
				toolTip1.SetToolTip(btn, lm.GetAppText(b[0]));
			}

			_cardDetailsView = new CardDetailsView(flowLayoutPanel1, mcMain.kmf.CardMenu);
			// Double-clicking a tile opens the selected card, as the EditCur button does.
			_cardDetailsView.fph.DoubleClick += (s, e) => EditCurCard();
			_cardDetailsView.SelectMode = FlowPanelSelectMode.multiple;
		}

		void Actions_Click(object sender, EventArgs e)
		{
			switch (((Button)sender).Name)
			{
				case "Search":
					Search(txtSearch.Text);
					break;
				case "Queries":
					using (QueryManage qm = new QueryManage(_mcMain))
					{
						// Only a Yes result with parameters runs a query; any other close leaves
						// the tiles unchanged.
						if (qm.ShowDialog() == DialogResult.Yes && qm.AllParams != null)
							RunQuery(qm.AllParams);
					}
					break;
				case "EditCur":
					EditCurCard();
					break;
				case "EditAll":
					EditAllCards();
					break;
			}
		}

		void txtSearch_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				Search(txtSearch.Text);
				// Keeps the Return key from reaching the text box after the search has run.
				e.SuppressKeyPress = true;
			}
		}

		/// <summary>
		/// The cards whose words match the phrase, best score first.
		/// </summary>
		internal List<Card> Search(string phrase)
		{
			_lastPhrase = phrase;
			_lastQuery = null;
			List<Card> cards = new List<Card>();
			// A blank phrase shows an empty list with a count of 0, yet is still remembered as the
			// last phrase.
			if (!string.IsNullOrWhiteSpace(phrase))
			{
				// Only the first MaxCards ids are looked up, and ids with no card are skipped, so
				// Index stays dense: if the second id has no card, the third becomes Index 1.
				foreach (int id in _mcMain.CardFreeTextSearcher.Search(phrase, chkExact.Checked, true).Take(MaxCards))
				{
					Card c = _mcMain.dbMan.kdbCards.GetCardFromId(id);
					if (c != null)
					{
						c.Index = cards.Count;
						cards.Add(c);
					}
				}
			}
			ShowCards(cards, "\"" + phrase + "\"");
			return cards;
		}

		/// <summary>
		/// The cards a saved query selects; none when a value asked at run time was cancelled.
		/// </summary>
		internal List<Card> RunQuery(List<QueryElem> elems)
		{
			_lastQuery = elems;
			_lastPhrase = null;
			List<Card> cards = new List<Card>();
			SqlCeCommand cmd = QueryElem.CreateSqlCommand(elems, _mcMain, "*");
			// A null command skips the database and shows an empty list.
			if (cmd != null)
			{
				cmd.Connection = _mcMain.dbMan.SqlCnx;
				_mcMain.dbMan.kdbCards.GetCardsFromCommand(cmd, ref cards);
				cmd.Dispose();
			}
			// Unlike Search, every matching card is read before the list is cut to MaxCards.
			if (cards.Count > MaxCards)
				cards = cards.GetRange(0, MaxCards);
			ShowCards(cards, string.Join(" ", elems));
			return cards;
		}

		private void ShowCards(List<Card> cards, string what)
		{
			// The list is passed by ref, so the call may replace it before it is counted and
			// shown.
			_mcMain.aiDataDB.kdbAIData.SetAIDataAndSKUToExistingCards(ref cards);
			kapView.Text = LanguageManager.Instance.GetAppText("Search") + " " + what + " (" + cards.Count + ")";
			_cardDetailsView.SetCards(cards);
		}

		void EditCurCard()
		{
			KRectoVersoDetails krvd = _cardDetailsView.GetSelected();
			if (krvd != null)
				_mcMain.kmf.EditOneCard(krvd.card.dbId);
		}

		void EditAllCards()
		{
			// The first card's recto file name and rotation go to AddCardsChild with the new
			// editor.
			List<Card> cards = _cardDetailsView.ActiveKrvds.Select(k => k.card).ToList();
			if (cards.Count > 0)
			{
				CardEdit c = new CardEdit(_mcMain, false);
				c.EditCards(cards);
				c.Text = kapView.Text;
				((KMainForm)MdiParent).AddCardsChild(c, cards[0].recto.fileName, (int)cards[0].recto.rotation, "LG");
			}
		}

		/// <summary>
		/// Runs the last search again now, or when the view is next activated.
		/// </summary>
		internal void RefreshView(bool Now)
		{
			// Calls from other threads are marshalled to the UI thread, blocking until done,
			// before the flag or controls are touched.
			if (InvokeRequired)
			{
				Invoke(new Action(() => RefreshView(Now)));
				return;
			}
			_defferedRefresh = true;
			// The null arguments are harmless: the handler ignores sender and e.
			if (Now)
				CardSearcher_Activated(null, null);
		}

		void CardSearcher_Activated(object sender, EventArgs e)
		{
			// Without a pending refresh, activating the view does not repeat the search.
			if (!_defferedRefresh)
				return;
			_defferedRefresh = false;
			// _lastQuery is checked first; Search and RunQuery leave at most one of the two set.
			if (_lastQuery != null)
				RunQuery(_lastQuery);
			else if (_lastPhrase != null)
				Search(_lastPhrase);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys e)
		{
			// Keys go to the tile view unless the search box has focus; true marks the key as
			// handled.
			if (!txtSearch.Focused && _cardDetailsView.ProcessKey(e))
				return true;
			return base.ProcessCmdKey(ref msg, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// InitializeComponent always assigns components, so the tile view is disposed on
				// every disposing call.
				_cardDetailsView.Dispose();
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			this.kapView = new KActionPanel();
			this.flowLayoutPanel1 = new FlowLayoutPanel();
			this.txtSearch = new TextBox();
			this.chkExact = new CheckBox();
			this.toolTip1 = new ToolTip(this.components);
			this.kapView.SuspendLayout();
			this.SuspendLayout();
			// 
			// kapView
			// 
			this.kapView.Controls.Add(this.flowLayoutPanel1);
			this.kapView.Dock = DockStyle.Fill;
			this.kapView.LabelHeight = 26;
			this.kapView.Location = new Point(0, 0);
			this.kapView.Name = "kapView";
			this.kapView.Size = new Size(606, 563);
			this.kapView.TabIndex = 0;
			this.kapView.Text = "Text";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.flowLayoutPanel1.AutoScroll = true;
			this.flowLayoutPanel1.Location = new Point(3, 27);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new Size(600, 536);
			this.flowLayoutPanel1.TabIndex = 1;
			// 
			// txtSearch
			// 
			this.txtSearch.Margin = new Padding(3, 3, 3, 0);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new Size(220, 20);
			this.txtSearch.TabIndex = 0;
			this.txtSearch.KeyDown += new KeyEventHandler(this.txtSearch_KeyDown);
			// 
			// chkExact
			// 
			this.chkExact.AutoSize = true;
			this.chkExact.Name = "chkExact";
			this.chkExact.TabIndex = 1;
			this.chkExact.Text = "@Exact";
			// 
			// CardSearcher
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(606, 563);
			this.ControlBox = false;
			this.Controls.Add(this.kapView);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "CardSearcher";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "CardSearcher";
			this.Activated += new EventHandler(this.CardSearcher_Activated);
			this.kapView.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
