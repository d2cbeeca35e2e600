namespace Valrovex.Pelritix
{
	/// <summary>
	/// The kind of a query element: it picks the value editor (ParamBetween, ParamLike, ParamYesNo,
	/// ParamIn) and the SQL shape QueryElem builds. Saved queries write it by name (ftype).
	/// </summary>
	public enum QueryElemTypes
	{
		LogicalAnd,
		LogicalOr,
		BetweenInt,
		BetweenReal,
		Like,
		YesNo,
		In,
		InStatus,
		InCategory,
		InQuality
	}
}
