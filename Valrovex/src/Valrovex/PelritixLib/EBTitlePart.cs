/*
 * Names the pieces a title can be built from; None is 0.
 */
namespace Valrovex.PelritixLib
{
	public enum EBTitlePart
	{
		None, Year, Set, Description, Rookie, HandSigned, Memorabilia, SerialNumbered, Grade, Team, CardNumber, Special, Product
	}
}
