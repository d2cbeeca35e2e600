/*
 * A dialog that reports the pick, card and invoice counts of a shipment and lists one feedback
 * editor per order. Orders whose Origin is "EBAY" get an eBay editor, and all others get a
 * Valrovex one. AddOrdersForFeedBack fills the list after construction. Done then reads each
 * editor, keeps the dialog open on the first incomplete entry, and closes with OK only when every
 * entry passes.
 */
using System;
using Valrovex.PelritixUILib;
using Valrovex.PelritixLib;
using log4net;
using System.Windows.Forms;

namespace Valrovex.Pelritix
{
	public partial class CompleteShipper : CustomFontBaseForm
	{
		private MCMain _mcMain;
		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		private DB.Order[] _orders;

		public CompleteShipper(MCMain mcMain, int CntPick, int CntCards, int CntInvoices)
		{
			_mcMain = mcMain;
			InitializeComponent();
			LanguageManager lm = LanguageManager.Instance;
			lm.SetControlsText(this);

			lbTitle.Text = string.Format(lm.GetAppText("SHCTitle"), CntPick, CntCards, CntInvoices);
			lbRem1.Text = string.Format(lm.GetAppText("SHCCards"), CntCards);
			lbRem2.Text = string.Format(lm.GetAppText("SHCInv"), CntInvoices);
			lbRem3.Text = string.Format(lm.GetAppText("SHCBuyer"), CntInvoices);
		}

		public void AddOrdersForFeedBack(DB.Order[] orders)
		{
			_orders = orders;
			foreach (DB.Order o in _orders)
			{
				if (o.Origin == "EBAY")
				{
					FeedbackEbay fb = new FeedbackEbay();
					fb.SetOrder(_mcMain, o);
					flowLayoutPanel1.Controls.Add(fb);
				}
				else
				{
					FeedbackValrovex fb = new FeedbackValrovex();
					// Orders with both ratings at zero are preset to 5 for each, which changes the
					// passed order object itself.
					if (o.RateEase == 0 && o.RateFast == 0)
					{
						o.RateEase = o.RateFast = 5;
					}
					fb.SetOrder(_mcMain, o);
					flowLayoutPanel1.Controls.Add(fb);
				}
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		private void btnValidate_Click(object sender, EventArgs e)
		{
			// Checks run in list order. The first failure shows a message and returns without
			// setting DialogResult, so the dialog stays open.
			foreach (Control ctrl in flowLayoutPanel1.Controls)
			{
				if (ctrl is FeedbackEbay)
				{
					DB.Order o = ((FeedbackEbay)ctrl).ReadValues();
					// Any rating other than int.MinValue needs a non-empty comment.
					if (o.esc.rating != int.MinValue && string.IsNullOrEmpty(o.esc.comment))
					{
						ValrovexUIHelper.MsgBoxInfo(string.Format(LanguageManager.Instance.GetAppText("CSRate"), o.vBuyerName));
						return;
					}
					if (o.esc.MarkAsShipped)
					{
						// The XOR rejects a carrier without a tracking number or a tracking number
						// without a carrier, so both given or both empty pass.
						if ((String.IsNullOrEmpty(o.esc.ShippingCarrier)) ^ (String.IsNullOrEmpty(o.esc.TrackingNumber)))
						{
							ValrovexUIHelper.MsgBoxInfo(LanguageManager.Instance.GetAppText("SCTrackF"));
							return;
						}
					}
				}
				else if (ctrl is FeedbackValrovex)
				{
					DB.Order o = ((FeedbackValrovex)ctrl).ReadValues();
					// The same XOR rule applies to the two ratings: both zero or both non-zero is
					// accepted.
					if (o.RateEase == 0 ^ o.RateFast == 0)
					{
						ValrovexUIHelper.MsgBoxInfo(string.Format(LanguageManager.Instance.GetAppText("CSKRate"), o.vBuyerName));
						return;
					}
				}
			}

			DialogResult = DialogResult.OK;
		}
	}
}
