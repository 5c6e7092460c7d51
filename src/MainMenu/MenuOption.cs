/*
 * Enumerates the main menu screens, from game and event selection to network setup and an error
 * screen.
 */
namespace MainMenu
{
	public enum MenuOption
	{
		None,
		MainMenu,
		NewGame,
		LoadGame,
		HighScoresMain,
		AchievementsMain,
		HighScoresEvent,
		HighScoresPentathlon,
		OptionsiPad,   
		Training,
		PlayerCharacterSelect, 
		PlayerNumberSelect,  
		GameTypeSelect,
		SingleEventSelect,
		PentathlonEventSelect,
		Credits,
		NetworkModeSelect,
		NetworkConnect,
		NetworkWaitingSetup,
		ErrorMessageScreen
	}
}
