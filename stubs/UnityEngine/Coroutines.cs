// Stands in for the engine's coroutine yield instructions, AsyncOperation and the WWW/WWWForm web requests
// (requests are answered by Engine.WebHandler, which the host sets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool finished;
		internal object waitFor;
		internal float resumeTime;
		internal int lastStep;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool isDoneFlag;

		public bool isDone
		{
			get { return isDoneFlag; }
			internal set { isDoneFlag = value; }
		}

		public float progress { get { return isDoneFlag ? 1 : 0; } }
	}

	public sealed class WWWForm
	{
		public Dictionary<string, string> Fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			Fields[fieldName] = value;
		}

		public void AddField(string fieldName, int i)
		{
			Fields[fieldName] = i.ToString();
		}

	}

	// The reply is fetched when the request is made and handed over from the next frame on.
	public sealed class WWW : IDisposable
	{
		readonly int madeInFrame;
		readonly string reply;
		readonly string failure;

		public WWW(string url) : this(url, (WWWForm)null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			madeInFrame = Engine.frameCount;
			var fields = form == null ? new Dictionary<string, string>() : new Dictionary<string, string>(form.Fields);
			if (Engine.WebHandler == null)
				failure = "Could not resolve host: no web handler";
			else
			{
				try
				{
					// The request is answered synchronously here, unlike Unity, where WWW
					// downloads in the background while the game runs.
					reply = Engine.WebHandler(url, fields);
					if (reply == null)
						failure = "Failed downloading " + url;
				}
				catch (Exception e)
				{
					failure = e.Message;
				}
			}
		}

		public string url { get; private set; }

		public bool isDone { get { return Engine.frameCount > madeInFrame; } }

		public float progress { get { return isDone ? 1 : 0; } }

		public string error { get { return isDone ? failure : null; } }

		public string text { get { return isDone && failure == null ? reply : ""; } }

		public string data { get { return text; } }

		/// <summary>
		/// Bytes are the UTF-8 encoding of text here, unlike Unity, which gives the downloaded
		/// bytes as they came.
		/// </summary>
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }

		public void Dispose() { }
	}
}
