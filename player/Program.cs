// The start: `dotnet run --project player [--facebook] [--data DIR] [--log]`, then typed commands on standard input.
using System;
using System.IO;
using UnityEngine;

class Program
{
	static int Main(string[] args)
	{
		bool facebook = Array.IndexOf(args, "--facebook") >= 0;
		int data = Array.IndexOf(args, "--data");
		// A --data flag with nothing after it falls back to a machine-player folder under local
		// application data.
		string dataPath = data >= 0 && data + 1 < args.Length ? args[data + 1]
			: Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "machine-player");
		Engine.EchoLog = Array.IndexOf(args, "--log") >= 0;
		var player = new GamePlayer(facebook, dataPath);
		Console.WriteLine("Type commands: show, click TEXT [#N], click X Y, type TEXT, point X Z, press BUTTON, axis NAME VALUE, scroll PIXELS, wait SECONDS, quit");
		string line;
		// Reading stops at the end of input or once a command has set Quit, including quit itself.
		while (!player.Quit && (line = Console.ReadLine()) != null)
		{
			string output = player.Run(line);
			if (output.Length > 0)
				Console.Write(output.EndsWith("\n") ? output : output + "\n");
		}
		return 0;
	}
}
