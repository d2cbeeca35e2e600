/*
 * Callback shape taking one action string and returning nothing.
 */
namespace Valrovex.PelritixLib
{
	public delegate void DelegateReportAction(string action);
}
