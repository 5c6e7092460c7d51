/*
 * Holds the pentathlon event count shared by the menu screens.
 */
namespace MainMenu
{
	public class MainMenuConstants
	{
		public const int NumberOfEventsForPentathlon = 5;
	}
}
