// TEMPORARY (issue 13): stands in for KMainForm.cs only until the screens
// it opens are in the build; MCMain and the screens are compiled against these members. Each class
// here is deleted when its real file comes in (delete its Remove line and the class below).
// Nothing here runs the real window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Valrovex.PelritixLib;
using Valrovex.PelritixUILib;
using Valrovex.DB;
using Valrovex.CommLib;

namespace Valrovex.Pelritix
{
	public class KMainForm : CustomFontBaseForm
	{
		private MCMain _mcMain;

		public KMainForm(MCMain mcMain)
		{
			_mcMain = mcMain;
			_mcMain.kmf = this;
		}

		public ContextMenuStrip CardMenu { get { throw Pending(); } }
		public event EventHandler OffersReceived;
		public event EventHandler<InvoicesChangedArgs> InvocesChanged;

		private static Exception Pending() { return new NotImplementedException("KMainForm.cs is not in the build yet"); }

		internal void ViewInLoc(Card card) { throw Pending(); }
		internal void EditOneCard(int dcardDbId) { throw Pending(); }
		public void ThereIsNewOfferOrNotPaid() { throw Pending(); }
		public void ThereIsNewInvoicesToShip() { throw Pending(); }
		public void ThereIsNewScans() { throw Pending(); }
		public void InvoiceWhereChanged(object sender, Guid[] OrderIds) { throw Pending(); }
		public void OffersWhereReceived(object sender) { throw Pending(); }
		internal void AddChildFormFa(Form f, string fa_icon, string tsbName) { throw Pending(); }
		public void AddCardsChild(Form f, string imafeFile, int rotation, string tsbName) { throw Pending(); }
		public void RemoveChildForm(Form f) { throw Pending(); }
		public void RemoveCardsChild(Form f) { throw Pending(); }
		public void RefreshChildViews(bool newCards) { throw Pending(); }
		public void MakeActive(Form f) { throw Pending(); }
		public bool ActivateSubWindow(string tsbName) { throw Pending(); }
		internal void DoBatchChange(string WantedStatus, List<Card> cards, bool QRCodeDefinesSerie, string ForwardInfo) { throw Pending(); }
		internal void UpdateGroupDocCnt(Guid GrpId, int DocCnt) { throw Pending(); }
		internal void ShowScanIcon() { throw Pending(); }
		internal void ShowSalesIcons() { throw Pending(); }
		internal void EditOrderDetails(Order o) { throw Pending(); }
	}
}
