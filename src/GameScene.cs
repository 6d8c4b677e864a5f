/// <summary>
/// Scene identifiers splash, loading, mainMenu and game, numbered 0 to 3.
/// </summary>
public enum GameScene
{
	splash,
	loading,
	mainMenu,
	game
}
