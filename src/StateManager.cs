/// <summary>
/// The game's current state. Setting a different state tells OnGameStateChanged, which is how
/// GameManager reacts to entering the main menu or the end of the boss level.
/// </summary>
public class StateManager
{
	public enum GameState
	{
		MainMenu,
		PuzzleSelect,
		Playing,
		Playing_PlacingObject,
		Playing_EditingObject,
		Playing_SelectObject,
		Playing_DeleteObject,
		Playing_LockObjects,
		Playing_RaiseBlocks,
		Playing_LowerBlocks,
		Playing_Running,
		Paused,
		Paused_ShowObjectives,
		GameComplete
	}

	public delegate void GameStateChanged(GameState newState);
	public event GameStateChanged OnGameStateChanged;

	private GameState currentGameState = GameState.MainMenu;

	public GameState CurrentGameState
	{
		get { return currentGameState; }
		set
		{
			if (currentGameState != value)
			{
				currentGameState = value;
				if (OnGameStateChanged != null)
				{
					OnGameStateChanged(value);
				}
			}
		}
	}
}
