/*
 * A plain holder with one public boolean field, Invoice, and no behaviour.
 */
namespace Valrovex.Pelritix
{
	public class RefreshView
	{
		public bool Invoice;

		public RefreshView()
		{
		}
	}
}
