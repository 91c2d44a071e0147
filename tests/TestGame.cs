/*
 * Each test gets a GamePlayer in its own data folder, driven by typed commands through Do and read
 * through Show and Engine's static Drawn list. Engine state is static and shared, so Dispose
 * resets it and test parallelization is disabled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A player started in a fresh data folder; each test drives it with the typed commands.</summary>
public sealed class TestGame : IDisposable
{
	public readonly string DataPath;
	public GamePlayer Player;

	public TestGame(bool facebook = false, Services services = null, string dataPath = null)
	{
		// A new GUID per game keeps save files apart; a given dataPath reuses an existing folder.
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "machine-tests-" + Guid.NewGuid().ToString("N"));
		Player = new GamePlayer(facebook, DataPath, services);
	}

	public Services Services { get { return Player.Services; } }

	public TestGame Do(params string[] commands)
	{
		foreach (string command in commands)
			Player.Run(command);
		return this;
	}

	public string Show()
	{
		return Player.Run("show");
	}

	public DrawnControl Control(string text)
	{
		return Engine.Drawn.FirstOrDefault(c => c.Text == text || c.Tooltip == text);
	}

	/// <summary>The address of every post the game makes from now on.</summary>
	public List<string> RecordPosts()
	{
		var urls = new List<string>();
		var handler = Engine.WebHandler;
		// The previous handler still answers each post, so recording changes no replies.
		Engine.WebHandler = (url, fields) => { urls.Add(url); return handler(url, fields); };
		return urls;
	}

	public void NoExceptions()
	{
		Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
	}

	public void Dispose()
	{
		Engine.Reset();
	}
}
