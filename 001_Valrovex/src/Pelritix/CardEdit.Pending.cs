// TEMPORARY: stands in for eBayHelpers (the eBay screens) only until its file is in the build;
// CardEdit is compiled against this member. The class is deleted when its real file comes in.
// Nothing here does the real work: the call says so.
using System;

namespace Valrovex.Pelritix
{
	internal static class eBayHelpers
	{
		internal static bool ListWithEbayOptions(MCMain mcMain, Valrovex.DB.eBayCard[] ebayDatas) { throw new NotImplementedException("eBayHelpers is not in the build yet"); }
	}
}
