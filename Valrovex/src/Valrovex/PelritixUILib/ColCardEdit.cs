/*
 * Fixed column positions for card editing, numbered 0 to 24 without gaps. They are grouped as
 * identity, card details, listing prices, attributes and sale data.
 */
namespace Valrovex.PelritixUILib
{
	public static class ColCardEdit
	{
		public const int COL_GUID = 0;
		public const int COL_INDEX = 1;

		public const int COL_CATEG = 2;
		public const int COL_QUAL = 3;
		public const int COL_YEAR = 4;
		public const int COL_PRODUCT = 5;
		public const int COL_SERIE = 6;
		public const int COL_TEAM = 7;
		public const int COL_CARDNO = 8;
		public const int COL_DESC = 9;
		public const int COL_STATUS = 10;

		// listing params
		public const int COL_BUYNOW = 11;
		public const int COL_AUCTION = 12;
		public const int COL_SUGGESTED = 13;

		// attributes
		public const int COL_ROOKIE = 14;
		public const int COL_HANDSIGNED = 15;
		public const int COL_MEMORABILIA = 16;
		public const int COL_SERIALNO = 17;
		public const int COL_SPECIAL = 18;
		public const int COL_GRADE = 19;
		public const int COL_GRADER = 20;
		public const int COL_SUBTITLE = 21;
		public const int COL_CSKU = 22;

		public const int COL_SOLDPRICE = 23;
		public const int COL_CARDSINPHOTO = 24;

		/// <summary>
		/// Equals the highest index plus one. Adding a column means giving it index 25 and raising
		/// this to 26.
		/// </summary>
		public const int COUNT_COLS = 25;
	}
}
