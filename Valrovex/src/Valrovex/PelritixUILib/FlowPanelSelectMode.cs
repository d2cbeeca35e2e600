/*
 * Selection modes none, single and multiple; none is 0, the default.
 */
namespace Valrovex.PelritixUILib
{
	public enum FlowPanelSelectMode
	{
		none,
		single,
		multiple
	}
}
