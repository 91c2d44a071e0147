/*
 * Puzzle mode is played through TestGame's typed commands and checked through the game's
 * singletons and scene object searches. StartLevel1 opens Level 1 with the tutorial turned down,
 * and PlaceTwoConveyors lays both stocked conveyors on its two free tiles, which is enough for the
 * machine to finish the level. Each test holds its TestGame in a using block so Dispose resets the
 * engine, and ends with NoExceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
	// Level 1: dispenser on row 6 (world z 1), tiles (5,7) and (5,8) free at world (-1,0) and (-1,-1), dumper at (-1,-2).
	static TestGame StartLevel1()
	{
		var game = new TestGame();
		// Clicking No turns down the tutorial offer so the toolbar stays free; each wait lets the
		// previous screen appear before the next click.
		game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 1", "wait 2", "click Start !", "wait 3", "click No", "wait 1");
		return game;
	}

	static void PlaceTwoConveyors(TestGame game)
	{
		// Fire2 is pressed twice to turn the conveyor before Fire1 lays it; the second Fire1 needs
		// no new Conveyor click because placing mode lasts while stock remains.
		game.Do("click Add New", "wait 1", "click Conveyor", "wait 1",
			"point -1 0", "press Fire2", "press Fire2", "press Fire1", "wait 1", "point -1 -1", "press Fire1", "wait 1");
	}

	static int Stock(MachineObjectFactory.MachineObjectType type)
	{
		return Inventory.Instance.invectoryItems.First(i => i.Item == type).NumberInStock;
	}

	static int Conveyors
	{
		get { return Stock(MachineObjectFactory.MachineObjectType.Conveyor); }
	}

	static Color TileColor(int x, int y)
	{
		// The colour of the segment's first child MeshRenderer is the placement highlight that the
		// tests compare with red and green.
		PlayGrid grid = (PlayGrid)Object.FindObjectOfType(typeof(PlayGrid));
		return grid.GetGridSegmentForCoords(x, y).GetComponentInChildren<MeshRenderer>().material.color;
	}

	static int PlacedParts()
	{
		// Locked starting parts count too, since only Placed is tested, so Level 1 reads 2 before
		// anything is built.
		return Object.FindObjectsOfType(typeof(MachineObject)).Cast<MachineObject>().Count(m => m.Placed);
	}

	static StateManager.GameState State
	{
		get { return GameManager.Instance.StateManager.CurrentGameState; }
	}

	[Fact]
	public void Level1IsCompletedWithTypedCommandsAndGetsItsTick()
	{
		using (var game = new TestGame())
		{
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 1", "wait 2");
			Assert.Contains("\"5 Medium cubes (White)\"", game.Show());
			game.Do("click Start !", "wait 3", "click No", "wait 1");
			PlaceTwoConveyors(game);
			// Twenty seconds of game time lets the machine deliver all five required cubes.
			game.Do("click Play", "wait 20");
			Assert.Equal(StateManager.GameState.GameComplete, State);
			Assert.Contains("\"Next Level\"", game.Show());
			game.Do("click Main Menu", "wait 3");
			Assert.Equal("Level completed", game.Control("1").Tooltip);
			Assert.True(GameManager.Instance.UserData.HasUserCompletedLevel(1));
			game.NoExceptions();
		}
	}

	[Fact]
	public void NextLevelRecordsTheLevelAndLoadsTheNextOne()
	{
		using (var game = StartLevel1())
		{
			PlaceTwoConveyors(game);
			game.Do("click Play", "wait 20", "click Next Level", "wait 3");
			Assert.Equal(2, GameManager.Instance.CurrentLevel.LevelData.LevelNumber);
			// Level 2 opens paused on its objectives, just as Level 1 did before Start.
			Assert.Equal(StateManager.GameState.Paused_ShowObjectives, State);
			Assert.True(GameManager.Instance.UserData.HasUserCompletedLevel(1));
			game.NoExceptions();
		}
	}

	[Fact]
	public void LevelLoadsItsGridLockedPartsAndStock()
	{
		using (var game = StartLevel1())
		{
			Assert.Equal(2, PlacedParts());
			Assert.True(Object.FindObjectsOfType(typeof(MachineObject)).Cast<MachineObject>().All(m => m.Locked));
			Assert.Equal(6, Object.FindObjectsOfType(typeof(GridSegment)).Length);
			Assert.Equal(2, Conveyors);
			game.NoExceptions();
		}
	}

	[Fact]
	public void APartThatDoesNotFitShowsRedAndIsNotPlaced()
	{
		// Level 4: the three-cell dispenser at tile (4,8) would hang off the grid; at (5,7) it fits.
		using (var game = new TestGame())
		{
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 4", "wait 2", "click Start !", "wait 1");
			game.Do("click Add New", "wait 1", "click Dispenser", "wait 1", "point -2 -1");
			// Pointing alone shows the red preview; nothing has been clicked yet.
			Assert.Equal(Color.red, TileColor(4, 8));
			game.Do("press Fire1", "wait 1");
			// Fire1 on the red spot adds nothing: one part stays placed and two medium dispensers
			// remain in stock.
			Assert.Equal(1, PlacedParts());
			Assert.Equal(2, Stock(MachineObjectFactory.MachineObjectType.MediumDispensor));
			game.Do("point -1 0");
			Assert.Equal(Color.green, TileColor(5, 7));
			Assert.NotEqual(Color.red, TileColor(4, 8));
			game.NoExceptions();
		}
	}

	[Fact]
	public void EachPlacementTakesOneFromStockUntilNoneIsLeft()
	{
		using (var game = StartLevel1())
		{
			game.Do("click Add New", "wait 1", "click Conveyor", "wait 1", "point -1 0", "press Fire1", "wait 1");
			// Stock falls from 2 to 1 and placing mode stays on, so the next Fire1 places again.
			Assert.Equal(1, Conveyors);
			Assert.Equal(StateManager.GameState.Playing_PlacingObject, State);
			game.Do("point -1 -1", "press Fire1", "wait 1");
			Assert.Equal(0, Conveyors);
			Assert.Equal(StateManager.GameState.Playing, State);
			// Four is the two locked parts plus the two new conveyors.
			Assert.Equal(4, PlacedParts());
			game.NoExceptions();
		}
	}

	[Fact]
	public void DeleteReturnsStockAndLeavesLockedParts()
	{
		using (var game = StartLevel1())
		{
			PlaceTwoConveyors(game);
			// World (-1,1) is on the dispenser's row, a locked part, so that delete removes
			// nothing; the click at (-1,0) removes one conveyor and returns it to stock.
			game.Do("click Delete", "point -1 1", "press Fire1", "wait 1", "point -1 0", "press Fire1", "wait 1");
			Assert.Equal(1, Conveyors);
			Assert.Equal(3, PlacedParts());
			Assert.Equal(2, Object.FindObjectsOfType(typeof(MachineObject)).Cast<MachineObject>().Count(m => m.Locked));
			game.NoExceptions();
		}
	}

	[Fact]
	public void EditPicksAPlacedPartUpAndPutsItDownWithoutStock()
	{
		using (var game = StartLevel1())
		{
			PlaceTwoConveyors(game);
			game.Do("click Edit", "point -1 0", "press Fire1", "wait 1");
			Assert.Equal(StateManager.GameState.Playing_EditingObject, State);
			game.Do("point -1 0", "press Fire1", "wait 1");
			Assert.Equal(StateManager.GameState.Playing_SelectObject, State);
			// Lifting a conveyor and putting it down on the same tile leaves stock at 0 and 4
			// parts placed, so a move neither uses nor returns stock.
			Assert.Equal(0, Conveyors);
			Assert.Equal(4, PlacedParts());
			game.NoExceptions();
		}
	}

	[Fact]
	public void OnlyBlocksOfTheRequiredShapeAndColourCountWhileRunning()
	{
		using (var game = StartLevel1())
		{
			Level level = GameManager.Instance.CurrentLevel;
			RequiredBlockObject required = level.LevelData.RequiredBlockObject(0);
			// BlockRecieved is called directly; before Play even a matching white medium cube
			// leaves the count at 5.
			level.BlockRecieved(NewBlock(ShapeCreator.ShapeTypes.MediumCube, Color.white));
			Assert.Equal(5, required.NumberToFind);
			game.Do("click Play", "wait 0.1");
			// While running, a block of the wrong colour and one of the wrong shape are both
			// ignored; only the white medium cube takes the count from 5 to 4.
			level.BlockRecieved(NewBlock(ShapeCreator.ShapeTypes.MediumCube, Color.red));
			level.BlockRecieved(NewBlock(ShapeCreator.ShapeTypes.SmallCube, Color.white));
			Assert.Equal(5, required.NumberToFind);
			level.BlockRecieved(NewBlock(ShapeCreator.ShapeTypes.MediumCube, Color.white));
			Assert.Equal(4, required.NumberToFind);
			game.NoExceptions();
		}
	}

	[Fact]
	public void PlayAgainStopsTheMachineAndClearsItsBlocks()
	{
		using (var game = StartLevel1())
		{
			PlaceTwoConveyors(game);
			game.Do("click Play", "wait 3");
			Assert.NotEmpty(Object.FindObjectsOfType(typeof(Block)));
			Assert.True(GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(0).NumberToFind < 5);
			game.Do("click Play", "wait 1");
			// The second Play click stops the machine, removes every Block and resets the count to
			// 5.
			Assert.Equal(StateManager.GameState.Playing, State);
			Assert.Empty(Object.FindObjectsOfType(typeof(Block)));
			Assert.Equal(5, GameManager.Instance.CurrentLevel.LevelData.RequiredBlockObject(0).NumberToFind);
			game.NoExceptions();
		}
	}

	[Fact]
	public void ToolbarKeepsSubscribersFromBeforeItsStartAndAnyOfThemCanCancelAToggle()
	{
		using (var game = StartLevel1())
		{
			// A later subscriber must not undo an earlier one's cancel (GameManager's comes first).
			Toolbar play = Toolbar.Instance(0);
			play.SubscribeToButtonPresses(b => b.CancelToggle = true);
			play.SubscribeToButtonPresses(b => { });
			game.Do("click Fast Forward");
			Assert.False(play.GetButton(Toolbar.ButtonTypes.FastForwardButton).ToggleState);

			// A toolbar that is subscribed to before its Start runs.
			Toolbar extra = new GameObject("Toolbar 2").AddComponent<Toolbar>();
			ToolbarButton button = new GameObject("Extra").AddComponent<ToolbarButton>();
			button.size = new Vector2(48, 48);
			// The skin is copied from the play toolbar, and the tooltip gives "click Extra" a name
			// to find.
			button.skin = play.Buttons[0].skin;
			button.ToolTip = "Extra";
			extra.Buttons = new[] { button };
			extra.TooltipSkin = play.TooltipSkin;
			extra.Top = 100;
			ToolbarButton heard = null;
			extra.SubscribeToButtonPresses(b => heard = b);
			// This wait lets Unity run the new Toolbar's Start after the subscription; heard then
			// proves the subscription outlived it.
			game.Do("wait 0.1");
			extra.Visible = true;
			game.Do("wait 0.1", "click Extra");
			Assert.Same(button, heard);
			game.NoExceptions();
		}
	}

	static Block NewBlock(ShapeCreator.ShapeTypes shape, Color color)
	{
		// One prefab serves every shape; ShapeType and colour, which BlockRecieved compares, are
		// overwritten afterwards.
		Block block = ((Transform)Object.Instantiate(GameObjects.Instance.MediumBlock)).GetComponent<Block>();
		block.ShapeType = shape;
		block.SetColor(color);
		return block;
	}
}
