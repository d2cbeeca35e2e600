/*
 * Holds one static volatile flag, so that a write from one thread is seen by reads on other
 * threads.
 */
namespace Valrovex.PelritixLib
{
	public class ValrovexEnd
	{
		//stopping thread
		public static volatile bool suspend;
	}
}
