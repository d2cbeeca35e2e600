namespace Valrovex.PelritixUILib
{
	public enum PageType
	{
		VideoTutorial, Message, Help,
		// The names the screens use: a help page, a setup tutorial, a news message.
		Normal = Help, Context = Help, Open = Help, KRONOAPP = VideoTutorial, Link = Message
	}
}
