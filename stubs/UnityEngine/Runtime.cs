// Stands in for the engine's Application, Time, Screen, Input and Debug classes, and its enums and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Keeps settings and per-frame state in static fields that the Reset methods restore; Screen
	/// stays fixed at 1024 by 768, unlike Unity, which reports the real window size.
	/// </summary>
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		LinuxPlayer = 13
	}

	public enum Space { World = 0, Self = 1 }
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static string dataPath = Directory.GetCurrentDirectory();
		public static string loadedLevelName = "";

		internal static void Reset()
		{
			platform = RuntimePlatform.WindowsPlayer;
			dataPath = Directory.GetCurrentDirectory();
			loadedLevelName = "";
		}

		public static bool isEditor
		{
			get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; }
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url)
		{
			Engine.OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL " + url);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			Engine.RequestScene(name, op);
			return op;
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			if (Engine.ExternalCallHandler != null)
				Engine.ExternalCallHandler(functionName, args);
			else
				Debug.Log("Application.ExternalCall " + functionName + "(" + string.Join(", ", args.Select(a => a == null ? "null" : a.ToString())) + ")");
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup;

		public static int frameCount { get { return Engine.frameCount; } }

		internal static void Reset()
		{
			time = 0;
			deltaTime = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			realtimeSinceStartup = 0;
		}

		internal static void BeginFrame()
		{
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
			realtimeSinceStartup += Engine.FrameTime;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Input
	{
		internal static List<string> pendingPresses = new List<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> down = new HashSet<string>();
		static HashSet<string> up = new HashSet<string>();

		internal static void Reset()
		{
			pendingPresses.Clear();
			axes.Clear();
			down.Clear();
			up.Clear();
		}

		// A press is down (and held) for one frame and up the frame after.
		internal static void BeginFrame()
		{
			up = down;
			down = new HashSet<string>(pendingPresses);
			pendingPresses.Clear();
		}

		/// <summary>
		/// True only during the one frame a press lands in, unlike Unity, where GetButton stays
		/// true while the button is held.
		/// </summary>
		public static bool GetButton(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return down.Contains(buttonName); }
		public static bool GetButtonUp(string buttonName) { return up.Contains(buttonName); }

		public static float GetAxis(string axisName)
		{
			float value;
			return axes.TryGetValue(axisName, out value) ? value : 0;
		}

		// Bottom-left origin, as with the engine.
		public static Vector3 mousePosition
		{
			get { return new Vector3(GUI.mouse.x, Screen.height - GUI.mouse.y, 0); }
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			// Always false here, while Unity gives true in the editor.
			get { return false; }
		}

		public static void Log(object message) { Engine.AddLog(Text(message)); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Engine.AddLog("Warning: " + Text(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Engine.AddLog("Error: " + Text(message)); }
		public static void LogError(object message, Object context) { LogError(message); }

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}
}
