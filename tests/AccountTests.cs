/*
 * End-to-end tests of the account features: the Buy Now dialog, membership gating of level 13,
 * registering, signing in, promo codes and saving user notes. Each test builds a fresh TestGame
 * and drives it with scripted commands such as click, type, wait and scroll. It then checks what
 * was drawn, through game.Show or Engine.Drawn, and what the fake data server in
 * game.Services.Server now holds. The helpers find controls by their rectangles in the last
 * frame's drawn list and click inside them, so the draw order of fields and buttons matters. Most
 * tests end with game.NoExceptions.
 */
using System.Collections.Generic;
using System.Linq;
using DataServices;
using UnityEngine;
using Xunit;

public class AccountTests
{
	/// <summary>
	/// The Show text of the Buy Now dialog: a box with an empty caption at 272,194, sized 480x380.
	/// </summary>
	const string BuyNowBox = "Box \"\" [272,194 480x380]";

	// The click on Buy Now's Nth button (they have no caption).
	static string Blank(int n)
	{
		// The box is found by its size and the last match is used, so the most recently drawn
		// dialog wins; if none is drawn, FindLastIndex gives -1 and Skip(-1) skips nothing, so the
		// whole frame is searched.
		var drawn = Engine.Drawn.ToList();
		int box = drawn.FindLastIndex(c => c.Kind == "Box" && c.Rect.width == 480 && c.Rect.height == 380);
		Rect r = drawn.Skip(box).Where(c => c.Kind == "Button" && c.Text == "").ElementAt(n).Rect;
		// Clicks the centre, truncated to whole pixels: a button at x 300 with width 101 is
		// clicked at 350.
		return "click " + (int)(r.x + r.width / 2) + " " + (int)(r.y + r.height / 2);
	}

	// Clicks the Nth text or password field drawn last frame and types into it.
	static void Fill(TestGame game, int n, string text)
	{
		// Fields are counted in draw order across both kinds, and the click lands 5 pixels inside
		// the top-left corner; ElementAt throws if fewer than n + 1 fields were drawn.
		Rect r = Engine.Drawn.Where(c => c.Kind == "TextArea" || c.Kind == "PasswordField").ElementAt(n).Rect;
		game.Do("click " + (int)(r.x + 5) + " " + (int)(r.y + 5), "type " + text);
	}

	static void Register(TestGame game, string name, string password, string confirm, string email)
	{
		UserServices.Instance.ShowRegisterDialog();
		game.Do("wait 0.1");
		// The order must match the dialog's field order, because index i becomes the ith drawn
		// field.
		string[] values = { name, password, confirm, email };
		for (int i = 0; i < values.Length; i++)
		{
			// An empty value leaves its field untouched, which is how the validation cases leave a
			// field blank.
			if (values[i] != "")
				Fill(game, i, values[i]);
		}
		game.Do("click OK", "wait 0.5");
	}

	static void AddServerUser(TestGame game, string name, string password)
	{
		// Posts straight to the fake server's AddNewUser page with the MD5 of the password, the
		// same form the register test at the end expects the dialog to store.
		string md5 = ScriptableObject.CreateInstance<Encode>().Md5Sum(password);
		game.Services.Server.Handle("http://data.example/DataServices/AddNewUser.aspx",
			new Dictionary<string, string> { { "UserName", name }, { "Password", md5 }, { "EmailAddress", "" }, { "Contact", "true" } });
	}

	static void SignIn(TestGame game, string name, string password)
	{
		UserServices.Instance.ShowSignInDialog();
		game.Do("wait 0.1");
		Fill(game, 0, name);
		Fill(game, 1, password);
		game.Do("click Sign In #2", "wait 0.5");
	}

	[Fact]
	public void NonMemberClickingPuzzle13GetsBuyNowWhichOpensTheStorePage()
	{
		using (var game = new TestGame())
		{
			// Opens puzzle 13 without membership, which brings up Buy Now instead of the level.
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 593 300", "scroll 300", "click 13", "wait 0.5");
			Assert.Contains(BuyNowBox, game.Show());
			// In the standalone game the second blank button opens the store URL and the first
			// closes the dialog.
			game.Do(Blank(1));
			Assert.Equal(new[] { "http://www.impulsedriven.com/themachine" }, Engine.OpenedUrls);
			game.Do(Blank(0), "wait 1");
			string shown = game.Show();
			Assert.DoesNotContain(BuyNowBox, shown);
			Assert.Contains("\"Select a Puzzle\"", shown);
			Assert.Equal(0, UserServices.Instance.UserNotes.MemberLevel);
			game.NoExceptions();
		}
	}

