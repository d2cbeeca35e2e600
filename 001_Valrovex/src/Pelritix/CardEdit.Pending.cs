// TEMPORARY: stands in for kEditDetails and ProductLookup (issue 7) and eBayHelpers (the eBay
// screens) only until their files are in the build; CardEdit and EditOneCard are compiled against
// these members. Each class here is deleted when its real file comes in. Nothing here does the
// real work: each call says so.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.PelritixUILib
{
	public class kEditDetails : UserControl
	{
		private static Exception Pending() { return new NotImplementedException("kEditDetails is not in the build yet"); }

		public Card card { get; set; }
		public bool DocumenterMode { get; set; }
		public bool EditEnabled { get; set; }
		public event EventHandler LocationClicked;
		public event EventHandler FieldChanged;
		public event EventHandler StatusButtonClicked;

		public void SetACM(AutoCompleteManager acm) { throw Pending(); }
		public void CompleteInitialisation(ValrovexMain km, DictionnaryManager dm, AutoCompleteManager acm, ProductManagerV2 pm) { throw Pending(); }
		public bool ReadFieldsUpdateCard() { throw Pending(); }
		public void UpdateSpecificField(int col) { throw Pending(); }
	}

	public class ProductLookup : Form
	{
		public ProductLookup(ProductCategory pc, CallbackSelectedProduct callback) { throw new NotImplementedException("ProductLookup is not in the build yet"); }

		public string txYear { get; set; }
		public string txProduct { get; set; }
		public string txSerie { get; set; }
	}

	public delegate void CallbackSelectedProduct(ProductLookup pl);
}

namespace Valrovex.Pelritix
{
	internal static class eBayHelpers
	{
		internal static bool ListWithEbayOptions(MCMain mcMain, Valrovex.DB.eBayCard[] ebayDatas) { throw new NotImplementedException("eBayHelpers is not in the build yet"); }
	}
}
