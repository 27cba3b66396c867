/// <summary>
/// Where the player was: the start scene goes back to the main menu for the menu states and to
/// the gameplay scene otherwise.
/// </summary>
public enum GameState
{
	Menu,
	MainMenu,
	Gameplay
}
