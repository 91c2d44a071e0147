/*
 * Bob's tutorial and tips are driven through puzzle levels 1, 3, 5 and 9, and through TipArea
 * directly. Until polls Show while tip text types out, and ToolbarTips names the toolbar buttons
 * whose Enabled flags show whether a step has locked the toolbar. Levels open through PlayLevel or
 * the same click sequence, and each test checks that no exception was logged.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static readonly string[] ToolbarTips = { "Add New", "Edit", "Delete", "Play", "Fast Forward", "Pause" };

	// Opens an original puzzle and presses "Start !" on its objectives.
	static TestGame PlayLevel(TestGame game, int level)
	{
		// No wait follows Start, so callers wait for the tip with Until.
		return game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click " + level, "wait 2", "click Start !");
	}

	// Waits until the tip (or a control) with this text is drawn, then returns everything shown.
	static string Until(TestGame game, string text)
	{
		// At most 40 polls of half a second, 20 seconds of game time, run before the assert below
		// fails with everything shown.
		for (int i = 0; i < 40 && !game.Show().Contains(text); i++)
			game.Do("wait 0.5");
		string shown = game.Show();
		Assert.Contains(text, shown);
		return shown;
	}

	static InventoryItem Conveyors()
	{
		// Single throws unless exactly one conveyor entry exists.
		return Inventory.Instance.invectoryItems.Single(i => i.Item == MachineObjectFactory.MachineObjectType.Conveyor);
	}

	static bool Clickable(TestGame game, string tooltip)
	{
		return game.Control(tooltip).Enabled;
	}

	static void AssertToolbarWorks(TestGame game)
	{
		game.Show();
		// The tooltip is passed as the assert message, naming whichever button is still locked.
		Assert.All(ToolbarTips, tip => Assert.True(Clickable(game, tip), tip));
	}

	[Fact]
	public void LevelOneYesWalksThroughTheStepsToCongratulationsAndFreesTheToolbar()
	{
		using (var game = new TestGame())
		{
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 1", "wait 2");
			// Bob's greeting only comes after Start.
			Assert.DoesNotContain("I'm Bob", game.Show());
			game.Do("click Start !");
			Until(game, "\"No\"");
			Assert.Contains("Hi there,\nI'm Bob.  Would you like me to show you how to make a machine?", game.Show());
			game.Do("click Yes");
			Until(game, "\"Next\""); game.Do("click Next");
			Until(game, "\"Next\""); game.Do("click Next");
			Until(game, "Click the Start Button");
			game.Do("wait 3");
			// On the Start Button step, Play is the only toolbar button enabled.
			Assert.Equal(new[] { "Play" }, ToolbarTips.Where(t => Clickable(game, t)));
			game.Do("click Play");
			Until(game, "Your machine is now running"); game.Do("wait 3", "click Next");
			Until(game, "Stop the machine"); game.Do("wait 3", "click Play");
			Until(game, "Excellent!"); game.Do("wait 3", "click Next");
			Until(game, "Would you like me to continue?"); game.Do("wait 1", "click Yes");
			Until(game, "select your inventory"); game.Do("wait 2", "click Add New");
			Until(game, "Click the CONVEYOR BELT button"); game.Do("wait 2", "click Conveyor");
			Until(game, "You are now in ready to place"); game.Do("wait 3", "click Next");
			// Grid tile (5,8) lies at world (-1,-1) and (5,7) at (-1,0): between the dispenser and the dumper.
			Until(game, "Rotate the conveyor"); game.Do("wait 3", "point -1 -1", "press Fire2", "press Fire2");
			Until(game, "facing the right way"); game.Do("wait 3", "press Fire1");
			Until(game, "place the other conveyor"); game.Do("wait 3", "point -1 0", "press Fire1");
			Until(game, "Click on the start button"); game.Do("wait 2", "click Play");
			Until(game, "Congratulations!  You have completed the tutorial.");
			AssertToolbarWorks(game);
			// After the tutorial, stopping the machine and clicking Edit enters
			// Playing_SelectObject as in an ordinary game.
			game.Do("click Play", "click Edit");
			Assert.Equal(StateManager.GameState.Playing_SelectObject, GameManager.Instance.StateManager.CurrentGameState);
			game.NoExceptions();
		}
	}

	[Fact]
	public void LevelOneNoOffersHelpWhichStartsTheTutorialAgain()
	{
		using (var game = new TestGame())
		{
			PlayLevel(game, 1);
			Until(game, "\"No\"");
			// No ends the tutorial with the toolbar free; Help then restarts it from its first
			// step.
			game.Do("click No");
			Until(game, "No problem.\nJust click help if you need me.");
			AssertToolbarWorks(game);
			Until(game, "\"Help\"");
			game.Do("click Help");
			Until(game, "Firstly let's get used to your work area.");
			game.NoExceptions();
		}
	}

	[Fact]
	public void NoAfterTheDispenserIsExplainedFreesTheToolbarAndHelpResumesAtTheInventoryStep()
	{
		using (var game = new TestGame())
		{
			PlayLevel(game, 1);
			Until(game, "\"Yes\""); game.Do("click Yes");
			Until(game, "\"Next\""); game.Do("click Next");
			Until(game, "\"Next\""); game.Do("click Next");
			Until(game, "Click the Start Button"); game.Do("wait 3", "click Play");
			Until(game, "Your machine is now running"); game.Do("wait 3", "click Next");
			Until(game, "Stop the machine"); game.Do("wait 3", "click Play");
			Until(game, "Excellent!"); game.Do("wait 3", "click Next");
			Until(game, "Would you like me to continue?"); game.Do("wait 1");
			// While Bob asks whether to continue, Add New stays locked.
			Assert.False(Clickable(game, "Add New"));
			game.Do("click No");
			Until(game, "\"Help\"");
			AssertToolbarWorks(game);
			// What the player builds meanwhile is taken away when Help resumes.
			game.Do("click Add New", "wait 1", "click Conveyor", "wait 1", "point -1 -1", "press Fire1", "wait 1");
			Assert.Equal(1, Conveyors().NumberInStock);
			game.Do("click Help");
			Until(game, "To add parts to the machine, you need to select your inventory.");
			// Resuming restores the conveyor stock from 1 to 2.
			Assert.Equal(2, Conveyors().NumberInStock);
			game.Do("wait 3");
			// Once the inventory step settles, only Add New is enabled.
			Assert.Equal(new[] { "Add New" }, ToolbarTips.Where(t => Clickable(game, t)));
			game.NoExceptions();
		}
	}

	[Theory]
	[InlineData(3, "Hi, I have a tip for you.\nThis machine requires some larger objects.")]
	[InlineData(5, "Hi,\nRemember to check what items you have in your inventory")]
	public void LevelsThreeAndFiveShowOneTipThatCloses(int level, string tip)
	{
		using (var game = new TestGame())
		{
			// Each tip appears only after Start and closes on its Close button, with the toolbar
			// free throughout.
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click " + level, "wait 2");
			Assert.DoesNotContain(tip, game.Show());
			game.Do("click Start !");
			Until(game, "\"Close\"");
			Assert.Contains(tip, game.Show());
			AssertToolbarWorks(game);
			game.Do("click Close", "wait 2");
			Assert.DoesNotContain(tip, game.Show());
			game.NoExceptions();
		}
	}

	[Fact]
	public void LevelNineExplainsTheSplitterWithTheToolbarLockedThenFreesIt()
	{
		using (var game = new TestGame())
		{
			PlayLevel(game, 9);
			Until(game, "that's a SPLITTER.");
			// While the splitter is explained, no toolbar button is enabled.
			Assert.DoesNotContain(ToolbarTips, t => Clickable(game, t));
			Until(game, "\"Next\""); game.Do("click Next");
			Until(game, "WARNING!\nIt will not split SMALL BLOCKS.");
			Until(game, "\"Next\""); game.Do("click Next", "wait 2");
			// The second Next removes the warning.
			Assert.DoesNotContain("SMALL BLOCKS", game.Show());
			AssertToolbarWorks(game);
			game.NoExceptions();
		}
	}

	[Fact]
	public void EachTipStartsFreeOfTheLastTipsCheckAndTypingCallback()
	{
		using (var game = new TestGame())
		{
			int firstTyped = 0, thirdTyped = 0;
			// firstTyped counts calls of the last delegate; the check returns false, so this tip
			// is still pending when the next one replaces it.
			TipArea.Instance.Show("First tip", () => false, () => { }, () => firstTyped++);
			Until(game, "First tip"); game.Do("wait 3");
			Assert.Equal(1, firstTyped);
			TipArea.Instance.Show("Second tip", "No", "Yes", () => { }, () => { });
			Until(game, "\"Yes\"");
			// The No button of the two-button tip is drawn beside Yes.
			Assert.NotNull(game.Control("No"));
			TipArea.Instance.Show("Third tip", "OK", () => { }, () => thirdTyped++);
			Until(game, "\"OK\"");
			// The third tip's delegate runs once, showing that each tip starts with its own
			// callbacks.
			Assert.Equal(1, thirdTyped);
			game.NoExceptions();
		}
	}

	[Fact]
	public void FacebookPlayerIsGreetedByName()
	{
		using (var game = new TestGame(facebook: true))
		{
			PlayLevel(game, 1);
			// Facebook players are greeted with the canvas user name instead of the plain
			// greeting.
			Until(game, "Hi " + game.Services.Canvas.UserName + ",\nI'm Bob.");
			game.NoExceptions();
		}
	}
}
