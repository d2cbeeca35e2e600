/*
 * Callback receiving one ProductLookup and returning nothing.
 */
namespace Valrovex.PelritixUILib
{
	public delegate void CallbackSelectedProduct(ProductLookup pl);
}