	[Fact]
	public void FacebookUpgradeGetsBuyNowWhichRedirectsThePageToThePurchasePage()
	{
		using (var game = new TestGame(facebook: true))
		{
			game.Do("click Upgrade", "wait 0.5");
			Assert.Contains(BuyNowBox, game.Show());
			// Under Facebook the order is reversed: the first button redirects the page through
			// the canvas, carrying the user's reference as UID, and the second closes the dialog.
			game.Do(Blank(0));
			string[] call = game.Services.Canvas.Calls.Single(c => c[0] == "RedirectToURL");
			Assert.Contains("Purchase.aspx?UID=" + UserServices.Instance.UserReference + "&", call[1]);
			game.Do(Blank(1), "wait 0.5");
			Assert.DoesNotContain(BuyNowBox, game.Show());
			Assert.Equal(0, UserServices.Instance.UserNotes.MemberLevel);
			// Neither the local notes nor the server's user record gains membership from only
			// opening the purchase page.
			Assert.Equal(0, game.Services.Server.Users.Single().MemberLevel);
			game.NoExceptions();
		}
	}

	[Theory]
	[InlineData(0, false)]
	[InlineData(1, true)]
	public void NextLevelFrom12LoadsLevel13OnlyForAMember(int memberLevel, bool loads)
	{
		using (var game = new TestGame())
		{
			// Member level 0 should stop at Buy Now and stay on level 12; level 1 should load
			// level 13.
			UserServices.Instance.UserNotes.MemberLevel = memberLevel;
			game.Do("click Puzzle Mode", "wait 1", "click Original Puzzles", "wait 1", "click 593 300", "scroll 100", "click 12", "wait 2", "click Start !", "wait 1");
			// What the level does when its last required block arrives.
			GUIManager.Instance.AddDialog(new PuzzleModeLevelEndDialogFadeable());
			// Either way level 12 must be recorded as completed before the next level is decided.
			GameManager.Instance.StateManager.CurrentGameState = StateManager.GameState.GameComplete;
			game.Do("wait 1", "click Next Level", "wait 2");
			Assert.Equal(!loads, game.Show().Contains(BuyNowBox));
			Assert.Equal(loads ? 13 : 12, GameManager.Instance.CurrentLevel.LevelData.LevelNumber);
			Assert.True(GameManager.Instance.UserData.HasUserCompletedLevel(12));
			if (!loads)
			{
				game.Do(Blank(0), "wait 1");
				Assert.Contains("state: MainMenu", game.Show());
			}
			game.NoExceptions();
		}
	}

	[Fact]
	public void RegisterDialogRegistersTheUserWithTheDataServer()
	{
		using (var game = new TestGame())
		{
			Register(game, "alice", "secret", "secret", "alice@mail.example");
			Assert.Contains("Thanks for registering.", game.Show());
			ServerUser user = game.Services.Server.Users.Single();
			Assert.Equal("alice", user.UserName);
			Assert.Equal(ScriptableObject.CreateInstance<Encode>().Md5Sum("secret"), user.Password);
			// The register dialog sends Contact as the string "true".
			Assert.Equal("true", user.Contact);
			game.Do("click OK", "wait 0.2");
			Assert.DoesNotContain("Register New User", game.Show());
			game.NoExceptions();
		}
	}

	[Theory]
	[InlineData("", "pw", "pw", "a@b.c", "Please enter a user name.")]
	[InlineData("bob", "", "", "a@b.c", "Please enter a password.")]
	[InlineData("bob", "pw", "wp", "a@b.c", "The password and confirmation password do not match.")]
	[InlineData("bob", "pw", "pw", "", "Please enter a email address.")]
	[InlineData("bob", "pw", "pw", "bob.example", "Please enter a valid email address.")]
	[InlineData("bob", "pw", "pw", "bob@example", "Please enter a valid email address.")]
	public void RegisterDialogChecksItsFields(string name, string password, string confirm, string email, string warning)
	{
		using (var game = new TestGame())
		{
			Register(game, name, password, confirm, email);
			string shown = game.Show();
			Assert.Contains("Label \"" + warning, shown);
			Assert.Contains("Register New User", shown);
			Assert.Empty(game.Services.Server.Users);
			game.NoExceptions();
		}
	}

	[Fact]
	public void RegisteringATakenNameShowsUsernameExists()
	{
		using (var game = new TestGame())
		{
			AddServerUser(game, "alice", "other");
			Register(game, "alice", "secret", "secret", "alice@mail.example");
			Assert.Contains("There is already a alice registered.", game.Show());
			// The taken name must not create a second server user.
			Assert.Single(game.Services.Server.Users);
			game.NoExceptions();
		}
	}

