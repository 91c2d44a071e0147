/*
 * Tests the community levels screen against a fake DataServer seeded by other Facebook users, who
 * sign in and save levels through the same pages the game posts to. Community opens the screen as
 * a member, and the tests check paging, the friends filter, playing and rating a level, error
 * dialogs and number parsing under another culture. Rows are found as labels of the form "name -
 * rating". Ticks are found as small textures drawn in line with a row.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DataServices;
using UnityEngine;
using Xunit;

public class CommunityTests
{
	/// <summary>
	/// Fourteen rows of twelve ground tiles at height 1; level strings join the grid, stock, placed
	/// parts and required blocks with '|'.
	/// </summary>
	const string Grid = "111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111";
	// Two conveyors to place between the dispenser and the dumper.
	const string Belts = Grid + "|Conveyor,2|MediumDispensor,180,5,6;Dumper,0,5,9|MediumCube,1,1,1,1,1";
	// The dispenser drops straight into the dumper: nothing to place.
	const string Quick = Grid + "||MediumDispensor,180,5,6;Dumper,0,5,7|MediumCube,1,1,1,1,1";

	static string Call(DataServer server, string page, params string[] fields)
	{
		// Fields come in name, value pairs: "UserName", "ann" becomes form["UserName"] = "ann"; an
		// odd count throws on fields[i + 1].
		var form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2)
			form[fields[i]] = fields[i + 1];
		string reply = server.Handle("http://server/DataServices/" + page + ".aspx", form);
		// Returns the text between the first '(' and the last ')': a reply of "R(12,abc)" gives
		// "12,abc".
		return reply.Substring(reply.IndexOf('(') + 1, reply.LastIndexOf(')') - reply.IndexOf('(') - 1);
	}

	// Another Facebook user signs in with the data server and saves levels named after them.
	static void SaveLevels(DataServer server, string fbSig, string user, string data, params string[] names)
	{
		// The sign-in reply is "reference,token", and both are sent with each level saved.
		string[] signIn = Call(server, "GetUserReferenceFB", "FBSig", fbSig, "UserName", user).Split(',');
		foreach (string name in names)
			Call(server, "AddUserDefinedLevel", "UserReference", signIn[0], "Token", signIn[1], "Data", data, "LevelName", name);
	}

	static TestGame Community(DataServer seeded = null, bool facebook = true)
	{
		// Without a seeded server, TestGame's own services are kept.
		var game = new TestGame(facebook: facebook, services: seeded == null ? null : new Services(seeded, new FacebookCanvas()));
		// Membership is needed before Community Levels can be opened at all.
		UserServices.Instance.UserNotes.MemberLevel = 1;
		game.Do("wait 0.5", "click Community Levels", "wait 1");
		return game;
	}

	static DrawnControl Row(string name)
	{
		// Null when no label on the current page starts with the name, which the paging asserts
		// rely on.
		return Engine.Drawn.FirstOrDefault(c => c.Kind == "Label" && c.Text.StartsWith(name + " - "));
	}

	static void PlayRow(TestGame game, string name)
	{
		DrawnControl row = Row(name);
		game.Do("click " + (row.Rect.x + 10) + " " + (row.Rect.y + 5), "wait 2", "click Start !", "wait 1");
	}

	static bool Ticked(DrawnControl row)
	{
		// A tick is a texture 20 wide drawn 2 pixels above the row's top.
		return Engine.Drawn.Any(c => c.Kind == "DrawTexture" && c.Rect.width == 20 && c.Rect.y == row.Rect.y - 2);
	}

	static DataServer Seeded(string data, params string[] names)
	{
		var server = new DataServer();
		SaveLevels(server, "1000002", "ann", data, names);
		return server;
	}

	[Fact]
	public void MemberPagesPlaysAndRatesALevelThenSeesItsRatingAndTick()
	{
		DataServer server = Seeded(Belts, "A1", "A2", "A3", "A4");
		SaveLevels(server, "1000009", "bob", Belts, "B1", "B2", "B3");
		using (var game = Community(server))
		{
			List<string> posts = game.RecordPosts();
			// Seven levels are saved, and the first page lists the five newest, newest first; A2
			// and A1 fall onto the second page.
			Assert.Equal(new[] { "B3", "B2", "B1", "A4", "A3" }, UserServices.Instance.UserLevelsService.UserLevels.Select(l => l.LevelName));
			Assert.NotNull(Row("B3"));
			Assert.Equal("B3 - (not rated)", Row("B3").Text);
			Assert.Null(game.Control("Previous Page"));
			game.Do("click Next Page", "wait 1");
			Assert.Null(Row("B3"));
			Assert.Null(game.Control("Next Page"));
			game.Do("click Previous Page", "wait 1", "click Next Page", "wait 1");
			Assert.False(Ticked(Row("A2")));

			PlayRow(game, "A2");
			Assert.Equal(LevelData.LevelType.CommunityLevel, GameManager.Instance.CurrentLevel.LevelData.ThisLevelType);
			foreach (int y in new[] { 7, 8 })
				game.Do("click Add New", "wait 0.5", "click Conveyor", "wait 0.5", "point -1 " + (7 - y), "press Fire2", "press Fire2", "press Fire1", "point");
			game.Do("click Play", "wait 5", "click 4 Star\nGood");
			Assert.Contains("\"Good\"", game.Show());
			game.Do("click Continue", "wait 2");

			ServerLevel rated = server.Levels.Single(l => l.LevelName == "A2");
			Assert.Equal(4, rated.Rating);
			// One rating gives one play and an average of 4, and the row then reads 4 Stars with a
			// tick.
			Assert.Equal(1, rated.NumberOfTimesPlayed);
			Assert.Equal("A2 - (4 Stars)", Row("A2").Text);
			Assert.True(Ticked(Row("A2")));
			Assert.False(Ticked(Row("A1")));
			Assert.Contains(posts, url => url.EndsWith("RateUserDefinedLevel.aspx"));
			Assert.All(posts, url => Assert.StartsWith("https://", url));
			game.NoExceptions();
		}
	}

	[Fact]
	public void FriendsOnlyListsFriendsLevelsWithTheirCreator()
	{
		DataServer server = Seeded(Belts, "A1");
		SaveLevels(server, "1000009", "bob", Belts, "B1");
		using (var game = Community(server))
		{
			Assert.NotNull(Row("B1"));
			Assert.Null(game.Control("Created by ann"));
			game.Do("click Show Friends Levels Only", "wait 1");
			Assert.Null(Row("B1"));
			Assert.NotNull(Row("A1"));
			Assert.NotNull(game.Control("Created by ann"));
			game.Do("click Show All Levels", "wait 1");
			Assert.NotNull(Row("B1"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void FriendsAndPageButtonsSitOnTheWhiteboardWithTheOtherControls()
	{
		using (var game = Community(Seeded(Belts, "A1", "A2", "A3", "A4", "A5", "A6")))
		{
			// The menu's layout is 600x450, centred: Main Menu is at (305, 390) in it.
			Rect menu = game.Control("Main Menu").Rect;
			AssertAt(game, "Show Friends Levels Only", menu, 315, 67);
			AssertAt(game, "Next Page", menu, 470, 357);
			game.Do("click Next Page", "wait 1");
			AssertAt(game, "Previous Page", menu, 315, 357);
			game.NoExceptions();
		}
	}

	static void AssertAt(TestGame game, string caption, Rect menu, float left, float top)
	{
		Rect rect = game.Control(caption).Rect;
		// Layout coordinates are shifted by where Main Menu landed: with Main Menu at (405, 465),
		// Next Page at (470, 357) is expected at (570, 432).
		Assert.Equal((menu.x - 305 + left, menu.y - 390 + top), (rect.x, rect.y));
	}

	[Fact]
	public void ContinueWithoutStarsSendsNoRating()
	{
		DataServer server = Seeded(Quick, "Q");
		using (var game = Community(server))
		{
			PlayRow(game, "Q");
			game.Do("click Play", "wait 3");
			Assert.Contains("\"Not rated\"", game.Show());
			game.Do("click Continue", "wait 2");
			Assert.Contains("state: MainMenu", game.Show());
			// The play count only rises with a rating, so continuing unrated leaves it at 0.
			Assert.Equal(0, server.Levels.Single().NumberOfTimesPlayed);
			Assert.Equal("Q - (not rated)", Row("Q").Text);
			game.NoExceptions();
		}
	}

	[Fact]
	public void ARatingWithAnExpiredSessionShowsItsDialog()
	{
		DataServer server = Seeded(Quick, "Q");
		using (var game = Community(server))
		{
			PlayRow(game, "Q");
			game.Do("click Play", "wait 3", "click 5 Star\nExcellent");
			// Changing the server's token for this player makes the rating post fail as an expired
			// session.
			server.Users.Single(u => u.FBSig == game.Services.Canvas.UserId).Token = "signed-in-elsewhere";
			game.Do("click Continue", "wait 2");
			Assert.NotNull(game.Control("Error rating level"));
			// The rejected rating leaves the server's rating at -1.
			Assert.Equal(-1, server.Levels.Single().Rating);
		}
	}

	[Fact]
	public void ListingErrorsShowTheirDialogs()
	{
		using (var game = Community())
		{
			// With no seeded server there are no levels, so loading ends in the no-levels message
			// and an empty list.
			Assert.NotNull(game.Control("Loading levels"));
			Assert.Contains("There were no levels to download", game.Show());
			Assert.Empty(UserServices.Instance.UserLevelsService.UserLevels);
		}
		// The Standalone player's session is not one the data server knows.
		using (var game = Community(Seeded(Belts, "A1"), facebook: false))
		{
			Assert.Contains("Your session has expired", game.Show());
			Assert.Null(Row("A1"));
		}
	}

	[Fact]
	public void AHalfStarAverageReadsTheSameUnderACommaDecimalCulture()
	{
		DataServer server = Seeded(Quick, "Q");
		// Ratings of 3 and 4 average 3.5, which must read as 4 Stars even though de-DE writes the
		// decimal point as a comma.
		server.Levels.Single().Ratings["a"] = 3;
		server.Levels.Single().Ratings["b"] = 4;
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			using (var game = Community(server))
			{
				Assert.Equal("Q - (4 Stars)", Row("Q").Text);
				game.NoExceptions();
			}
		}
		finally
		{
			// Restores the culture so that later tests in the same process are not affected.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ASaveTheServerNeverAnsweredShowsItsDialog()
	{
		using (var game = Community(Seeded(Quick, "Q")))
		{
			// The connection is lost before the designer's Save goes out.
			Engine.WebHandler = (url, fields) => null;
			UserServices.Instance.UserLevelsService.SaveLevel("Q2", Quick, null);
			game.Do("wait 1");
			Assert.NotNull(game.Control("Error saving level"));
		}
	}
}
