/*
 * Drives the game's closing content end to end through TestGame. Finishing puzzle 33 rolls the
 * credits and records completion, and a Facebook player then gets an achievement dialog that can
 * post a story. Level 51's Bossatron either reaches the end of its path and wins, or is beaten by
 * ten blocks. FinishPuzzle33 and StartBossLevel are the shared setup, and State reads the current
 * game state as a string so asserts can compare names such as MainMenu or GameComplete. Each test
 * owns one TestGame in a using block and ends with NoExceptions.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Puzzle mode complete (credits, achievement), the boss level 51, the Facebook debug screen.</summary>
public class FinaleTests
{
	// Loads the last original puzzle as its menu button does, runs it and delivers its three purple
	// large cubes to the level as its dumper would.
	static void FinishPuzzle33(TestGame game)
	{
		// The member level is set before the level loads, as FreePlay in the machine part tests
		// also does.
		UserServices.Instance.UserNotes.MemberLevel = 1;
		MainMenu.Instance.LoadLevel(33);
		// Each wait lets a screen's fade finish before the next click; Start ! and then Play set
		// the puzzle running.
		game.Do("wait 1", "click Start !", "wait 1", "click Play", "wait 0.5");
		// Three deliveries, one for each large cube the level asks for.
		for (int i = 0; i < 3; i++)
		{
			// Each block comes from the large block prefab at the origin and takes the large cube
			// shape and colour (1, 0, 1). It goes straight to BlockRecieved, as a dumper would
			// deliver it, and is then destroyed so it does not stay in the scene.
			Transform made = Object.Instantiate(GameObjects.Instance.LargeBlock, Vector3.zero, Quaternion.identity) as Transform;
			Block block = made.GetComponent<Block>();
			block.ShapeType = ShapeCreator.ShapeTypes.LargeCube;
			block.SetColor(new Color(1, 0, 1, 1));
			GameManager.Instance.CurrentLevel.BlockRecieved(block);
			block.DestroyMe();
		}
	}

	static GameObject StartBossLevel(TestGame game)
	{
		MainMenu.Instance.LoadLevel(51);
		game.Do("wait 1", "click Start !");
		// Find matches the name Unity gives an instantiated prefab clone, and returns null if the
		// boss has not been spawned by then.
		return GameObject.Find("Bossatron(Clone)");
	}

	static string State
	{
		get { return GameManager.Instance.StateManager.CurrentGameState.ToString(); }
	}

	[Fact]
	public void LastPuzzleRollsTheCreditsAndMainMenuRecordsIt()
	{
		using (var game = new TestGame())
		{
			// The save file is read before play so the end of the test can show that completion
			// was written to disk.
			string saved = File.ReadAllText(UserServices.Instance.LocalApplicationData.DataFile);
			FinishPuzzle33(game);
			game.Do("wait 1");
			string shown = game.Show();
			Assert.Contains("Thanks for playing", shown);
			// Just after the finish the credits control still reports a value of 0,0, and there is
			// no Main Menu button yet.
			Assert.Contains("value=0,0 of 10000x34", shown);
			Assert.Null(game.Control("Main Menu"));

			// Seven more seconds move the credits on and make Main Menu clickable.
			game.Do("wait 7");
			Assert.DoesNotContain("value=0,0 of", game.Show());
			game.Do("click Main Menu", "wait 1");
			Assert.Equal("MainMenu", State);
			// Without Facebook the achievement dialog with Tell The World never opens.
			Assert.Null(game.Control("Tell The World"));
			Assert.True(GameManager.Instance.UserData.HasUserCompletedLevel(33));
			// The file now differs from the snapshot, so the completion reached the data file.
			Assert.NotEqual(saved, File.ReadAllText(UserServices.Instance.LocalApplicationData.DataFile));
			game.NoExceptions();
		}
	}

	[Theory]
	[InlineData("Tell The World", true)]
	[InlineData("Do Not Post", false)]
	public void FacebookPlayerGetsTheAchievementAndChoosesToPost(string button, bool posted)
	{
		// With facebook: true the game uses the fake server and canvas in game.Services; Single
		// also asserts there is exactly one user.
		using (var game = new TestGame(facebook: true))
		{
			string notes = game.Services.Server.Users.Single().Notes;
			FinishPuzzle33(game);
			game.Do("wait 8", "click Main Menu", "wait 0.5");
			Assert.Contains("'Completed puzzle mode'", game.Show());
			// The server-side notes changed before either button was clicked, so progress is
			// uploaded first.
			Assert.NotEqual(notes, game.Services.Server.Users.Single().Notes);

			game.Do("click " + button, "wait 1");
			Assert.Equal("MainMenu", State);
			// Each canvas call is recorded as a string array whose first element is the method
			// name. A post_story_long call carrying the completion text should exist only after
			// Tell The World.
			Assert.Equal(posted, game.Services.Canvas.Calls.Any(c => c[0] == "post_story_long" && c.Contains("Puzzle mode complete.")));
			game.NoExceptions();
		}
	}

	[Fact]
	public void BossatronWaitsForStartThenDrivesItsPathAndWinsTryAgainReloads51()
	{
		using (var game = new TestGame())
		{
			// Start is not clicked yet, so the boss position can be sampled twice to show it stays
			// put until the level begins.
			MainMenu.Instance.LoadLevel(51);
			game.Do("wait 1");
			GameObject boss = GameObject.Find("Bossatron(Clone)");
			Vector3 start = boss.transform.position;
			game.Do("wait 1");
			Assert.Equal(start, boss.transform.position);

			game.Do("click Start !", "wait 1");
			// Within a second of Start the boss has moved more than one unit along +z.
			Assert.True(boss.transform.position.z > start.z + 1);
			// Its corners take a minute at the prefab's 5 degrees a second: turn faster to reach the end.
			boss.GetComponent<RailsMover>().rotationSpeed = 360;
			game.Do("wait 15");
			// The boss stops at the exact end point of its path; reaching it sets GameComplete and
			// shows the loss text.
			Assert.Equal(new Vector3(-1.5f, 0.01f, 2.5f), boss.transform.position);
			Assert.Equal("GameComplete", State);
			Assert.Contains("BOSSATRON POWNED YOU", game.Show());

			game.Do("click Try Again", "wait 1");
			// Try Again reloads level 51 with exactly one boss, stops at the objectives pause, and
			// records no completion.
			Assert.Equal(51, GameManager.Instance.CurrentLevel.LevelData.LevelNumber);
			Assert.Single(Object.FindObjectsOfType(typeof(BossATron)));
			Assert.Equal("Paused_ShowObjectives", State);
			Assert.False(GameManager.Instance.UserData.HasUserCompletedLevel(51));
			game.NoExceptions();
		}
	}

	[Fact]
	public void BossatronTurnsToATargetBehindItOnTheLeft()
	{
		using (var game = new TestGame())
		{
			GameObject boss = StartBossLevel(game);
			RailsMover mover = boss.GetComponent<RailsMover>();
			mover.rotationSpeed = 360;
			Vector3 start = boss.transform.position;
			// The target lies behind the boss and to its left (-2 in x, -1 in z); at 360 degrees a
			// second, two seconds are enough to turn and move more than a unit left.
			mover.Target = start + new Vector3(-2, 0, -1);
			game.Do("wait 2");
			Assert.True(boss.transform.position.x < start.x - 1);
			game.NoExceptions();
		}
	}

	[Fact]
	public void TenBlocksIntoTheBossatronBeatItAndMainMenuRecords51()
	{
		using (var game = new TestGame())
		{
			GameObject boss = StartBossLevel(game);
			// It turns on the spot for most of a minute at its first corner.
			game.Do("wait 3");
			for (int i = 0; i < 10; i++)
			{
				// The THANK YOU dialog must not appear before the tenth block has landed.
				Assert.Null(game.Control("THANK YOU"));
				// Each medium block is made 1.5 above the boss's position so it falls onto it; the
				// half second between drops lets each one land before the next is made.
				Object.Instantiate(GameObjects.Instance.MediumBlock, boss.transform.position + new Vector3(0, 1.5f, 0), Quaternion.identity);
				game.Do("wait 0.5");
			}
			// Ten hits bring energy exactly to zero and stop the RailsMover.
			Assert.Equal(0f, boss.GetComponent<BossATron>().energy);
			Assert.False(boss.GetComponent<RailsMover>().alive);
			Assert.Contains("THANK YOU", game.Show());

			game.Do("click Main Menu", "wait 1");
			Assert.Equal("MainMenu", State);
			Assert.True(GameManager.Instance.UserData.HasUserCompletedLevel(51));
			Assert.Empty(Object.FindObjectsOfType(typeof(BossATron)));
			game.NoExceptions();
		}
	}

	[Fact]
	public void BossatronArrivingTwiceOpensOneDialogAndItsMainMenuRecordsNothing()
	{
		using (var game = new TestGame())
		{
			GameObject boss = StartBossLevel(game);
			// SendMessage calls ArrivedAtTarget twice, as if the boss had arrived twice; only one
			// loss dialog may be drawn.
			boss.SendMessage("ArrivedAtTarget");
			boss.SendMessage("ArrivedAtTarget");
			game.Do("wait 0.5");
			// Counting the drawn controls that carry this text catches a duplicated dialog.
			Assert.Single(Engine.Drawn, c => c.Text == "BOSSATRON POWNED YOU");
			Assert.Null(game.Control("THANK YOU"));

			game.Do("click Main Menu", "wait 1");
			Assert.Equal("MainMenu", State);
			Assert.Null(game.Control("BOSSATRON POWNED YOU"));
			Assert.False(GameManager.Instance.UserData.HasUserCompletedLevel(51));
			game.NoExceptions();
		}
	}

	[Fact]
	public void FacebookDebugScreenRunsAnFqlQueryAndShowsTheReply()
	{
		using (var game = new TestGame(facebook: true))
		{
			Assert.Null(game.Control("Facebook Debug"));
			FaceBookHelper.Instance.FacebookDebugScreen.ShowMe();
			// Thirteen backspaces erase the field's own text "Type FQL here" (13 characters)
			// before the query is typed with the fake canvas user's id.
			game.Do("wait 0.1", "click Type FQL here", "type \\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\b\\bSELECT name FROM user WHERE uid=" + game.Services.Canvas.UserId);
			Assert.NotNull(game.Control("SELECT name FROM user WHERE uid=" + game.Services.Canvas.UserId));
			// Test #2 sends the typed query, and the XML reply is shown on the screen.
			game.Do("click Test #2", "wait 1");
			string shown = game.Show();
			Assert.Contains("<fql_query_response", shown);
			Assert.Contains("<name>Sam Tester</name>", shown);

			game.Do("click X", "wait 0.1");
			Assert.Null(game.Control("Facebook Debug"));
			game.NoExceptions();
		}
	}
}
