/*
 * Checks the in-level pause dialog: how it slides in, what it lists, how it blocks the screens
 * below, options opened over it, Continue restoring the earlier state, and Quit's confirmation and
 * cleanup. StartLevel1 opens original puzzle 1, starts it and answers No to the prompt that
 * follows, so each test begins from a fresh game in level 1.
 */
using UnityEngine;
using Xunit;

public class PauseTests
{
	static TestGame StartLevel1()
	{
		var game = new TestGame();
		// The waits let fades finish; No dismisses the prompt shown after Start.
		game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 1", "wait 2", "click Start !", "wait 3", "click No", "wait 1");
		return game;
	}

	static StateManager.GameState State
	{
		get { return GameManager.Instance.StateManager.CurrentGameState; }
	}

	[Fact]
	public void PauseLevel1OpenOptionsContinueThenQuitToTheMenuAndStartLevel2()
	{
		using (var game = StartLevel1())
		{
			game.Do("click Pause", "wait 1", "click ?", "wait 1", "click OK", "wait 1", "click Continue", "wait 1");
			Assert.Equal(StateManager.GameState.Playing, State);
			game.Do("click Pause", "wait 1", "click Quit", "wait 1", "click Yes", "wait 2");
			Assert.Equal(StateManager.GameState.MainMenu, State);
			Assert.Contains("\"Select a Puzzle\"", game.Show());
			game.Do("click 2", "wait 2");
			Assert.Equal(2, GameManager.Instance.CurrentLevel.LevelData.LevelNumber);
			Assert.Contains("\"Start !\"", game.Show());
			game.NoExceptions();
		}
	}

	[Fact]
	public void PauseSlidesInListsWhatWasProvidedAndBlocksTheScreensBelow()
	{
		using (var game = StartLevel1())
		{
			game.Do("click Pause");
			// Right after Pause the dialog is still sliding in, so Continue is left of its final x
			// of 598.
			Assert.True(game.Control("Continue").Rect.x < 598);
			game.Do("wait 1");
			Assert.Equal(598, game.Control("Continue").Rect.x);
			// Lists level 1's requirement with none delivered: 0 of 5 white medium cubes.
			Assert.Contains("\"0/5 Medium cubes (White)\"", game.Show());
			Assert.Equal(StateManager.GameState.Paused, State);
			Assert.False(GUIManager.Instance.GUIScreensEnabled);
			Assert.False(game.Control("Add New").Enabled);
			// Clicking the disabled Add New must not open the inventory.
			game.Do("click Add New", "wait 1");
			Assert.False(Inventory.Instance.Visible);
			game.NoExceptions();
		}
	}

	[Fact]
	public void OptionsOpenOverThePauseDialogWhichStaysBelow()
	{
		using (var game = StartLevel1())
		{
			game.Do("click Pause", "wait 1", "click ?", "wait 1");
			string shown = game.Show();
			Assert.Contains("\"RESET\"", shown);
			Assert.Contains("\"Continue\"", shown);
			Assert.False(game.Control("Continue").Enabled);
			game.Do("click OK", "wait 1");
			Assert.DoesNotContain("\"RESET\"", game.Show());
			Assert.True(game.Control("Continue").Enabled);
			game.NoExceptions();
		}
	}

	[Fact]
	public void ContinueReturnsToTheStateBeforeThePause()
	{
		using (var game = StartLevel1())
		{
			// The delete state from before the pause comes back, not plain Playing.
			game.Do("click Delete", "click Pause", "wait 1", "click Continue", "wait 1");
			Assert.Equal(StateManager.GameState.Playing_DeleteObject, State);
			Assert.True(GUIManager.Instance.GUIScreensEnabled);
			// The second Delete click leaves delete mode, and Play runs the machine so Continue
			// must return to running.
			game.Do("click Delete", "click Play", "wait 1", "click Pause", "wait 1", "click Continue", "wait 1");
			Assert.Equal(StateManager.GameState.Playing_Running, State);
			Assert.DoesNotContain("\"Continue\"", game.Show());
			game.NoExceptions();
		}
	}

	[Fact]
	public void QuitAsksFirstAndNoBringsThePauseDialogBack()
	{
		using (var game = StartLevel1())
		{
			game.Do("click Pause", "wait 1", "click Quit", "wait 1");
			Assert.Contains("\"Are you sure you want to quit?\"", game.Show());
			// The confirmation replaces the pause dialog until No is clicked.
			Assert.Null(game.Control("Continue"));
			game.Do("click No", "wait 1");
			Assert.Contains("\"0/5 Medium cubes (White)\"", game.Show());
			Assert.Equal(StateManager.GameState.Paused, State);
			game.Do("click Continue", "wait 1");
			Assert.Equal(StateManager.GameState.Playing, State);
			game.NoExceptions();
		}
	}

	[Fact]
	public void QuitWithTheInventoryOpenOrTheMachineRunningLeavesNothingOfTheLevel()
	{
		// The same checks run once with the inventory open and once with the machine running, each
		// in its own game.
		foreach (string before in new[] { "click Add New", "click Play" })
		{
			using (var game = StartLevel1())
			{
				game.Do(before, "wait 1", "click Pause", "wait 1", "click Quit", "wait 1", "click Yes", "wait 2");
				string shown = game.Show();
				Assert.Equal(StateManager.GameState.MainMenu, State);
				Assert.Contains("\"Select a Puzzle\"", shown);
				Assert.DoesNotContain("Add New", shown);
				Assert.DoesNotContain("\"Inventory\"", shown);
				// No grid tiles, parts or blocks are left in the scene.
				Assert.Empty(Object.FindObjectsOfType(typeof(GridSegment)));
				Assert.Empty(Object.FindObjectsOfType(typeof(MachineObject)));
				Assert.Empty(Object.FindObjectsOfType(typeof(Block)));
				Assert.True(game.Control("1").Enabled);
				game.NoExceptions();
			}
		}
	}
}
