/*
 * Explicit values 0, 1 and 2 keep each zone's number fixed regardless of member order.
 */
namespace Valrovex.PelritixLib
{
	public enum ShippingType
	{
		SameCountry = 0,
		UsaCanada = 1,
		Internationnal = 2
	}
}
