/*
 * Records what rotated something: nothing, software, database or user; NotRotated is 0.
 */
namespace Valrovex.PelritixLib
{
	public enum RotatedBy
	{
		NotRotated,
		Software,
		Database,
		User
	}
}
