// Stands in for the engine's player: loads the game's scenes, runs fixed-time frames and takes typed commands
// as the mouse and keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using DataServices;
using UnityEngine;

/// <summary>
/// Drives one game session: the constructor hooks the engine's web, external-call and message
/// handlers to Services, registers both scenes and runs the loader, and Run then turns each typed
/// line into engine input followed by frames.
/// </summary>
public class GamePlayer
{
	public readonly Services Services;

	public GamePlayer(bool facebook, string dataPath, Services services = null)
	{
		Services = services ?? new Services();
		Engine.Reset();
		Directory.CreateDirectory(dataPath);
		Application.dataPath = dataPath;
		// The folder stands for this machine's application data too, where the Standalone build keeps its save file.
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dataPath);
		Engine.WebHandler = (url, fields) => Services.Post(url, fields);
		Engine.ExternalCallHandler = Services.Canvas.ExternalCall;
		// The target is looked up by name with GameObject.Find on every message, so it reaches
		// whichever object carries that name when the message arrives.
		Services.Canvas.SendMessage = (objectName, method, value) => GameObject.Find(objectName).SendMessage(method, value);
		Engine.RegisterScene("Loader", Scenes.BuildLoader);
		Engine.RegisterScene("MainScene", () => Scenes.BuildMainScene(facebook));
		Engine.LoadScene("Loader");
		// Runs three seconds of frames before the constructor returns. With a FrameTime of 0.02
		// that is 150 frames, or fewer if a quit is requested meanwhile.
		Wait(3);
	}

	public bool Quit
	{
		get { return Engine.QuitRequested; }
	}

	public void Wait(float seconds)
	{
		// Rounds to the nearest whole frame count and never goes below one, so zero or negative
		// seconds still run a frame; 0.05 s at 0.02 s per frame gives 2.5, which Math.Round takes
		// to 2.
		int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
		for (int i = 0; i < frames && !Quit; i++)
			Engine.Frame();
	}

	/// <summary>Runs one typed command (at least one frame) and returns what it prints.</summary>
	public string Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return "";
		// rest is the trimmed line after the first word with its inner spacing kept, so type and
		// press get their text as written.
		string rest = line.Trim().Substring(words[0].Length).Trim();
		float a, b;
		switch (words[0])
		{
			case "show":
				Engine.Frame();
				return Show();
			case "click":
				// Two numbers click that screen point; anything else is read as a caption, so
				// "click Play #2" hits the centre of the second control captioned Play.
				if (words.Length == 3 && TryNumber(words[1], out a) && TryNumber(words[2], out b))
					Engine.Click(a, b);
				else
				{
					DrawnControl control = FindControl(rest);
					if (control == null)
						return "no control '" + rest + "' drawn";
					// A control at x 100 with width 48 is clicked at x 124.
					Engine.Click(control.Rect.x + control.Rect.width / 2, control.Rect.y + control.Rect.height / 2);
				}
				Engine.Frame();
				return "";
			case "type":
				// The two typed characters backslash and b become one backspace character.
				Engine.Type(rest.Replace("\\b", "\b"));
				Engine.Frame();
				return "";
			case "point":
				if (words.Length == 3 && TryNumber(words[1], out a) && TryNumber(words[2], out b))
					Engine.PointAt(a, b);
				else
					Engine.PointAt(null);
				Engine.Frame();
				return "";
			case "press":
				Engine.PressButton(rest);
				Engine.Frame();
				return "";
			case "axis":
				if (words.Length < 3 || !TryNumber(words[words.Length - 1], out a))
					return "usage: axis NAME VALUE";
				// The name is every word between the command and the value, so "axis Mouse X 0.5"
				// sets axis "Mouse X" to 0.5.
				Engine.SetAxis(string.Join(" ", words, 1, words.Length - 2), a);
				Engine.Frame();
				return "";
			case "scroll":
				if (words.Length != 2 || !TryNumber(words[1], out a))
					return "usage: scroll PIXELS";
				Engine.Scroll(a);
				Engine.Frame();
				return "";
			case "wait":
				if (words.Length != 2 || !TryNumber(words[1], out a))
					return "usage: wait SECONDS";
				Wait(a);
				return "";
			case "quit":
				Engine.QuitRequested = true;
				return "";
			default:
				return "unknown command '" + words[0] + "' (show, click, type, point, press, axis, scroll, wait, quit)";
		}
	}

	// "TEXT" or "TEXT #N": the Nth control drawn last frame with that caption, else with that tooltip.
	DrawnControl FindControl(string caption)
	{
		int wanted = 1;
		int hash = caption.LastIndexOf(" #", StringComparison.Ordinal);
		// TryParse sets wanted to 0 when it fails, so the else puts it back to 1. Requiring hash >
		// 0 keeps a caption that starts with " #" whole, and "Play #3" becomes caption Play with
		// wanted 3.
		if (hash > 0 && int.TryParse(caption.Substring(hash + 2), out wanted))
			caption = caption.Substring(0, hash);
		else
			wanted = 1;
		// Tooltips are searched only when fewer than wanted controls had that caption, and the
		// match count starts again for each pass.
		foreach (bool byTooltip in new[] { false, true })
		{
			int seen = 0;
			foreach (DrawnControl control in Engine.Drawn)
			{
				if ((byTooltip ? control.Tooltip : control.Text) == caption && ++seen == wanted)
					return control;
			}
		}
		return null;
	}

	public string Show()
	{
		var text = new StringBuilder();
		// Both checks let show work in the Loader scene, before MainScene has built GameManager
		// and the camera.
		if (GameManager.Instance != null)
			text.AppendLine("state: " + GameManager.Instance.StateManager.CurrentGameState);
		if (Camera.main != null)
		{
			Transform camera = Camera.main.transform;
			text.AppendLine("camera: position " + camera.position + " rotation " + camera.eulerAngles);
		}
		foreach (DrawnControl control in Engine.Drawn)
		{
			text.Append(control.Kind).Append(" \"").Append(control.Text).Append("\" ");
			// Rounded to whole pixels under the invariant culture, e.g. [100,30 48x48].
			text.Append(string.Format(CultureInfo.InvariantCulture, "[{0:0},{1:0} {2:0}x{3:0}]",
				control.Rect.x, control.Rect.y, control.Rect.width, control.Rect.height));
			if (control.Value != null)
				text.Append(" value=").Append(control.Value);
			if (!string.IsNullOrEmpty(control.Tooltip))
				text.Append(" tooltip=\"").Append(control.Tooltip).Append('"');
			if (!control.Enabled)
				text.Append(" disabled");
			if (control.Focused)
				text.Append(" focused");
			text.AppendLine();
		}
		if (!string.IsNullOrEmpty(Engine.Tooltip))
			text.AppendLine("tooltip: " + Engine.Tooltip);
		return text.ToString();
	}

	static bool TryNumber(string word, out float value)
	{
		// The invariant culture reads 0.5 with a dot whatever the machine's locale, and
		// NumberStyles.Float also accepts a sign and an exponent.
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}
}
