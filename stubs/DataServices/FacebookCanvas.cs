// Stands in for the Facebook canvas page around the game (its script functions and URL parameters)
// and for the Facebook REST API (restserver.php).
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataServices
{
	public class FacebookCanvas
	{
		public string UserId;
		public string FirstName;
		public string LastName;
		public string UserName;
		public string SessionKey;
		public List<string> Friends;
		/// <summary>fb_sig_api_key: the key the game's Facebook helper expects.</summary>
		public string ApiKey = "YOUR_FACEBOOK_API_KEY";
		/// <summary>fb_sig_added: the user has authorised the application.</summary>
		public bool Added = true;
		/// <summary>bb_leveldata: the level passed in the page address, if any.</summary>
		public string LevelData = "";

		/// <summary>Called for GetURLParameter with (objectName, methodName, value).</summary>
		public Action<string, string, string> SendMessage;

		/// <summary>Every other page function the game called: name, then its arguments.</summary>
		public List<string[]> Calls = new List<string[]>();

		public FacebookCanvas()
			: this("1000001", "Sam", "Tester", "samt", "session-1000001", "1000002", "1000003")
		{
		}

		public FacebookCanvas(string userId, string firstName, string lastName, string userName, string sessionKey, params string[] friends)
		{
			UserId = userId;
			FirstName = firstName;
			LastName = lastName;
			UserName = userName;
			SessionKey = sessionKey;
			Friends = friends.ToList();
		}

		public string GetURLParameter(string name)
		{
			switch (name)
			{
				case "bb_leveldata": return LevelData;
				case "fb_sig_api_key": return ApiKey;
				case "fb_sig_added": return Added ? "1" : "0";
				case "fb_sig_user": return UserId;
				case "fb_sig_canvas_user": return UserId;
				case "fb_sig_session_key": return SessionKey;
				default: return "";
			}
		}

		public void ExternalCall(string function, object[] args)
		{
			if (function == "GetURLParameter")
			{
				SendMessage("FaceBookHelper", "SetResult", GetURLParameter((string)args[0]));
				return;
			}
			Calls.Add(new[] { function }.Concat(args.Select(a => a == null ? null : a.ToString())).ToArray());
		}

		/// <summary>Answers a restserver.php post; null for a method it does not know.</summary>
		public string Rest(IDictionary<string, string> fields)
		{
			string method = fields["method"].ToLowerInvariant();
			if (method == "fql.query" || method == "facebook.fql.query")
			{
				return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<fql_query_response list=\"true\">\n<user>"
					+ "<uid>" + UserId + "</uid><first_name>" + FirstName + "</first_name><last_name>" + LastName + "</last_name>"
					+ "<name>" + FirstName + " " + LastName + "</name><pic_small></pic_small><pic_big></pic_big>"
					+ "<pic_square></pic_square><pic></pic><username>" + UserName + "</username>"
					+ "</user>\n</fql_query_response>";
			}
			if (method == "friends.get" || method == "facebook.friends.get")
				return "[" + string.Join(",", Friends) + "]";
			return null;
		}
	}
}
