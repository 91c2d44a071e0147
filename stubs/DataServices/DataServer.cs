// Stands in for the game's data server: the DataServices/*.aspx pages, kept in memory for one process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DataServices
{
	public class ServerUser
	{
		public string Reference;
		public string UserName;
		public string Password;
		public string EmailAddress;
		public string Contact;
		public string FBSig = "";
		public string Token = "";
		public int MemberLevel;
		public string Notes = "None";
	}

	public class ServerLevel
	{
		public string Reference;
		public DateTime DateAdded;
		public string Data;
		public string LevelName;
		public ServerUser Author;
		public Dictionary<string, int> Ratings = new Dictionary<string, int>();
		public HashSet<string> PlayedBy = new HashSet<string>();
		public int NumberOfTimesPlayed;

		public float Rating
		{
			get { return Ratings.Count == 0 ? -1 : (float)Ratings.Values.Average(); }
		}
	}

	public class DataServer
	{
		readonly List<ServerUser> users = new List<ServerUser>();
		readonly List<ServerLevel> levels = new List<ServerLevel>();
		readonly Dictionary<string, int> promoCodes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		readonly List<string> betaRequests = new List<string>();
		int nextUser = 1;
		int nextLevel = 1;

		public IReadOnlyList<ServerUser> Users
		{
			get { return users; }
		}

		public IReadOnlyList<ServerLevel> Levels
		{
			get { return levels; }
		}

		/// <summary>User references that sent AddBetaRequest.</summary>
		public IReadOnlyList<string> BetaRequests
		{
			get { return betaRequests; }
		}

		public void SetMemberLevel(string userName, int level)
		{
			users.First(u => string.Equals(u.UserName, userName, StringComparison.OrdinalIgnoreCase)).MemberLevel = level;
		}

		public void AddPromoCode(string code, int level)
		{
			promoCodes[code] = level;
		}

		/// <summary>Answers a post to DataServices/PAGE.aspx; null for a page it does not know.</summary>
		public string Handle(string url, IDictionary<string, string> fields)
		{
			string path = url.Split('?')[0];
			string[] parts = path.Split('/');
			string page = parts[parts.Length - 1];
			if (parts.Length < 2 || !parts[parts.Length - 2].Equals("DataServices", StringComparison.OrdinalIgnoreCase)
				|| !page.EndsWith(".aspx", StringComparison.OrdinalIgnoreCase))
				return null;
			page = page.Substring(0, page.Length - 5).ToLowerInvariant();
			Func<string, string> f = name => fields.TryGetValue(name, out string value) ? value : "";
			ServerUser user = FindByReference(f("UserReference"));
			switch (page)
			{
				case "addnewuser":
					if (users.Any(u => string.Equals(u.UserName, f("UserName"), StringComparison.OrdinalIgnoreCase)))
						return Fail("USERNAME EXISTS");
					user = NewUser(f("UserName"));
					user.Password = f("Password");
					user.EmailAddress = f("EmailAddress");
					user.Contact = f("Contact");
					return Ok(user.Reference);
				case "getuserreference":
					user = users.FirstOrDefault(u => u.Password == f("Password")
						&& string.Equals(u.UserName, f("UserReference"), StringComparison.OrdinalIgnoreCase));
					if (user == null)
						return Fail("NO USER REFERENCE FOUND");
					return SignIn(user);
				case "getuserreferencefb":
					user = users.FirstOrDefault(u => u.FBSig != "" && u.FBSig == f("FBSig"));
					if (user == null)
					{
						user = NewUser(f("UserName"));
						user.FBSig = f("FBSig");
					}
					return SignIn(user);
				case "getusermetadata":
					if (!TokenOk(user, f("Token")))
						return Fail("INCORRECT TOKEN");
					return Ok(user.MemberLevel + "," + user.Notes);
				case "updateusermetadata":
					if (!TokenOk(user, f("Token")))
						return Fail("Incorrect Token");
					user.Notes = f("MetaData");
					return Ok("");
				case "adduserdefinedlevel":
					if (!TokenOk(user, f("Token")))
						return Fail("COULD NOT AUTHENTICATE TOKEN");
					ServerLevel level = new ServerLevel();
					level.Reference = (nextLevel++).ToString(CultureInfo.InvariantCulture);
					level.DateAdded = DateTime.Now;
					level.Data = f("Data");
					level.LevelName = f("LevelName");
					level.Author = user;
					levels.Add(level);
					return Ok(level.Reference);
				case "getuserlevels":
					if (!TokenOk(user, f("Token")))
						return Fail("COULD NOT AUTHENTICATE TOKEN");
					return Page(levels, f("Page"), f("RecordsPerPage"), user);
				case "getuserlevelsoffriends":
					if (!TokenOk(user, f("Token")))
						return Fail("COULD NOT AUTHENTICATE TOKEN");
					string[] friends = f("Friends").Split(',').Select(s => s.Trim()).ToArray();
					return Page(levels.Where(l => l.Author.FBSig != "" && friends.Contains(l.Author.FBSig)), f("Page"), f("RecordsPerPage"), user);
				case "getuserlevel":
					return Records(levels.Where(l => l.Reference == f("LevelReference")), user);
				case "rateuserdefinedlevel":
					if (!TokenOk(user, f("Token")))
						return Fail("BAD TOKEN USED");
					level = levels.FirstOrDefault(l => l.Reference == f("LevelReference"));
					if (level == null)
						return Fail("NO RECORDS FOUND");
					int rating = int.Parse(f("Rating"), CultureInfo.InvariantCulture);
					if (rating >= 1 && rating <= 5)
						level.Ratings[user.Reference] = rating;
					level.NumberOfTimesPlayed++;
					level.PlayedBy.Add(user.Reference);
					return Ok("");
				case "usepromocode":
					user = FindByReference(f("userref"));
					if (user == null || !promoCodes.ContainsKey(f("promocode")))
						return Fail("INVALID PROMO CODE");
					user.MemberLevel = promoCodes[f("promocode")];
					return Ok("");
				case "addbetarequest":
					betaRequests.Add(f("UserReference"));
					return Ok("");
				default:
					return null;
			}
		}

		ServerUser FindByReference(string reference)
		{
			return users.FirstOrDefault(u => u.Reference == reference);
		}

		ServerUser NewUser(string userName)
		{
			ServerUser user = new ServerUser();
			user.Reference = (nextUser++).ToString(CultureInfo.InvariantCulture);
			user.UserName = userName;
			users.Add(user);
			return user;
		}

		static bool TokenOk(ServerUser user, string token)
		{
			return user != null && user.Token != "" && user.Token == token;
		}

		static string SignIn(ServerUser user)
		{
			user.Token = Guid.NewGuid().ToString("N");
			return Ok(user.Reference + "," + user.Token);
		}

		// Newest first; Page counts from 1.
		static string Page(IEnumerable<ServerLevel> found, string page, string recordsPerPage, ServerUser user)
		{
			int size = int.Parse(recordsPerPage, CultureInfo.InvariantCulture);
			int skip = (int.Parse(page, CultureInfo.InvariantCulture) - 1) * size;
			return Records(found.Reverse().Skip(skip).Take(size), user);
		}

		// Records as UserLevelsServices reads them, each ending with a comma.
		static string Records(IEnumerable<ServerLevel> found, ServerUser user)
		{
			StringBuilder text = new StringBuilder();
			foreach (ServerLevel l in found)
			{
				text.AppendFormat(CultureInfo.InvariantCulture,
					"Ref:{0},DateAdded:{1:s},Rating:{2:0.##},Data:{3},LevelName:{4},UserName:{5},FBSig:{6},NumberOfTimesPlayed:{7},HasUserPlayed:{8},",
					l.Reference, l.DateAdded, l.Rating, l.Data, l.LevelName, l.Author.UserName, l.Author.FBSig,
					l.NumberOfTimesPlayed, user != null && l.PlayedBy.Contains(user.Reference));
			}
			if (text.Length == 0)
				return Fail("NO RECORDS FOUND");
			return Ok(text.ToString());
		}

		static string Ok(string details)
		{
			return ":BUMPKINDATASTART: OK(" + details + ") :BUMPKINDATAEND:";
		}

		static string Fail(string error)
		{
			return ":BUMPKINDATASTART: FAIL(" + error + ") :BUMPKINDATAEND:";
		}
	}
}
