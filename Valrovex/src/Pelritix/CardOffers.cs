/*
 * Shows one card's details at the top and a vertical stack of offer rows beneath it. The control
 * grows taller as rows are added and shrinks when they are cleared. The designer-built oneOffer1
 * is kept as a reusable first slot: AddOffer fills it while it is hidden and otherwise creates a
 * new row below it. ClearOffers hides oneOffer1 again and disposes every other row. Clicks on any
 * row are re-raised through this control's own events, and _offersCnt counts the rows that have
 * been filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex;
using Valrovex.PelritixUILib;
using Valrovex.CommLib;
using GarteLix;
using System.Linq;

namespace Valrovex.Pelritix
{
	public partial class CardOffers : UserControl
	{
		/// <summary>
		/// Incremented by each AddOffer and reset to zero by ClearOffers. removeOffer decrements it
		/// only when the row was actually in Controls.
		/// </summary>
		private int _offersCnt;
		KRectoVersoDetails newkrvd;

		public event EventHandler ClickAccept;
		public event EventHandler ClickDecline;
		public event EventHandler ClickCounter;
		public event EventHandler UserClick;

		public CardOffers(Card c, ContextMenuStrip cms)
		{
			InitializeComponent();

			newkrvd = new KRectoVersoDetails();
			newkrvd.card = c;
			newkrvd.Top = newkrvd.Left = 3;
			newkrvd.Font = this.Font;
			newkrvd.ContextMenuStrip = cms;
			newkrvd.Width = this.Width - 6;
			this.Controls.Add(newkrvd);

			// Places the details panel at (3,3) and the first offer row right under it. For
			// example, a details height of 150 puts oneOffer1 at Top 153, and its designer height
			// of 45 makes this control 198 high.
			oneOffer1.Top = newkrvd.Top + newkrvd.Height;
			oneOffer1.Font = this.Font;
			this.Height = oneOffer1.Top + oneOffer1.Height;

			LanguageManager lm = LanguageManager.Instance;
			lm.SetControlsText(this);

			oneOffer1.ClickAccept += new EventHandler(oneOffer_ClickAccept);
			oneOffer1.ClickDecline += new EventHandler(oneOffer_ClickDecline);
			oneOffer1.UserClicked += new EventHandler(oneOffer1_UserClicked);
		}

		void oneOffer1_UserClicked(object sender, EventArgs e)
		{
			if (UserClick != null)
				UserClick(sender, e);
		}

		/// <summary>
		/// Accept, decline and counter are re-raised with the grandparent of the sending control as
		/// sender, whereas UserClick passes the sender through unchanged.
		/// </summary>
		void oneOffer_ClickDecline(object sender, EventArgs e)
		{
			if (ClickDecline != null)
				ClickDecline(((Control)sender).Parent.Parent, e);
		}
		void oneOffer_ClickAccept(object sender, EventArgs e)
		{
			if (ClickAccept != null)
				ClickAccept(((Control)sender).Parent.Parent, e);
		}
		void oneOffer_ClickCounter(object sender, EventArgs e)
		{
			if (ClickCounter != null)
				ClickCounter(((Control)sender).Parent.Parent, e);
		}

		public Guid GetCardGuid()
		{
			return newkrvd.card.guid;
		}
		internal Card GetCard()
		{
			return newkrvd.card;
		}

		internal void ClearOffers()
		{
			// Walks backwards because Controls.Remove shifts later indexes. oneOffer1 is only
			// hidden and moved back under the details so AddOffer can reuse it. Every other row is
			// removed, its height plus margin is subtracted, and it is disposed.
			for (int i = this.Controls.Count - 1; i >= 0; i--)
			{
				Control ctrl = this.Controls[i] as Control;
				if (ctrl is OneOffer)
				{
					if (ctrl.Name == "oneOffer1")
					{
						ctrl.Top = newkrvd.Top + newkrvd.Height + ctrl.Margin.All;
						ctrl.Visible = false;
					}
					else
					{
						this.Controls.Remove(ctrl);
						this.Height -= ctrl.Height + ctrl.Margin.All;
						ctrl.Dispose();
					}
				}
			}
			_offersCnt = 0;
		}
		internal void removeOffer(OneOffer oo)
		{
			if (this.Controls.Contains(oo))
			{
				this.Controls.Remove(oo);
				_offersCnt--;
			}
		}
		/// <summary>
		/// Returns the OneOffer at the highest index in Controls, which may be the hidden
		/// oneOffer1, or null if no OneOffer is present.
		/// </summary>
		internal OneOffer getFirstOffer()
		{
			OneOffer oo = null;
			for (int i = this.Controls.Count - 1; i >= 0; i--)
			{
				Control ctrl = this.Controls[i] as Control;
				if (ctrl is OneOffer)
				{
					oo = (OneOffer)ctrl;
					break;
				}
			}
			return oo;
		}

		internal void AddOffer(WebAccount wa, WebOffer wo, WebRealTime wrt)
		{
			OneOffer oneOffer;
			if (!oneOffer1.Visible)
			{
				oneOffer = oneOffer1;
				oneOffer1.Visible = true;
			}
			else
			{
				oneOffer = new OneOffer();

				this.Controls.Add(oneOffer);
				oneOffer.Left = oneOffer.Margin.All;
				oneOffer.Font = oneOffer1.Font;
				// Appends the row at the current bottom edge. For example, Height 198 with a
				// margin of 3 puts a 45-high row at Top 198 and grows Height to 246.
				oneOffer.Top = this.Height;
				this.Height += oneOffer.Height + oneOffer.Margin.All;

				oneOffer.ClickAccept += new EventHandler(oneOffer_ClickAccept);
				oneOffer.ClickDecline += new EventHandler(oneOffer_ClickDecline);
				oneOffer.UserClicked += new EventHandler(oneOffer1_UserClicked);

				SortOffers();
			}
			// Counter is wired only for offers with an empty offerId, while the eBay overload
			// below wires it for every offer.
			if (wo.offerId == Guid.Empty)
			{
				oneOffer.ClickCounter += new EventHandler(oneOffer_ClickCounter);
			}

			oneOffer.Tag = wo;
			oneOffer.SetOffer(wa, wo, wrt);
			_offersCnt++;
		}

		internal void AddOffer(eBayOffer ebo)
		{
			OneOffer oneOffer;
			if (!oneOffer1.Visible)
			{
				oneOffer = oneOffer1;
				oneOffer1.Visible = true;
			}
			else
			{
				oneOffer = new OneOffer();

				this.Controls.Add(oneOffer);
				oneOffer.Left = oneOffer.Margin.All;
				oneOffer.Font = oneOffer1.Font;
				oneOffer.Top = this.Height;
				this.Height += oneOffer.Height + oneOffer.Margin.All;

				oneOffer.ClickAccept += new EventHandler(oneOffer_ClickAccept);
				oneOffer.ClickDecline += new EventHandler(oneOffer_ClickDecline);
				oneOffer.UserClicked += new EventHandler(oneOffer1_UserClicked);

				SortOffers();
			}

			oneOffer.ClickCounter += new EventHandler(oneOffer_ClickCounter);

			oneOffer.Tag = ebo;
			oneOffer.SetOffer(ebo);
			_offersCnt++;
		}	   

		internal Int32 OffersCnt
		{
			get { return _offersCnt; }
		}
		private void SortOffers()
		{

		}
	}
}
