using System;
using System.Collections.Generic;
using System.Linq;
using DataServices;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CommunityTests
{
	const string Level = "111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111;111111111111|Conveyor,2|MediumDispensor,180,5,6;Dumper,0,5,9|MediumCube,3,1,1,1,1";
	readonly ITestOutputHelper output;
	public CommunityTests(ITestOutputHelper output) { this.output = output; }

	static string Call(DataServer server, string page, params string[] fields)
	{
		var form = new Dictionary<string, string>();
		for (int i = 0; i < fields.Length; i += 2)
			form[fields[i]] = fields[i + 1];
		string reply = server.Handle("http://server/DataServices/" + page + ".aspx", form);
		return reply.Substring(reply.IndexOf('(') + 1, reply.LastIndexOf(')') - reply.IndexOf('(') - 1);
	}

	static void SaveLevels(DataServer server, string user, params string[] names)
	{
		Call(server, "AddNewUser", "UserName", user, "Password", "pw");
		string[] signIn = Call(server, "GetUserReference", "UserReference", user, "Password", "pw").Split(',');
		foreach (string name in names)
			Call(server, "AddUserDefinedLevel", "UserReference", signIn[0], "Token", signIn[1], "Data", Level, "LevelName", name);
	}

	static DrawnControl Row(string name)
	{
		return Engine.Drawn.First(c => c.Kind == "Label" && c.Text.StartsWith(name + " - "));
	}

	[Fact]
	public void Scratch()
	{
		using (var game = new TestGame(facebook: true))
		{
			SaveLevels(game.Services.Server, "ann", "A1", "A2", "A3", "A4");
			SaveLevels(game.Services.Server, "bob", "B1", "B2", "B3");
			UserServices.Instance.UserNotes.MemberLevel = 1;
			game.Do("wait 0.5", "click Community Levels", "wait 1");
			output.WriteLine(game.Show());
			game.Do("click Next Page", "wait 1");
			output.WriteLine(game.Show());
			DrawnControl row = Row("A2");
			game.Do("click " + (row.Rect.x + 10) + " " + (row.Rect.y + 5), "wait 2");
			output.WriteLine(game.Show());
			game.Do("click Start !", "wait 1");
			DesignerTestsPlace(game, 5, 7);
			DesignerTestsPlace(game, 5, 8);
			game.Do("click Play", "wait 8");
			output.WriteLine(game.Show());
			game.Do("click 4 Star\nGood");
			output.WriteLine(game.Show());
			game.Do("click Continue", "wait 3");
			output.WriteLine(game.Show());
			output.WriteLine(string.Join("\n", Engine.Exceptions));
		}
	}

	static void DesignerTestsPlace(TestGame game, int x, int y)
	{
		game.Do("click Add New", "wait 0.5", "click Conveyor", "wait 0.5", "point " + (x - 6) + " " + (7 - y), "press Fire2", "press Fire2", "press Fire1", "point");
	}
}
