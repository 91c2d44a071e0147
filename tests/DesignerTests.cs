/*
 * Tests the member-only Free Play and Level Designer modes by placing, raising, lowering and
 * locking parts with simulated pointer and button presses. They check the level string that is
 * saved for test play and for the server, and that loading it gives the same level. Helpers
 * convert grid cells to world pointer positions; after each step, PlayGrid's GridString or the
 * level's SaveString sections are compared with the expected digits. The last tests parse a level
 * string directly and check that non-members cannot reach these modes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DesignerTests
{
	static TestGame Member(string menuItem, bool facebook = true)
	{
		var game = new TestGame(facebook: facebook);
		// Membership is set before the menu click, since non-members find these buttons disabled.
		UserServices.Instance.UserNotes.MemberLevel = 1;
		game.Do("wait 0.5", "click " + menuItem, "wait 2");
		return game;
	}

	// Grid column x, row y is at world x - 6, z 7 - y; turns of 90 degrees with Fire2 (2 faces down the rows).
	static void Place(TestGame game, string item, int x, int y, int turns)
	{
		// Column 5, row 6 points at world -1, 1; the final bare point command comes after Fire1
		// has placed the part.
		game.Do("click Add New", "wait 0.5", "click " + item, "wait 0.5", "point " + (x - 6) + " " + (7 - y));
		for (int i = 0; i < turns; i++)
			game.Do("press Fire2");
		game.Do("press Fire1", "point");
	}

	// A toolbar mode (Raise Blocks, Lower Blocks, Lock) applied to one tile or part, then turned off.
	static void Apply(TestGame game, string mode, int x, int y)
	{
		game.Do("click " + mode, "point " + (x - 6) + " " + (7 - y), "press Fire1", "point", "click " + mode);
	}

	// The designer's objectives panel: one white medium cube asked for, then Start !
	static void AskForOneBlock(TestGame game)
	{
		game.Do("click Add a new item", "wait 0.1");
		for (int i = 0; i < 9; i++)
			game.Do("click < #1");
		game.Do("click Start !", "wait 1");
	}

	static PlayGrid Grid()
	{
		// Null when no PlayGrid exists yet, for instance before Start ! is pressed.
		return Object.FindObjectOfType(typeof(PlayGrid)) as PlayGrid;
	}

	[Fact]
	public void FreePlayStocksEveryPartWithoutLimitAndDeliveredBlocksEndNoLevel()
	{
		using (var game = Member("Free Play"))
		{
			game.Do("click Start !", "wait 1", "click Add New", "wait 0.5");
			string shown = game.Show();
			Assert.Contains("tooltip=\"Teleporter\"", shown);
			// Free Play offers every part, the Teleporter among them; the stock label "--" and a
			// NumberInStock of -1 stand for no limit.
			Assert.Contains("Label \"--\"", shown);
			Assert.Equal(12, GameManager.Instance.CurrentLevel.LevelData.Width);
			Assert.Equal(14, GameManager.Instance.CurrentLevel.LevelData.Height);
			game.Do("click Cancel", "wait 0.5");
			Place(game, "Dispenser", 5, 6, 2);
			Place(game, "Conveyor", 5, 7, 2);
			Place(game, "Dumper", 5, 8, 0);
			Assert.Equal(-1, Inventory.Instance.invectoryItems.First(i => i.Description == "Conveyor").NumberInStock);
			game.Do("click Play", "wait 5");
			string running = game.Show();
			Assert.Contains("state: Playing_Running", running);
			// Even after blocks are delivered, the level keeps running with no Continue button.
			Assert.DoesNotContain("Continue", running);
			game.NoExceptions();
		}
	}

	[Fact]
	public void MemberDesignsTestsAndSavesALevelThatLoadsBackTheSame()
	{
		using (var game = Member("Level Designer"))
		{
			Assert.Contains("Select the blocks you want provided;", game.Show());
			AskForOneBlock(game);
			Apply(game, "Raise Blocks", 0, 0);
			Apply(game, "Lower Blocks", 11, 13);
			Place(game, "Dispenser", 5, 6, 2);
			Place(game, "Conveyor", 5, 7, 2);
			Place(game, "Conveyor", 5, 8, 2);
			Place(game, "Dumper", 5, 9, 0);
			Apply(game, "Lock", 5, 6);
			Apply(game, "Lock", 5, 9);
			// Raising (0, 0) makes the first cell 2, and lowering (11, 13) makes the last cell 0,
			// hidden.
			string grid = "211111111111;" + string.Concat(Enumerable.Repeat("111111111111;", 12)) + "111111111110";
			// The locked dispenser and dumper are saved as the level's own parts, while the two
			// unlocked conveyors become stock of 2.
			string saved = grid + "|Conveyor,2|MediumDispensor,180,5,6;Dumper,0,5,9|MediumCube,1,1,1,1,1";

			game.Do("click Test Level", "wait 1");
			// Test Level stores the same string that is later saved to the server in testsave and
			// switches to testing mode.
			Assert.Equal(saved, GameManager.Instance.testsave);
			Assert.True(GameManager.Instance.TestingMode);
			game.Do("click Start !", "wait 1");
			Place(game, "Conveyor", 5, 7, 2);
			Place(game, "Conveyor", 5, 8, 2);
			game.Do("click Play", "wait 5");
			Assert.Contains("\"Testing Complete!\"", game.Show());
			game.Do("click 295 230", "type Two Belts", "click Save", "wait 1");
			Assert.Contains("state: MainMenu", game.Show());
			var level = game.Services.Server.Levels.Single();
			Assert.Equal("Two Belts", level.LevelName);
			Assert.Equal(saved, level.Data);

			GameManager.Instance.testsave = level.Data;
			// Loads the level back from testsave so that each section can be compared with what
			// was saved.
			GameManager.Instance.LoadLevel(-3);
			game.Do("wait 0.5");
			LevelData loaded = GameManager.Instance.CurrentLevel.LevelData;
			// The grid rows joined by ';' must rebuild the saved grid exactly.
			Assert.Equal(grid, string.Join(";", loaded.BlockData.Cast<string>()));
			Assert.Equal(2, loaded.GetInventoryItemDataForLevel(MachineObjectFactory.MachineObjectType.Conveyor).numberInStock);
			Assert.Equal(new[] { "MediumDispensor,180,5,6", "Dumper,0,5,9" }, loaded.MachineItemStrings.ToArray());
			Assert.Equal("MediumCube,1,1,1,1,1", loaded.RequiredBlockObject(0).SaveString);
			game.NoExceptions();
		}
	}

	[Fact]
	public void RaiseStacksTilesAndLowerTakesThemDownToHidden()
	{
		using (var game = Member("Level Designer"))
		{
			game.Do("click Start !", "wait 1");
			Apply(game, "Raise Blocks", 0, 0);
			Apply(game, "Raise Blocks", 0, 0);
			Apply(game, "Raise Blocks", 1, 0);
			Apply(game, "Lower Blocks", 1, 0);
			Apply(game, "Lower Blocks", 2, 0);
			// Lowering a ground tile hides it, saved as an empty cell; Raise brings it back.
			Assert.StartsWith("310111111111;", Grid().GridString);
			// A hidden tile lit in raise mode, then pressed in lower mode, stays as it is.
			game.Do("click Raise Blocks", "point -4 7", "click Lower Blocks", "press Fire1", "point", "click Lower Blocks");
			Assert.StartsWith("310111111111;", Grid().GridString);
			Apply(game, "Raise Blocks", 2, 0);
			Assert.StartsWith("311111111111;", Grid().GridString);
			// A column's height is saved as one digit: it stops at 9. (The button by its place: its tooltip's label
			// has the same caption.)
			for (int i = 0; i < 9; i++)
				game.Do("click 510 34", "point -3 7", "press Fire1", "point", "click 510 34");
			// Nine raises on tile 3, which starts at 1, would reach 10, but the digit stops at 9.
			Assert.StartsWith("311911111111;", Grid().GridString);
			game.NoExceptions();
		}
	}

	[Fact]
	public void LoweringAllUnusedBlocksHidesThemAndSkipsEmptyCells()
	{
		using (var game = Member("Level Designer"))
		{
			GameManager.Instance.testsave = "101;121|||";
			GameManager.Instance.LoadLevel(-4);
			game.Do("wait 0.5");
			Grid().LowerAllUnusedBlocks();
			// Only tiles at height 1 drop to 0; empty cells stay 0 and the raised tile stays 2.
			Assert.Equal("000;020", Grid().GridString);
			game.NoExceptions();
		}
	}

	[Fact]
	public void LockedPartsAreTheLevelsOwnAndUnlockedOnesItsStock()
	{
		using (var game = Member("Level Designer"))
		{
			game.Do("click Start !", "wait 1");
			Place(game, "Dispenser", 5, 6, 2);
			Place(game, "Conveyor", 5, 7, 2);
			Place(game, "Dumper", 5, 8, 0);
			Apply(game, "Lock", 5, 6);
			// Locking the conveyor twice unlocks it again, so only the dispenser counts as the
			// level's own part.
			Apply(game, "Lock", 5, 7);
			Apply(game, "Lock", 5, 7);
			string[] sections = GameManager.Instance.CurrentLevel.SaveString(Grid()).Split('|');
			// The unlocked conveyor and dumper go to stock, one each.
			Assert.Equal("Conveyor,1;Dumper,1", sections[1]);
			Assert.Equal("MediumDispensor,180,5,6", sections[2]);
			// No required blocks were asked for, so the last section is empty.
			Assert.Equal("", sections[3]);
			game.NoExceptions();
		}
	}

	[Fact]
	public void DesignerPauseDialogEditsTheRequiredBlocksAndQuitAsksFirst()
	{
		using (var game = Member("Level Designer"))
		{
			game.Do("click Start !", "wait 1", "click Pause", "wait 1");
			Assert.Contains("\"Select required blocks\"", game.Show());
			// This ends with one required block row whose count, shape and colour all differ from
			// the defaults.
			game.Do("click Add New", "click Add New", "wait 0.1", "click > #1", "click > #3", "click > #2", "click x #2", "wait 0.1");
			LevelData level = GameManager.Instance.CurrentLevel.LevelData;
			Assert.Equal(1, level.NumberOfBlocksRequired);
			RequiredBlockObject block = level.RequiredBlockObject(0);
			Assert.Equal(11, block.NumberRequired);
			Assert.NotEqual(ShapeCreator.ShapeTypes.MediumCube, block.ShapeStype);
			Assert.NotEqual(Color.white, block.Color);
			game.Do("click Continue", "wait 1");
			Assert.Contains("state: Playing", game.Show());
			// Quit asks for confirmation, and only Yes returns to the main menu.
			game.Do("click Pause", "wait 1", "click Quit", "wait 1", "click Yes", "wait 1");
			Assert.Contains("state: MainMenu", game.Show());
			game.NoExceptions();
		}
	}

	[Fact]
	public void ObjectivesPanelRemovesTheLastRequiredBlockRow()
	{
		using (var game = Member("Level Designer"))
		{
			// Two rows are added and the second removed, leaving the first with its count raised
			// to 11.
			game.Do("click Add a new item", "wait 0.1", "click Add a new item", "wait 0.1", "click > #1", "click X #2", "wait 0.1");
			Assert.Equal(1, GameManager.Instance.CurrentLevel.LevelData.NumberOfBlocksRequired);
			Assert.Equal(11, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(0).NumberRequired);
			Assert.NotNull(game.Control("Add a new item"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void ALevelOfLockedPartsTestsWithNoStockAndCancelGoesBackToEditing()
	{
		using (var game = Member("Level Designer"))
		{
			AskForOneBlock(game);
			Apply(game, "Lower Blocks", 11, 13);
			Place(game, "Dispenser", 5, 6, 2);
			Place(game, "Dumper", 5, 7, 0);
			Apply(game, "Lock", 5, 6);
			Apply(game, "Lock", 5, 7);
			game.Do("click Test Level", "wait 1", "click Start !", "wait 1");
			string tested = GameManager.Instance.testsave;
			// With every part locked nothing goes to stock, so the stock section holds no
			// conveyor.
			Assert.DoesNotContain("Conveyor", tested.Split('|')[1]);
			game.Do("click Play", "wait 3");
			Assert.Contains("\"Testing Complete!\"", game.Show());
			game.Do("click Cancel", "wait 1");
			// Cancel after testing returns to editing the same design: nothing is saved to the
			// server, and the designer's Lock control is back.
			Assert.Equal(LevelData.LevelType.LevelDesigner, GameManager.Instance.CurrentLevel.LevelData.ThisLevelType);
			Assert.False(GameManager.Instance.TestingMode);
			Assert.Empty(game.Services.Server.Levels);
			Assert.NotNull(game.Control("Lock"));
			game.Do("click Test Level", "wait 1");
			Assert.True(GameManager.Instance.TestingMode);
			// Testing again gives the same grid section as before.
			Assert.Equal(tested.Split('|')[0], GameManager.Instance.testsave.Split('|')[0]);
			game.NoExceptions();
		}
	}

	[Fact]
	public void EmptyStockAndBlockSectionsLoadAsNone()
	{
		LevelData level = ScriptableObject.CreateInstance("LevelData") as LevelData;
		level.Initialise();
		(ScriptableObject.CreateInstance("LevelManager") as LevelManager).LoadLevelFromString(level, "11;11|||");
		Assert.Null(level.GetInventoryItemDataForLevel(MachineObjectFactory.MachineObjectType.Conveyor));
		Assert.Equal(0, level.NumberOfBlocksRequired);
		// Width is taken from the length of a grid row: "11" is 2 wide.
		Assert.Equal(2, level.Width);
	}

	[Fact]
	public void NonMembersCannotOpenFreePlayTheDesignerOrCommunityLevels()
	{
		using (var game = new TestGame(facebook: true))
		{
			Assert.False(game.Control("Free Play").Enabled);
			Assert.False(game.Control("Level Designer").Enabled);
			Assert.False(game.Control("Community Levels").Enabled);
			// Clicking a disabled item leaves the game in the main menu.
			game.Do("click Level Designer", "wait 2");
			Assert.Contains("state: MainMenu", game.Show());
		}
	}
}
