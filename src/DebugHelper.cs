using UnityEngine;

/// <summary>
/// One place for the game's log messages; they go to the engine's log.
/// </summary>
public class DebugHelper
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}
}