	[Fact]
	public void SignInDialogSignsInAndLoadsTheUsersNotes()
	{
		using (var game = new TestGame())
		{
			AddServerUser(game, "alice", "secret");
			// Membership is set on the server side only, so the level 1 found in the notes
			// afterwards proves that signing in loaded the user's notes.
			game.Services.Server.SetMemberLevel("alice", 1);
			SignIn(game, "alice", "secret");
			Assert.DoesNotContain("\"Sign In\"", game.Show());
			Assert.Equal("alice", UserServices.Instance.UserName);
			Assert.Equal(game.Services.Server.Users.Single().Reference, UserServices.Instance.UserReference);
			Assert.Equal(game.Services.Server.Users.Single().Token, UserServices.Instance.UserToken);
			Assert.Equal(1, UserServices.Instance.UserNotes.MemberLevel);
			game.NoExceptions();
		}
	}

	[Fact]
	public void SignInWithAWrongPasswordShowsTheError()
	{
		using (var game = new TestGame())
		{
			AddServerUser(game, "alice", "secret");
			// The reference from before the sign-in must survive a failed attempt.
			string reference = UserServices.Instance.UserReference;
			SignIn(game, "alice", "wrong");
			Assert.Contains("Could not find the user name and password combination supplied", game.Show());
			Assert.Equal(reference, UserServices.Instance.UserReference);
			Assert.Equal(0, UserServices.Instance.UserNotes.MemberLevel);
			game.NoExceptions();
		}
	}

	[Fact]
	public void RegisterAndSignInSendTheirDetailsOverHttps()
	{
		using (var game = new TestGame())
		{
			List<string> posts = game.RecordPosts();
			Register(game, "alice", "secret", "secret", "alice@mail.example");
			game.Do("click OK", "wait 0.2");
			SignIn(game, "alice", "secret");
			Assert.Equal("alice", UserServices.Instance.UserName);
			// A second UserSignIn component runs its SignIn coroutine, started by name, so that
			// path's post is recorded as well.
			UserSignIn other = new GameObject("UserSignIn").AddComponent<UserSignIn>();
			other.Show(UserSignIn.DialogType.UserSignIn);
			other.StartCoroutine("SignIn");
			game.Do("wait 2");
			// Register, the dialog's sign in and the extra coroutine must give exactly four posts
			// in all, every one to an https URL.
			Assert.Equal(4, posts.Count);
			Assert.All(posts, url => Assert.StartsWith("https://", url));
			game.NoExceptions();
		}
	}

	[Theory]
	[InlineData("BETA-123", "Authorization complete", 1)]
	[InlineData("NOPE", "Error during promo authorization", 0)]
	public void PromoCodeSetsMembershipOnlyForACodeTheServerAccepts(string code, string header, int memberLevel)
	{
		using (var game = new TestGame(facebook: true))
		{
			// Only BETA-123 is known to the server, at level 1; NOPE must leave membership at 0
			// both locally and on the server.
			game.Services.Server.AddPromoCode("BETA-123", 1);
			GUIManager.Instance.AddDialog(new PromoCodeDialog());
			game.Do("wait 0.1");
			Fill(game, 0, code);
			game.Do("click Activate", "wait 0.5");
			Assert.Contains("Box \"" + header + "\"", game.Show());
			Assert.Equal(memberLevel, UserServices.Instance.UserNotes.MemberLevel);
			Assert.Equal(memberLevel, game.Services.Server.Users.Single().MemberLevel);
			game.Do("click OK", "wait 0.2");
			Assert.DoesNotContain(header, game.Show());
			game.NoExceptions();
		}
	}

	[Fact]
	public void NotesHoldingANullValueOrAnEmptyDictionarySaveAndReadBack()
	{
		string path;
		using (var game = new TestGame())
		{
			// The second TestGame reuses this data path, so it reads back the notes file saved
			// here.
			path = game.DataPath;
			UserServices.Instance.UserNotes.SetValue("Name", null);
			Assert.Null(UserServices.Instance.UserNotes.GetValue("Track", (string)null));
			Assert.Empty(UserServices.Instance.UserNotes.GetValue("Spend", new Dictionary<int, int>()));
			UserServices.Instance.UserNotes.SaveNotes();
		}
		using (var game = new TestGame(dataPath: path))
		{
			// Name was set to null and Track was only read with a null default; after reloading,
			// both give the default passed in.
			Assert.Equal("none", UserServices.Instance.UserNotes.GetValue("Name", "none"));
			Assert.Equal("one", UserServices.Instance.UserNotes.GetValue("Track", "one"));
			// Spend gives back the empty dictionary stored on its first read, not the new
			// non-empty default.
			Assert.Empty(UserServices.Instance.UserNotes.GetValue("Spend", new Dictionary<int, int> { { 1, 1 } }));
			game.NoExceptions();
		}
	}
}
