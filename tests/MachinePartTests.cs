/*
 * Builds small machines in Free Play and watches the blocks they move, to check each part's
 * behaviour over game time. FreePlay starts a fresh game on the grid, and Place puts parts on
 * tiles through the MachineObjectFactory. Drop makes a block on the dispenser directly. Part, Grid
 * and Blocks search the live scene on every call, so their results follow parts and blocks as they
 * come and go. WaitFor steps the game in 0.02 second frames to time events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Type = MachineObjectFactory.MachineObjectType;

/// <summary>
/// Small machines built in Free Play (12x14 grid: column x lies at world x - 6, row y at world z 7 - y, tile tops
/// at 0). At rotation 90 a part faces +x; a dispenser in column 1 feeds the part whose input is in column 2.
/// </summary>
public class MachinePartTests
{
	[Fact]
	public void SprayerBuiltByHandPaintsTheBlocksItsColour()
	{
		using (var game = FreePlay())
		{
			// At rotation 0 blocks run toward +z: dispenser, sprayer (two cells), dumper.
			foreach (string part in new[] { "Dispenser,-1 -3", "Red Sprayer,-1 -2", "Dumper,-1 0" })
				game.Do("click Add New", "wait 0.5", "click " + part.Split(',')[0], "wait 0.5", "point " + part.Split(',')[1], "press Fire1");
			game.Do("click Add New", "wait 0.5", "click Cancel", "wait 0.5", "click Play", "wait 2.5");
			// Sorted by z, the block still before the sprayer comes first and is white; the one
			// past it is red.
			List<Block> blocks = Blocks().OrderBy(b => b.transform.position.z).ToList();
			Assert.Equal(new[] { Color.white, Color.red }, blocks.Select(b => b.MaterialColor));
			game.Do("wait 3.5");
			// Six were released; the dumper takes each a second after it arrives.
			Assert.InRange(Blocks().Count, 1, 3);
			// Every block left is below z 0.5, so no block got past the dumper.
			Assert.True(Blocks().All(b => b.transform.position.z < 0.5f));
			game.NoExceptions();
		}
	}

	[Fact]
	public void DispenserReleasesAWhiteMediumCubeEachSecondOnlyWhileRunning()
	{
		using (var game = FreePlay())
		{
			// Column 1, row 5, at rotation 90 puts the dispenser at world x -5, facing +x.
			Place(Type.MediumDispensor, 90, 1, 5);
			// Two seconds before Play, so nothing must be dispensed while the machine is stopped.
			game.Do("wait 2");
			Assert.Empty(Blocks());
			game.Do("click Play", "wait 3.1");
			// 3.1 seconds of running gives three blocks at one a second.
			Assert.Equal(3, Blocks().Count);
			Assert.All(Blocks(), b => Assert.Equal(ShapeCreator.ShapeTypes.MediumCube, b.ShapeType));
			Assert.All(Blocks(), b => Assert.Equal(Color.white, b.MaterialColor));
			// A colour set on a block already there stays.
			Block first = Blocks().First();
			first.MaterialColor = Color.blue;
			game.Do("wait 0.5");
			Assert.Equal(Color.blue, first.renderer.material.color);
			// Clicking Play again stops the machine, and stopping removes every block.
			game.Do("click Play", "wait 0.1");
			Assert.Empty(Blocks());
			game.NoExceptions();
		}
	}

	[Fact]
	public void TwoWayConveyorReversesEachSecondAndStartsForwardAgain()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.TwoWayConveyor, 90, 2, 5);
			ConveyorBeltTrigger belt = Part(Type.TwoWayConveyor).GetComponentInChildren<ConveyorBeltTrigger>();
			Transform arrow = belt.transform.Find("ArrowModel");
			game.Do("click Play", "wait 0.5");
			// Half a second in, the belt runs forward at 10; a second later it is at -10 and the
			// arrow faces backward (a dot product below -0.99 means nearly opposite).
			Assert.Equal(10f, belt.Speed);
			game.Do("wait 1");
			Assert.Equal(-10f, belt.Speed);
			Assert.True(Vector3.Dot(arrow.forward, belt.transform.forward) < -0.99f, "the arrow turns round");
			game.Do("wait 1");
			Assert.Equal(10f, belt.Speed);
			// After stopping, the speed and the arrow are forward again, whatever phase the belt
			// was in.
			game.Do("wait 1", "click Play", "wait 0.1");
			Assert.Equal(10f, belt.Speed);
			Assert.True(Vector3.Dot(arrow.forward, belt.transform.forward) > 0.99f, "the arrow turns back");
			game.NoExceptions();
		}
	}

	[Fact]
	public void SprayerFacingAWallSpraysNothing()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.BlueSprayer, 90, 2, 5);
			// The raised tile at column 4 stands just past the sprayer's two cells in columns 2
			// and 3.
			Grid().RaiseBlock(Grid().GetGridSegmentForCoords(4, 5));
			game.Do("click Play", "wait 2.5");
			Assert.NotEmpty(Blocks());
			Assert.All(Blocks(), b => Assert.Equal(Color.white, b.MaterialColor));
			game.NoExceptions();
		}
	}

	[Fact]
	public void SplitterTurnsALargeIntoMediumsAndAMediumIntoSmallsOfItsColour()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.GreenSprayer, 90, 2, 5);
			// At rotation 270 the splitter in column 5 faces -x, back toward the sprayer.
			Place(Type.TwoWaySplitter, 270, 5, 5);
			// Drop needs no Play: the belts and the splitter act on the block while the machine is
			// stopped.
			Drop(ShapeCreator.ShapeTypes.LargeCube, Color.white);
			game.Do("wait 3");
			Assert.Equal(2, Blocks().Count(b => b.ShapeType == ShapeCreator.ShapeTypes.MediumCube && b.MaterialColor == Color.green));
			// Only the two halves remain, so the large block was replaced rather than kept.
			Assert.Equal(2, Blocks().Count);
			Drop(ShapeCreator.ShapeTypes.MediumCube, Color.white);
			game.Do("wait 3");
			Assert.Equal(2, Blocks().Count(b => b.ShapeType == ShapeCreator.ShapeTypes.SmallCube && b.MaterialColor == Color.green));
			// Four in all: the two earlier mediums plus the two smalls split from the new medium.
			Assert.Equal(4, Blocks().Count);
			game.NoExceptions();
		}
	}

	[Fact]
	public void CombinerLetsOutSmallCubesOfItsColourOneByOneByTheBlocksSize()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.Combiner, 90, 2, 5);
			Drop(ShapeCreator.ShapeTypes.LargeCube, Color.red);
			int seen = 0;
			// Fifty steps of 0.1 s make five seconds; each step may add at most one small cube,
			// which shows they come out one at a time.
			for (int i = 0; i < 50; i++)
			{
				game.Do("wait 0.1");
				Assert.InRange(Blocks().Count(b => b.ShapeType == ShapeCreator.ShapeTypes.SmallCube) - seen, 0, 1);
				seen = Blocks().Count(b => b.ShapeType == ShapeCreator.ShapeTypes.SmallCube);
			}
			// A large cube yields 16 smalls. The medium and small dropped next yield 4 and 1, and
			// each small carries the colour of the block it came from.
			Assert.Equal(16, seen);
			Drop(ShapeCreator.ShapeTypes.MediumCube, Color.blue);
			game.Do("wait 3");
			Drop(ShapeCreator.ShapeTypes.SmallCube, Color.green);
			game.Do("wait 3");
			Assert.Equal(new[] { 16, 4, 1 }, new[] { Color.red, Color.blue, Color.green }.Select(c => Blocks().Count(b => b.MaterialColor == c)));
			Assert.All(Blocks(), b => Assert.Equal(ShapeCreator.ShapeTypes.SmallCube, b.ShapeType));
			game.NoExceptions();
		}
	}

	[Fact]
	public void LiftPutsTheBlockUpALevelWhileItsPartRisesAndFalls()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.Lift, 90, 2, 5);
			// The raised tile at column 3 is the upper level the lift feeds.
			Grid().RaiseBlock(Grid().GetGridSegmentForCoords(3, 5));
			Transform liftPart = Part(Type.Lift).transform.Find("LiftPart");
			// At rest the lift part sits 1 below the tile tops, compared to two decimal places.
			Assert.Equal(-1f, liftPart.position.y, 2);
			game.Do("click Play", "wait 2");
			// The highest block is between 1.2 and 1.3, so a block was lifted a level.
			Assert.InRange(Blocks().Max(b => b.transform.position.y), 1.2f, 1.3f);
			// It waits a second at each end and moves at 0.5 a second between 1.2 below the lift and the lift.
			game.Do("wait 1.5");
			// At this point the part is at the top, near 0.
			Assert.InRange(liftPart.position.y, -0.05f, 0.05f);
			game.Do("wait 2");
			Assert.InRange(liftPart.position.y, -0.8f, -0.7f);
			game.Do("click Play", "wait 0.1");
			// After the machine stops, the part is back at -1.
			Assert.Equal(-1f, liftPart.position.y, 2);
			game.NoExceptions();
		}
	}

	[Fact]
	public void CannonFiresItsBlocksAtMostOnceASecond()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.Cannon, 90, 2, 5);
			// Two blocks are dropped 0.3 s apart, so the second reaches the cannon before it may
			// fire again.
			Drop(ShapeCreator.ShapeTypes.MediumCube, Color.red);
			game.Do("wait 0.3");
			Drop(ShapeCreator.ShapeTypes.MediumCube, Color.red);
			var fired = new List<float>();
			var seen = new HashSet<Block>();
			for (float t = 0; t < 4; t += 0.02f)
			{
				game.Do("wait 0.02");
				// A block counts as fired once, on the first frame its upward speed passes 3;
				// seen.Add returns false for a block already counted.
				foreach (Block b in Blocks().Where(b => b.rigidbody.velocity.y > 3 && seen.Add(b)))
					fired.Add(t);
			}
			Assert.Equal(2, fired.Count);
			// The shots are 0.98 to 1.1 s apart even though the blocks arrived 0.3 s apart.
			Assert.InRange(fired[1] - fired[0], 0.98f, 1.1f);
			game.NoExceptions();
		}
	}

	[Fact]
	public void WrapperRebuildsTheBlockWrappedHalfASecondLaterAndLaunchesIt()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.Wrapper, 90, 3, 5);
			game.Do("click Play");
			// First wait until a block has appeared and then been taken in, bringing the count
			// back to zero.
			WaitFor(game, () => Blocks().Count == 0, 3, true);
			// Then time how long it takes from that moment for the wrapped block to appear.
			float wrapped = WaitFor(game, () => Blocks().Any(b => b.ShapeType == ShapeCreator.ShapeTypes.MediumCubeWrapped), 1, false);
			Assert.InRange(wrapped, 0.5f, 0.56f);
			game.Do("wait 0.02");
			Block block = Blocks().Single();
			Assert.Equal(Color.white, block.MaterialColor);
			Assert.True(block.rigidbody.velocity.x > 9, "launched forward at 9.5");
			game.NoExceptions();
		}
	}

	[Fact]
	public void TeleporterRebuildsTheBlockAtItsExitAFifthOfASecondLater()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.Teleport, 90, 2, 5);
			LineRenderer[] lines = Part(Type.Teleport).GetComponentsInChildren<LineRenderer>();
			game.Do("click Play");
			WaitFor(game, () => Blocks().Count == 0, 3, true);
			// The lines are shown while the block is in transit and hidden once it is rebuilt.
			Assert.All(lines, l => Assert.True(l.enabled));
			float rebuilt = WaitFor(game, () => Blocks().Count == 1, 1, false);
			Assert.InRange(rebuilt, 0.2f, 0.26f);
			Assert.Equal(new Vector3(-4, 0.6f, 1).ToString(), Blocks().Single().transform.position.ToString());
			Assert.All(lines, l => Assert.False(l.enabled));
			game.NoExceptions();
		}
	}

	[Fact]
	public void TeleporterLineIsSetUpTheFrameThePartIsMade()
	{
		using (var game = FreePlay())
		{
			MachineObjectFactory factory = GameManager.Instance.MachineObjectFactory;
			factory.CreateEditableMachineObject(Type.Teleport, null, 0);
			LineRenderHelper line = factory.EditableMachineObject.GetComponentInChildren<LineRenderHelper>();
			line.Show = true;
			line.SetPositions(Vector3.zero, new Vector3(4, 0, 0));
			LineRenderer renderer = line.GetComponent<LineRenderer>();
			// Point 4 holds the end position on the same frame as the call, and still holds it
			// after a frame has run.
			Assert.Equal(new Vector3(4, 0, 0), renderer.GetPosition(4));
			game.Do("wait 0.1");
			Assert.Equal(new Vector3(4, 0, 0), renderer.GetPosition(4));
			game.NoExceptions();
		}
	}

	[Fact]
	public void PlacingAPartWithoutStockOrOneWithoutAPrefabEndsPlacing()
	{
		using (var game = FreePlay())
		{
			// Forcing the placing state shows that Place returns the game to Playing.
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.Playing_PlacingObject;
			Place(Type.Dumper, 0, 5, 5);
			Assert.True(Part(Type.Dumper).Placed);
			Assert.Equal(StateManager.GameState.Playing, GameManager.Instance.StateManager.CurrentGameState);
			// For ConveyorLeft the factory is expected to leave EditableMachineObject null.
			GameManager.Instance.MachineObjectFactory.CreateEditableMachineObject(Type.ConveyorLeft, null, 0);
			Assert.Null(GameManager.Instance.MachineObjectFactory.EditableMachineObject);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TrampolinePushesTheBlockOnItDown()
	{
		using (var game = FreePlay())
		{
			Place(Type.MediumDispensor, 90, 1, 5);
			Place(Type.Trampolene, 90, 2, 5);
			game.Do("click Play");
			// Wait until the block is past x -4.4, that is, on the trampoline in column 2 (world x
			// -4).
			WaitFor(game, () => Blocks().Any(b => b.transform.position.x > -4.4f), 3, false);
			Assert.Equal(-0.6f, Blocks().Single().rigidbody.velocity.y, 2);
			game.NoExceptions();
		}
	}

	static TestGame FreePlay()
	{
		var game = new TestGame();
		// The member level is set after the game is built but before Free Play is clicked.
		UserServices.Instance.UserNotes.MemberLevel = 1;
		// Do returns the TestGame, so the started game is returned directly.
		return game.Do("click Free Play", "wait 2", "click Start !", "wait 1");
	}

	/// <summary>Places a part on a tile as a level's locked parts are placed.</summary>
	static void Place(Type type, int rotation, int x, int y)
	{
		MachineObjectFactory factory = GameManager.Instance.MachineObjectFactory;
		factory.CreateEditableMachineObject(type, null, rotation);
		MachineObject part = factory.EditableMachineObject;
		// The tile is granted first, and then the part is placed and locked on it.
		part.GrantPotentialPlacement(Grid().GetGridSegmentForCoords(x, y));
		part.PlaceAndLock();
	}

	static MachineObject Part(Type type)
	{
		// Single throws if there is no part of that type or more than one, so each test places at
		// most one of each type it looks up.
		return Object.FindObjectsOfType(typeof(MachineObject)).Cast<MachineObject>().Single(m => m.MachineObjectType == type);
	}

	static PlayGrid Grid()
	{
		return (PlayGrid)Object.FindObjectOfType(typeof(PlayGrid));
	}

	/// <summary>
	/// Makes a block on the dispenser's belt through its ShapeCreator, as the dispenser does; belts, receivers, the
	/// splitter, combiner and cannon act on it whether or not the machine runs.
	/// </summary>
	static void Drop(ShapeCreator.ShapeTypes type, Color color)
	{
		ShapeData shape = ScriptableObject.CreateInstance<ShapeData>();
		shape.ShapeType = type;
		shape.Color = color;
		// Uses the ShapeCreator under the dispenser, so a MediumDispensor must be placed first.
		Part(Type.MediumDispensor).GetComponentInChildren<ShapeCreator>().CreateObject(shape);
	}

	/// <summary>Runs frames until the condition holds (after some block was seen, when asked); the seconds it took.</summary>
	static float WaitFor(TestGame game, System.Func<bool> condition, float most, bool afterABlock)
	{
		// With afterABlock false the condition is checked from the first frame. With true, some
		// block must be seen first, so a zero count before any block appears is not taken as done.
		bool seen = !afterABlock;
		// t counts the 0.02 s frames already run, so 26 frames return about 0.52.
		for (float t = 0.02f; t < most; t += 0.02f)
		{
			game.Do("wait 0.02");
			seen |= Blocks().Count > 0;
			if (seen && condition())
				return t;
		}
		// If the limit runs out, the test fails with the limit in the message.
		throw new Xunit.Sdk.XunitException("condition not met in " + most + " s");
	}

	static List<Block> Blocks()
	{
		return Object.FindObjectsOfType(typeof(Block)).Cast<Block>().ToList();
	}
}
