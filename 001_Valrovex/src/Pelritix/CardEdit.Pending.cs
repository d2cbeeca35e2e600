// TEMPORARY: stands in for eBayHelpers (the eBay screens) only until its file is in the build;
// CardEdit and EditOneCard are compiled against this member. The class here is deleted when its
// real file comes in. Nothing here does the real work: each call says so.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Valrovex.PelritixLib;

namespace Valrovex.Pelritix
{
	internal static class eBayHelpers
	{
		internal static bool ListWithEbayOptions(MCMain mcMain, Valrovex.DB.eBayCard[] ebayDatas) { throw new NotImplementedException("eBayHelpers is not in the build yet"); }
	}
}
