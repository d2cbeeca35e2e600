namespace Valrovex.PelritixUILib
{
	public enum PageType
	{
		VideoTutorial, Message, Help
	}
}
