/*
 * Setup stages; StoreCompleted is 99, set apart from the sequential 0 to 2.
 */
namespace Valrovex.PelritixLib
{
	public enum StepGeneralSetup
	{
		Initial = 0,
		Logged = 1,
		StoreNotCompleted = 2,
		StoreCompleted = 99
	}
}
