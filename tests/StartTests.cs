/*
 * Start-up is checked both as a standalone player and on the Facebook canvas: the main menu each
 * shows, the save file and sign-in, the posts made while loading a Facebook user, quitting, camera
 * input, and XML parsing of a cut reply. Each TestGame gets a fresh data folder unless a path is
 * passed in.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StandaloneStartShowsTheMainMenuAndWritesTheSaveFile()
	{
		using (var game = new TestGame())
		{
			string shown = game.Show();
			Assert.Contains("state: MainMenu", shown);
			foreach (string caption in new[] { "Today's Jobs", "Puzzle Mode", "Free Play", "Options", "Level Designer", "Community Levels", "Quit" })
				Assert.Contains("\"" + caption + "\"", shown);
			// Free Play is drawn on first start but cannot be clicked.
			Assert.True(game.Control("Free Play").Enabled == false);
			Assert.True(File.Exists(UserServices.Instance.LocalApplicationData.DataFile));
			game.NoExceptions();
		}
	}

	[Fact]
	public void SecondStartSignsInFromTheSaveFileTheFirstWrote()
	{
		string path;
		string written;
		using (var first = new TestGame())
		{
			// The second game reuses this folder, so it starts from the file the first wrote and
			// must leave it unchanged.
			path = first.DataPath;
			written = File.ReadAllText(UserServices.Instance.LocalApplicationData.DataFile);
		}
		using (var second = new TestGame(dataPath: path))
		{
			Assert.Equal(written, File.ReadAllText(UserServices.Instance.LocalApplicationData.DataFile));
			Assert.Equal("Player", UserServices.Instance.UserName);
			Assert.True(UserServices.Instance.IsUserSignedIn);
			second.NoExceptions();
		}
	}

	[Fact]
	public void FacebookStartSignsTheCanvasUserInWithTheDataServer()
	{
		using (var game = new TestGame(facebook: true))
		{
			string shown = game.Show();
			// Single requires exactly one user registered on the server, with the canvas user id
			// as its FBSig.
			var user = game.Services.Server.Users.Single();
			Assert.Equal(game.Services.Canvas.UserId, user.FBSig);
			Assert.NotNull(user.Token);
			Assert.Contains("\"Upgrade\"", shown);
			Assert.DoesNotContain("\"Quit\"", shown);
			Assert.Contains("\"" + game.Services.Canvas.UserName + "'s Jobs\"", shown);
			game.NoExceptions();
		}
	}

	[Fact]
	public void FacebookUserLoadsAndSignsInOverHttpsAndChecksFriends()
	{
		using (var game = new TestGame(facebook: true))
		{
			// Posts are recorded from here on, so the count covers loading and sign-in only.
			var posts = game.RecordPosts();
			FacebookUser user = new FacebookUser();
			Assert.False(user.FriendCheck("1000002"));
			user.LoadUser(FaceBookHelper.Instance.UserID);
			game.Do("wait 3");
			Assert.True(user.FriendCheck("1000002"));
			UserServices.Instance.SignInWithFacebookSig(FaceBookHelper.Instance.UserID, user);
			game.Do("wait 1");
			Assert.Equal(4, posts.Count);
			Assert.All(posts, url => Assert.StartsWith("https://", url));

			// With an emulated connection the friend list is ready at once, with no wait.
			FaceBookHelper.Instance.EmulateConnection = true;
			user = new FacebookUser();
			user.LoadUser(FaceBookHelper.Instance.UserID);
			Assert.True(user.FriendCheck("100000000000002"));
			game.NoExceptions();
		}
	}

	[Fact]
	public void MenuQuitEndsTheProgram()
	{
		using (var game = new TestGame())
		{
			game.Do("click Quit");
			Assert.True(game.Player.Quit);
		}
	}

	[Fact]
	public void HorizontalAxisOrbitsTheCamera()
	{
		using (var game = new TestGame())
		{
			Vector3 before = Camera.main.transform.position;
			game.Do("axis Horizontal 1", "wait 1", "axis Horizontal 0");
			Vector3 after = Camera.main.transform.position;
			// Positions are compared as printed strings, so the move must show at that precision.
			Assert.NotEqual(before.ToString(), after.ToString());
			Assert.Contains("camera: position " + after, game.Show());

			game.Do("axis Mouse Scroll 1", "wait 1", "axis Mouse Scroll 0");
			Assert.NotEqual(after.ToString(), Camera.main.transform.position.ToString());
		}
	}

	[Fact]
	public void AFacebookReplyCutInsideAUserKeepsTheUsersBeforeTheCut()
	{
		// Only complete user elements are returned, as their inner XML; the second one, cut after
		// its uid value, is dropped.
		Assert.Equal(new[] { "<uid>1</uid>" }, XMLHelper.GetElements("user", "<users><user><uid>1</uid></user><user><uid>2"));
	}
}
