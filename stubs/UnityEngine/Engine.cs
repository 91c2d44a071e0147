// Stands in for the engine's runtime: the scene's objects, the frame loop (Start, Update, coroutines, physics,
// LateUpdate, OnGUI, destruction), messages by name, Instantiate, scene loading, and the host API that the
// player and the tests drive it with (stand-in only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class DrawnControl
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public string Tooltip;
		public bool Enabled;
		public string Value;
		public bool Focused;
		public string Name;
	}

	public static class Engine
	{
		public const float FrameTime = 0.02f;

		public static bool QuitRequested;
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> Log = new List<string>();
		public static List<Exception> Exceptions = new List<Exception>();
		public static bool EchoLog;
		public static List<DrawnControl> Drawn = new List<DrawnControl>();
		public static string Tooltip = "";
		public static Func<string, Dictionary<string, string>, string> WebHandler;
		public static Action<string, object[]> ExternalCallHandler;

		public static float Time { get { return UnityEngine.Time.time; } }

		class PendingDestroy
		{
			public Object obj;
			public float time;
		}

		static List<GameObject> objects = new List<GameObject>();
		static List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static int pendingFrame;
		static AsyncOperation pendingOperation;
		static bool building;
		static float physicsTime;
		internal static int frameCount;

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> methodCache = new Dictionary<(Type, string, Type), MethodInfo>();

		// ---- host API ----

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			scenes.Clear();
			pendingScene = null;
			pendingOperation = null;
			building = false;
			physicsTime = 0;
			frameCount = 0;
			QuitRequested = false;
			OpenedUrls.Clear();
			Log.Clear();
			Exceptions.Clear();
			Drawn = new List<DrawnControl>();
			Tooltip = "";
			WebHandler = null;
			ExternalCallHandler = null;
			UnityEngine.Time.Reset();
			Input.Reset();
			GUI.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			Application.Reset();
			Physics.Reset();
			UnityEngine.Random.seed = 0;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Builds the named scene now: the current scene's objects go (DontDestroyOnLoad ones stay), then the
		// builder runs; Awake is called on the new objects once the whole scene is built.
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered");
				return;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.destroyed)
					DestroyNow(go, true);
			}
			Application.loadedLevelName = name;
			building = true;
			try
			{
				build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.destroyed)
					Activate(go, false);
			}
		}

		public static void MarkPrefab(GameObject prefab)
		{
			prefab.isPrefab = true;
		}

		public static void Click(float x, float y)
		{
			GUI.pendingClick = new Vector2(x, y);
			GUI.mouse = new Vector2(x, y);
		}

		// The mouse wheel over the scroll view under the mouse (positive scrolls the content up, in pixels).
		public static void Scroll(float pixels)
		{
			GUI.pendingScroll += pixels;
		}

		public static void Type(string text)
		{
			GUI.pendingType = (GUI.pendingType ?? "") + text;
		}

		public static void PressButton(string name)
		{
			Input.pendingPresses.Add(name);
		}

		public static void SetAxis(string name, float value)
		{
			Input.axes[name] = value;
		}

		public static void PointAt(float x, float z)
		{
			Physics.pointAt = new Vector2(x, z);
		}

		// null: the mouse aims at nothing.
		public static void PointAt(Vector2? xz)
		{
			Physics.pointAt = xz;
		}

		public static void Frame()
		{
			frameCount++;
			UnityEngine.Time.BeginFrame();
			Input.BeginFrame();

			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started && Runs(b))
				{
					b.started = true;
					CallMessage(b, "Start");
				}
			}

			Physics.MousePicking();

			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && Runs(b))
					CallMessage(b, "Update");
			}

			ResumeCoroutines();

			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy || go.IsPrefab)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is Animation && ((Animation)c).enabled && !c.destroyed)
						((Animation)c).Advance(UnityEngine.Time.deltaTime);
					else if (c is ParticleEmitter && !c.destroyed)
						((ParticleEmitter)c).Tick();
				}
			}

			// Physics steps here after Update and the coroutines, unlike Unity, where the
			// fixed-step physics update runs before Update each frame.
			physicsTime += UnityEngine.Time.deltaTime;
			float fixedStep = UnityEngine.Time.fixedDeltaTime;
			while (physicsTime >= fixedStep - 1e-5f)
			{
				physicsTime -= fixedStep;
				float frameDelta = UnityEngine.Time.deltaTime;
				UnityEngine.Time.deltaTime = fixedStep;
				Physics.Step(fixedStep);
				UnityEngine.Time.deltaTime = frameDelta;
			}

			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.started && Runs(b))
					CallMessage(b, "LateUpdate");
			}

			GUI.BeginFrame();
			foreach (MonoBehaviour b in Behaviours())
			{
				// OnGUI runs once per frame here, unlike Unity, which calls it several times per
				// frame, once for each GUI event such as layout, repaint and input.
				if (b.started && Runs(b) && FindMethod(b.GetType(), "OnGUI", null) != null)
				{
					GUI.BeginOnGUI();
					CallMessage(b, "OnGUI");
				}
			}
			GUI.EndFrame();
			Drawn = GUI.drawn;
			Tooltip = GUI.tooltip;

			ProcessDestroys();

			if (pendingScene != null && frameCount > pendingFrame)
			{
				string name = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				pendingOperation = null;
				LoadScene(name);
				if (op != null)
					op.isDone = true;
			}
		}

		// ---- scene objects ----

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		internal static List<GameObject> LiveObjects()
		{
			return objects.Where(go => !go.destroyed).ToList();
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed)
					continue;
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour)
						list.Add((MonoBehaviour)c);
				}
			}
			return list;
		}

		static bool Runs(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy && !b.gameObject.IsPrefab;
		}

		internal static T[] TypedArray<T>(Type type, IEnumerable<T> items)
		{
			List<T> list = items.ToList();
			Array array = Array.CreateInstance(typeof(T).IsAssignableFrom(type) ? type : typeof(T), list.Count);
			for (int i = 0; i < list.Count; i++)
				array.SetValue(list[i], i);
			return (T[])array;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || building || !c.gameObject.activeInHierarchy || c.gameObject.IsPrefab)
				return;
			b.awoken = true;
			CallMessage(b, "Awake");
			if (b.enabled && !b.destroyed)
				CallMessage(b, "OnEnable");
		}

		// Awake (once) and OnEnable for the scripts of an object tree that is now active.
		static void Activate(GameObject root, bool enableAwoken)
		{
			if (building || root.IsPrefab)
				return;
			foreach (Transform t in root.transform.SelfAndDescendants())
			{
				GameObject go = t.gameObject;
				if (!go.activeInHierarchy || go.destroyed)
					continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed)
						continue;
					if (!b.awoken)
					{
						b.awoken = true;
						CallMessage(b, "Awake");
						if (b.enabled && !b.destroyed)
							CallMessage(b, "OnEnable");
					}
					else if (enableAwoken && b.enabled)
						CallMessage(b, "OnEnable");
				}
			}
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive)
				return;
			if (now)
			{
				Activate(go, true);
				return;
			}
			if (building || go.IsPrefab)
				return;
			foreach (Transform t in go.transform.SelfAndDescendants())
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken && b.enabled)
					{
						CallMessage(b, "OnDisable");
						coroutines.RemoveAll(co => co.owner == (object)b);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b == null || !b.awoken || !b.gameObject.activeInHierarchy || b.gameObject.IsPrefab)
				return;
			CallMessage(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		// ---- destruction ----

		internal static void MarkDestroy(Object obj, float delay)
		{
			// Other objects, such as textures, are ignored here, unlike Unity, which destroys any
			// Object it is given.
			if (!(obj is GameObject) && !(obj is Component) && !(obj is ScriptableObject))
				return;
			obj.destroyMarked = true;
			destroyQueue.Add(new PendingDestroy { obj = obj, time = UnityEngine.Time.time + delay });
		}

		static void ProcessDestroys()
		{
			foreach (PendingDestroy d in destroyQueue.ToArray())
			{
				if (d.time > UnityEngine.Time.time + 1e-5f)
					continue;
				destroyQueue.Remove(d);
				if (!d.obj.destroyed)
					DestroyNow(d.obj, true);
			}
		}

		internal static void DestroyNow(Object obj, bool callbacks)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.transform.parent != null)
					go.transform.parent.children.RemoveAll(t => ReferenceEquals(t, go.transform));
				foreach (Transform t in go.transform.SelfAndDescendants().ToList())
				{
					foreach (Component c in t.gameObject.components.ToArray())
						DestroyComponent(c, callbacks && t.gameObject.activeInHierarchy);
					objects.RemoveAll(o => ReferenceEquals(o, t.gameObject));
					t.gameObject.destroyed = true;
				}
				return;
			}
			Component component = obj as Component;
			if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				DestroyComponent(component, callbacks && component.gameObject.activeInHierarchy);
				component.gameObject.components.RemoveAll(c => ReferenceEquals(c, component));
				return;
			}
			if (callbacks)
				CallMessage(obj, "OnDestroy");
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool callbacks)
		{
			if (c.destroyed)
				return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && callbacks && b.awoken && !c.gameObject.IsPrefab)
			{
				if (b.enabled)
					CallMessage(b, "OnDisable");
				CallMessage(b, "OnDestroy");
			}
			c.destroyed = true;
			if (b != null)
				coroutines.RemoveAll(co => co.owner == (object)b);
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject)
			{
				var so = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
				// Every instance field is copied for a ScriptableObject here, private and
				// non-serialized ones too, unlike Unity, which copies only serialized fields.
				foreach (FieldInfo f in AllFields(original.GetType(), typeof(ScriptableObject)))
					f.SetValue(so, f.GetValue(original));
				so.name = original.name + "(Clone)";
				return so;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is MonoBehaviour)
					CopySerializedFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			copy.name = source.name + "(Clone)";
			if (source.IsPrefab)
				copy.activeSelfFlag = true;
			Transform t = copy.transform;
			Quaternion r = rotation ?? source.transform.rotation;
			t.localPosition = position ?? source.transform.position;
			t.localRotation = r.IsZero ? Quaternion.identity : r;
			t.localScale = source.transform.localScale;
			Activate(copy, false);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, true);
			go.layer = source.layer;
			go.tag = source.tag;
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			foreach (Component c in source.components)
			{
				if (c.destroyed)
					continue;
				Component copy = c.CreateCopy();
				copy.m_gameObject = go;
				go.components.Add(copy);
				if (copy is Transform)
					go.m_transform = (Transform)copy;
				map[c] = copy;
			}
			go.m_transform.m_parent = parent;
			if (parent != null)
				parent.children.Add(go.m_transform);
			foreach (Transform child in source.transform.children)
			{
				if (!child.destroyed)
					CopyTree(child.gameObject, go.m_transform, map);
			}
			return go;
		}

		static IEnumerable<FieldInfo> AllFields(Type type, Type stopAt)
		{
			for (Type t = type; t != null && t != stopAt && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
			}
		}

		// The engine copies what it serialises: public fields and [SerializeField] ones; references to objects
		// inside the copied tree are pointed at their copies.
		static void CopySerializedFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in AllFields(type, typeof(MonoBehaviour)))
			{
				if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
					continue;
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
					continue;
				object value;
				if (CopyValue(f.GetValue(source), map, 0, out value))
					f.SetValue(target, value);
			}
		}

		static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return true;
			if (value is Object)
			{
				Object mapped;
				if (map.TryGetValue((Object)value, out mapped))
					result = mapped;
				return true;
			}
			Type type = value.GetType();
			if (type.IsArray)
			{
				var source = (Array)value;
				Array array = Array.CreateInstance(type.GetElementType(), source.Length);
				for (int i = 0; i < source.Length; i++)
				{
					object element;
					CopyValue(source.GetValue(i), map, depth + 1, out element);
					array.SetValue(element, i);
				}
				result = array;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					object element;
					CopyValue(item, map, depth + 1, out element);
					list.Add(element);
				}
				result = list;
				return true;
			}
			if (type.IsValueType && type.Namespace == "UnityEngine")
				return true;
			if (type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System") && depth < 7)
			{
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				foreach (FieldInfo f in AllFields(type, null))
				{
					object fieldValue;
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
						&& CopyValue(f.GetValue(value), map, depth + 1, out fieldValue))
						f.SetValue(copy, fieldValue);
				}
				result = copy;
				return true;
			}
			return type.IsValueType;
		}

		// ---- messages ----

		internal static Type FindType(string className)
		{
			Type found;
			if (typeCache.TryGetValue(className, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(className, false);
				if (t != null)
				{
					found = t;
					break;
				}
			}
			if (found != null)
				typeCache[className] = found;
			return found;
		}

		// A method of that name with no parameter, or with one that takes the value; private ones and those
		// of base classes count.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			Type argType = value == null ? null : value.GetType();
			var key = (type, name, argType);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found))
				return found;
			MethodInfo noArg = null, oneArg = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && noArg == null)
						noArg = m;
					else if (ps.Length == 1 && oneArg == null && (argType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(argType)))
						oneArg = m;
				}
			}
			found = value != null ? oneArg ?? noArg : noArg ?? oneArg;
			methodCache[key] = found;
			return found;
		}

		internal static bool CallMessage(object target, string name)
		{
			return CallMessage(target, name, null);
		}

		internal static bool CallMessage(object target, string name, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), name, value);
			if (m == null)
				return false;
			object result = Invoke(target, m, m.GetParameters().Length == 1 ? new[] { value } : null);
			IEnumerator routine = result as IEnumerator;
			// Any message that returns an enumerator is started as a coroutine here, Update
			// included, unlike Unity, which does not allow Update to be a coroutine.
			if (routine != null && target is MonoBehaviour)
				StartCoroutine((MonoBehaviour)target, routine);
			return true;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			return null;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			AddLog("Exception: " + e);
		}

		internal static void AddLog(string line)
		{
			Log.Add(line);
			if (EchoLog)
				Console.Error.WriteLine(line);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
					received |= CallMessage(c, name, value);
			}
			return received;
		}

		internal static void CheckReceiver(bool received, string name, SendMessageOptions options)
		{
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastStep = frameCount;
			try
			{
				if (!c.routine.MoveNext())
				{
					c.finished = true;
					coroutines.Remove(c);
					return;
				}
			}
			catch (Exception e)
			{
				Report(e);
				c.finished = true;
				coroutines.Remove(c);
				return;
			}
			object y = c.routine.Current;
			c.waitFor = y;
			if (y is WaitForSeconds)
				c.resumeTime = UnityEngine.Time.time + ((WaitForSeconds)y).seconds;
			else if (y is IEnumerator)
				c.waitFor = StartCoroutine(c.owner, (IEnumerator)y);
		}

		static bool Ready(Coroutine c)
		{
			object y = c.waitFor;
			if (y is WaitForSeconds)
				return UnityEngine.Time.time >= c.resumeTime - 1e-5f;
			if (y is WWW)
				return ((WWW)y).isDone;
			if (y is AsyncOperation)
				return ((AsyncOperation)y).isDone;
			if (y is Coroutine)
				return ((Coroutine)y).finished;
			// WaitForEndOfFrame and WaitForFixedUpdate fall through to here and resume after the
			// next frame's Update, unlike Unity, which resumes them at the end of the same frame
			// and after the next fixed step.
			return true;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished || c.lastStep == frameCount)
					continue;
				if (c.owner.destroyed || c.owner.gameObject.destroyed)
				{
					coroutines.Remove(c);
					continue;
				}
				if (Ready(c))
					Step(c);
			}
		}

		// ---- levels ----

		// The scene is built at the end of the next frame.
		internal static void RequestScene(string name, AsyncOperation op)
		{
			pendingScene = name;
			pendingFrame = frameCount;
			pendingOperation = op;
		}
	}
}
