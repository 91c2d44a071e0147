/*
 * Tests the main menu's screens through TestGame: moving between the puzzle sets and their lists,
 * the half-second screen fade, the progress bars, and the options dialog opened from the menu and
 * from the pause screen. Several tests close one TestGame and open another on the same data path,
 * or on the same Facebook services, to check that options and completed levels survive a restart.
 * Marked and Slider read the recorded GUI draw calls, and CompleteLevel drives a puzzle to its end
 * dialog.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The menu draws a tick (28x29) or a cross (25x24) over a level button's lower right corner.
	static bool Marked(TestGame game, string level, float width)
	{
		Rect button = game.Control(level).Rect;
		// The mark is drawn 30 right of and 23 below the button's corner; a width of 28 picks the
		// tick and 25 the cross.
		return Engine.Drawn.Any(c => c.Kind == "DrawTexture" && c.Rect.x == button.x + 30 && c.Rect.y == button.y + 23 && c.Rect.width == width);
	}

	static string Slider(TestGame game, int index)
	{
		// Sliders are counted in draw order; in these tests index 0 is the sound effects volume
		// and index 1 the music volume.
		return Engine.Drawn.Where(c => c.Kind == "HorizontalSlider").ElementAt(index).Value;
	}

	// Opens a puzzle, then the level end dialog the finished machine would open, and leaves by its Main Menu.
	static void CompleteLevel(TestGame game, string level)
	{
		game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click " + level, "wait 2");
		// The end dialog is added directly instead of solving the puzzle.
		GUIManager.Instance.AddDialog(new PuzzleModeLevelEndDialogFadeable());
		game.Do("wait 1", "click Main Menu", "wait 2");
	}

	[Fact]
	public void PuzzleModeLeadsThroughTheSetsToBothPuzzleListsAndBack()
	{
		using (var game = new TestGame())
		{
			game.Do("click Puzzle Mode", "wait 1");
			Assert.Contains("\"Puzzle Sets\"", game.Show());
			game.Do("click Original Puzzles", "wait 1");
			string shown = game.Show();
			Assert.Contains("Button \"33\"", shown);
			Assert.Equal("Click to play this level", game.Control("1").Tooltip);
			Assert.Equal("You cannot play this level yet. You need to complete earlier levels", game.Control("31").Tooltip);
			// Level 31 shows a cross and level 30 does not.
			Assert.True(Marked(game, "31", 25) && !Marked(game, "30", 25));
			game.Do("click Main Menu", "wait 1", "click Puzzle Mode", "wait 1", "click Overtime", "wait 1");
			shown = game.Show();
			Assert.Contains("Button \"15\"", shown);
			// The Overtime list stops at 15 buttons; level 13 shows a cross and level 12 does not.
			Assert.DoesNotContain("Button \"16\"", shown);
			Assert.True(Marked(game, "13", 25) && !Marked(game, "12", 25));
			game.Do("click Main Menu", "wait 1");
			Assert.Contains("\"Today's Jobs\"", game.Show());
			game.NoExceptions();
		}
	}

	[Fact]
	public void ScreenChangeWaitsForTheHalfSecondFade()
	{
		using (var game = new TestGame())
		{
			// At 0.3 s the old screen is still shown; by 0.6 s the new one is.
			game.Do("click Puzzle Mode", "wait 0.3");
			Assert.Contains("\"Today's Jobs\"", game.Show());
			game.Do("wait 0.3");
			Assert.Contains("\"Puzzle Sets\"", game.Show());
		}
	}

	[Fact]
	public void ProgressBarsEaseToTheShareOfEachSetCompleted()
	{
		using (var game = new TestGame())
		{
			// Levels are marked completed straight in the notes' LevelDataDictionary before the
			// menu reads them.
			var completed = UserServices.Instance.UserNotes.GetValue("LevelDataDictionary", new System.Collections.Generic.Dictionary<int, int>());
			for (int level = 1; level <= 11; level++)
				completed[level] = (int)TrueFalse.True;
			// 11 of the 33 original levels gives 33%; 34 to 36 fall in the second set, and 3 of
			// its 15 gives 20%.
			completed[34] = (int)TrueFalse.True;
			completed[35] = (int)TrueFalse.True;
			completed[36] = (int)TrueFalse.True;
			game.Do("click Puzzle Mode", "wait 0.7");
			// Partway through the ease the value lies strictly between 0 and 33.
			float halfway = MainMenu.Instance.OriginalPuzzlePercentageDisplay;
			Assert.True(halfway > 0 && halfway < 33);
			game.Do("wait 1.5");
			Assert.Equal(33, (int)MainMenu.Instance.OriginalPuzzlePercentageDisplay);
			Assert.Equal(20, (int)MainMenu.Instance.PuzzleSetTwoPercentageDisplay);
			string shown = game.Show();
			Assert.Contains("Label \"33%\"", shown);
			Assert.Contains("Label \"20%\"", shown);
			game.NoExceptions();
		}
	}

	[Fact]
	public void OptionsOkKeepsTheChoicesAcrossARestart()
	{
		string path;
		using (var game = new TestGame())
		{
			path = game.DataPath;
			// The two coordinate clicks set the sliders, sound effects to 0.5 and music to 0.25,
			// and each > arrow steps one choice forward.
			game.Do("click Options", "click 519.5 273", "click 465.25 322", "click > #1", "click > #2", "click > #3", "click > #4");
			Assert.Equal(0.5f, TuneHandler.Instance.SfxVolume);
			Assert.Equal(0.25f, TuneHandler.Instance.MusicVolume);
			game.Do("click OK", "wait 0.1");
			Assert.Null(game.Control("RESET"));
			game.NoExceptions();
		}
		// Same data path as the first game, so the options saved there are loaded again.
		using (var game = new TestGame(dataPath: path))
		{
			game.Do("click Options");
			string shown = game.Show();
			foreach (string label in new[] { "Black", "Yellow", "RigDay", "Theme Two" })
				Assert.Contains("Label \"" + label + "\"", shown);
			Assert.Equal("0.5", Slider(game, 0));
			Assert.Equal("0.25", Slider(game, 1));
			Assert.Equal(EnvironmentalSystem.EnvironmentalBackrounds.Black, EnvironmentalSystem.Instance.BackgroundColor);
			game.NoExceptions();
		}
	}

	[Fact]
	public void PauseHelpOpensOptionsWhoseArrowsWrapAndResetRestoresTheDefaults()
	{
		using (var game = new TestGame())
		{
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 2", "wait 2", "click Start !", "click Pause", "wait 0.5");
			// The four < arrows step back from the defaults and wrap round, and the click at 411
			// 273 drops the sound effects volume to 0.
			game.Do("click ?", "wait 0.1", "click < #1", "click < #2", "click < #3", "click < #4", "click 411 273");
			string shown = game.Show();
			foreach (string label in new[] { "Blue", "RigDay", "Theme Three" })
				Assert.Contains("Label \"" + label + "\"", shown);
			Assert.Equal(0f, TuneHandler.Instance.SfxVolume);
			game.Do("click RESET");
			shown = game.Show();
			foreach (string label in new[] { "Grey", "White", "None", "Theme One" })
				Assert.Contains("Label \"" + label + "\"", shown);
			Assert.Equal("1", Slider(game, 0));
			game.Do("click OK", "wait 0.1");
			Assert.Null(game.Control("RESET"));
			// Once options close, the pause dialog below it is enabled again.
			Assert.True(game.Control("Continue").Enabled);
			game.NoExceptions();
		}
	}

	[Fact]
	public void CompletedLevelShowsItsTickAfterARestart()
	{
		string path;
		using (var game = new TestGame())
		{
			path = game.DataPath;
			CompleteLevel(game, "2");
			game.NoExceptions();
		}
		using (var game = new TestGame(dataPath: path))
		{
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1");
			Assert.Equal("Level completed", game.Control("2").Tooltip);
			// Only level 2 has the tick (width 28).
			Assert.True(Marked(game, "2", 28) && !Marked(game, "3", 28));
			game.Do("click Main Menu", "wait 1", "click Puzzle Mode", "wait 2");
			// 1 of 33 levels gives 3%.
			Assert.Equal(3, (int)MainMenu.Instance.OriginalPuzzlePercentageDisplay);
			game.NoExceptions();
		}
	}

	[Fact]
	public void FacebookProgressAndOptionsGoToTheDataServerAndComeBackAtSignIn()
	{
		DataServices.Services services;
		using (var game = new TestGame(facebook: true))
		{
			services = game.Services;
			game.Do("click Options", "click > #1", "click OK", "wait 1");
			CompleteLevel(game, "2");
			// The option is stored in the server-side notes as a typed string entry.
			Assert.Contains("BACKGROUNDCOLOR;System.String;Black", services.Server.Users.Single().Notes);
			game.NoExceptions();
		}
		// Passing the same services signs the second game in to the same fake server.
		using (var game = new TestGame(facebook: true, services: services))
		{
			Assert.Equal(EnvironmentalSystem.EnvironmentalBackrounds.Black, EnvironmentalSystem.Instance.BackgroundColor);
			Assert.True(GameManager.Instance.UserData.HasUserCompletedLevel(2));
			game.NoExceptions();
		}
	}
}
