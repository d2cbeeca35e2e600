/*
 * Supplies the fixed catalogue of fields a card query may test. Each entry pairs a Cards column
 * name with the label shown to the user and with the element type that decides how its condition
 * is edited and compiled.
 */
namespace Valrovex.Pelritix
{
	public class QueryFields
	{
		public QueryField[] fields;

		public QueryFields()
		{
			// The first argument is written into SQL as the column name, so it has to match a
			// column of Cards; the second is used only for display.
			fields = new QueryField[]
			{
				new QueryField("Status","Status",QueryElemTypes.InStatus),
				new QueryField("Category","Category",QueryElemTypes.InCategory),
				new QueryField("Year","Year",QueryElemTypes.BetweenInt),
				new QueryField("BuyNow","Sale Price",QueryElemTypes.BetweenReal),
				new QueryField("Auction","Auction Price",QueryElemTypes.BetweenReal),
				new QueryField("Suggested","Value$",QueryElemTypes.BetweenReal),
				new QueryField("Quality","Quality",QueryElemTypes.InQuality),
				new QueryField("Product","Product",QueryElemTypes.Like),
				new QueryField("Showcase","Team",QueryElemTypes.Like),
				new QueryField("Description","Description",QueryElemTypes.Like),
				new QueryField("CardNumber","Card Number",QueryElemTypes.Like),
				new QueryField("Rookie","Rookie",QueryElemTypes.YesNo),
				new QueryField("HandSigned","Hand Signed",QueryElemTypes.YesNo),
				new QueryField("Memorabilia","Memorabilia",QueryElemTypes.Like),
				new QueryField("SerialNumbered","Serial Numbered",QueryElemTypes.Like),
				new QueryField("Grade","Grade",QueryElemTypes.BetweenReal),
				new QueryField("Grader","Grading Cie",QueryElemTypes.Like),
				new QueryField("Special","Special",QueryElemTypes.Like),
				new QueryField("SubTitle","Sub Title",QueryElemTypes.Like),
				new QueryField("CardsInPhoto","Cards in set",QueryElemTypes.BetweenInt),
				new QueryField("SBLocation","Location",QueryElemTypes.Like),
                new QueryField("CSKU", "Client SKU", QueryElemTypes.Like),
                new QueryField("SoldPrice", "Sold Price", QueryElemTypes.Like)
            };
        }
	}
}
