// Stands in for Unity's player loop: the host API (Boot, Reset, Frame, Settle, scene loading, input), message order, coroutines, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		internal static bool s_assetMode;
		internal static int s_building;
		static bool s_booted;
		internal static bool s_inFixed, s_moved;
		static string s_pendingScene;
		static AsyncOperation s_pendingOp;
		internal static int s_frame;
		internal static float s_time, s_fixedTime, s_timeScale = 1f;
		internal const float FrameTime = 1f / 30f;

		// Anything that says "still moving" (a tween, a fade); Settle runs frames while one of them is true.
		public static readonly List<Func<bool>> BusyChecks = new List<Func<bool>>();
		// Every exception a message or coroutine threw (logged, and play went on).
		public static readonly List<Exception> Exceptions = new List<Exception>();
		// Set by Application.Quit; the engine never ends the process.
		public static bool QuitRequested;
		internal static string LoadedScene = "";

		static string s_sourceRoot;
		// The src/ folder whose **/Resources folders are read: by default the src/ beside Game.sln, found upward from the working directory.
		public static string SourceRoot
		{
			get
			{
				if (s_sourceRoot == null)
				{
					s_sourceRoot = FindSource(Directory.GetCurrentDirectory()) ?? FindSource(AppContext.BaseDirectory) ?? Path.Combine(Directory.GetCurrentDirectory(), "src");
				}
				return s_sourceRoot;
			}
			set { s_sourceRoot = value; s_resources = null; s_texts.Clear(); }
		}
		static string FindSource(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
			{
				if (File.Exists(Path.Combine(d.FullName, "Game.sln")))
				{
					return Path.Combine(d.FullName, "src");
				}
			}
			return null;
		}

		// First start (does nothing the second time).
		public static void Boot()
		{
			if (!s_booted)
			{
				s_booted = true;
				PlayerPrefs.Load();
			}
		}

		// A fresh world: every object gone (no messages), time and frames at 0, input cleared, PlayerPrefs re-read from GAME_DATA_DIR.
		public static void Reset()
		{
			s_booted = true;
			foreach (GameObject go in s_objects)
			{
				Kill(go);
			}
			foreach (Object o in s_assets.Values)
			{
				if (o is GameObject g) Kill(g); else o.m_destroyed = true;
			}
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_destroys.Clear();
			s_assets.Clear();
			s_texts.Clear();
			s_resources = null;
			s_pendingScene = null;
			s_pendingOp = null;
			s_assetMode = false;
			s_building = 0;
			s_frame = 0;
			s_time = s_fixedTime = 0f;
			s_timeScale = 1f;
			LoadedScene = "";
			QuitRequested = false;
			Exceptions.Clear();
			Input.Clear();
			PlayerPrefs.Load();
		}
		static void Kill(GameObject go)
		{
			go.m_destroyed = true;
			foreach (Component c in go.m_components)
			{
				c.m_destroyed = true;
			}
			foreach (Transform t in go.m_transform.m_children)
			{
				Kill(t.m_gameObject);
			}
		}

		// One frame: Start for the new, FixedUpdate, Update, coroutines, LateUpdate, end of frame (destroys, scene swap).
		public static void Frame()
		{
			Boot();
			s_frame++;
			s_moved = false;
			s_time += FrameTime * s_timeScale;
			Input.BeginFrame();
			RunStarts();
			while (s_fixedTime + Time.fixedDeltaTime <= s_time)
			{
				s_fixedTime += Time.fixedDeltaTime;
				s_inFixed = true;
				Broadcast("FixedUpdate");
				s_inFixed = false;
			}
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
			{
				if (d.Value <= s_time)
				{
					s_destroys.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (s_pendingScene != null)
			{
				LoadSceneNow(s_pendingScene);
			}
			Input.EndFrame();
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		static bool Ready(MonoBehaviour b) { return !b.m_destroyed && b.m_enabled && b.m_awake && b.m_gameObject.activeInHierarchy; }
		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour b in s_behaviours.ToArray())
				{
					if (!b.m_started && Ready(b))
					{
						b.m_started = again = true;
						Call(b, "Start");
					}
				}
			}
		}
		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in s_behaviours.ToArray())
			{
				if (b.m_started && Ready(b))
				{
					Call(b, message);
				}
			}
		}

		static bool Busy()
		{
			if (s_moved || s_pendingScene != null || s_destroys.Count > 0 || s_coroutines.Exists(c => !c.m_done))
			{
				return true;
			}
			foreach (MonoBehaviour b in s_behaviours)
			{
				if (!b.m_started && Ready(b))
				{
					return true;
				}
			}
			foreach (Func<bool> f in BusyChecks.ToArray())
			{
				try
				{
					if (f())
					{
						return true;
					}
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
			return false;
		}

		// Runs frames (at least one) until nothing moves: a frame that moved no transform and left no scene to load, no coroutine, no
		// pending Destroy, no Start to run, every BusyChecks entry false; or maxFrames. Gives the number of frames run.
		public static int Settle(int maxFrames = 300)
		{
			int n = 0;
			do
			{
				Frame();
				n++;
			}
			while (n < maxFrames && !QuitRequested && Busy());
			return n;
		}

		// The scene swap Application.LoadLevel does at the end of a frame, done at once.
		public static void LoadSceneNow(string name)
		{
			Boot();
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToArray())
			{
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_keep)
				{
					DestroyNow(go);
				}
			}
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			LoadedScene = name;
			GameObject cam = null;
			if (Camera.main == null)
			{
				cam = new GameObject("Main Camera");
				cam.tag = "MainCamera";
				cam.transform.position = new Vector3(0f, 0f, -10f);
				cam.AddComponent<Camera>().orthographic = true;
			}
			Type type = FindType(name);
			MakeTree(name, type, false);
			// the scene's own camera gives way to a main camera its objects brought (the battle camera rig)
			if (cam != null)
			{
				cam.tag = "Untagged";
				if (Camera.main != null)
				{
					DestroyNow(cam);
				}
				else
				{
					cam.tag = "MainCamera";
				}
			}
			if (s_pendingOp != null)
			{
				s_pendingOp.m_done = true;
				s_pendingOp = null;
			}
		}
		internal static AsyncOperation RequestScene(string name)
		{
			s_pendingScene = name;
			return s_pendingOp = s_pendingOp ?? new AsyncOperation();
		}

		// Host input: the pointer position (screen pixels); button 0 down (from the next frame on) and up again.
		public static Vector3 PointerPosition { get { return Input.s_mouse; } set { Input.s_mouse = value; } }
		public static void PointerDown() { Input.s_downPending = true; }
		public static void PointerUp() { Input.s_upPending = true; }
		// a key down or up (from the next frame on)
		public static void KeyDown(KeyCode key) { Input.s_keyDownPending.Add(key); }
		public static void KeyUp(KeyCode key) { Input.s_keyUpPending.Add(key); }

		// Messages ---------------------------------------------------------------------------------------------
		static readonly Dictionary<(Type, string, bool, Type), MethodInfo> s_methods = new Dictionary<(Type, string, bool, Type), MethodInfo>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The most-derived method of that name taking no argument (or, with wantArg, one; else the other), whatever its access.
		// Of overloads taking one, the one whose parameter takes an argument of argType, as SendMessage matches its value.
		internal static MethodInfo FindMethod(Type type, string name, bool wantArg, Type argType = null)
		{
			var key = (type, name, wantArg, argType);
			if (!s_methods.TryGetValue(key, out MethodInfo found))
			{
				for (int pass = 0; pass < 2 && found == null; pass++)
				{
					int count = (pass == 0) == wantArg ? 1 : 0;
					MethodInfo other = null;
					for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
					{
						foreach (MethodInfo m in t.GetMethods(Declared))
						{
							if (m.Name == name && m.GetParameters().Length == count && !m.IsGenericMethodDefinition)
							{
								if (count == 1 && argType != null && !Takes(m.GetParameters()[0].ParameterType, argType))
								{
									other = other ?? m;
									continue;
								}
								found = m;
								break;
							}
						}
					}
					found = found ?? other;
					if (name == "Awake" || name == "Start" || name == "Update" || name == "LateUpdate" || name == "FixedUpdate" || name == "OnEnable" || name == "OnDisable" || name == "OnDestroy")
					{
						break;
					}
				}
				s_methods[key] = found;
			}
			return found;
		}

		internal static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, false);
			if (m != null && !b.m_destroyed)
			{
				Invoke(b, m, null);
			}
		}

		internal static object Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(b, args);
				if (r is IEnumerator e)
				{
					StartCoroutine(b, e);
				}
				return r;
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		// A method by name on a behaviour (StartCoroutine by name); a coroutine method is returned, not started.
		internal static object CallNamed(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, false);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
				return null;
			}
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { ConvertArg(null, m.GetParameters()[0].ParameterType) } : null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		// SendMessage that tells whether a component of the object had the method.
		public static bool Message(GameObject go, string methodName, object value) { return Send(go, methodName, value); }

		// SendMessage to every MonoBehaviour of one active object; true when one had the method.
		internal static bool Send(GameObject go, string name, object arg)
		{
			if (!Object.Alive(go) || !go.activeInHierarchy)
			{
				return false;
			}
			bool any = false;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				MethodInfo m = b != null && !b.m_destroyed ? FindMethod(b.GetType(), name, arg != null, arg?.GetType()) : null;
				if (m == null)
				{
					continue;
				}
				any = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					try
					{
						args = new object[] { ConvertArg(arg, m.GetParameters()[0].ParameterType) };
					}
					catch (Exception e)
					{
						Report(e);
						continue;
					}
				}
				Invoke(b, m, args);
			}
			return any;
		}

		// A parameter of type p takes a value of type a as it is, or converted (a number or text to a number, an enum or text).
		static bool Takes(Type p, Type a)
		{
			return p.IsAssignableFrom(a) || (a.IsPrimitive || a == typeof(string)) && (p.IsEnum || p.IsPrimitive || p == typeof(string));
		}

		internal static object ConvertArg(object arg, Type type)
		{
			if (arg == null)
			{
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			}
			if (type.IsInstanceOfType(arg))
			{
				return arg;
			}
			if (type.IsEnum)
			{
				return arg is string s ? Enum.Parse(type, s, true) : Enum.ToObject(type, Convert.ToInt64(arg));
			}
			if (type == typeof(string))
			{
				return Convert.ToString(arg, System.Globalization.CultureInfo.InvariantCulture);
			}
			return Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			Exceptions.Add(e);
			Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		// Life cycle -------------------------------------------------------------------------------------------
		internal static void Added(Component c)
		{
			GameObject go = c.m_gameObject;
			if (c is MonoBehaviour b && go.m_scene)
			{
				s_behaviours.Add(b);
				if (s_building == 0 && go.activeInHierarchy)
				{
					Wake(b);
				}
			}
		}

		static void Wake(MonoBehaviour b)
		{
			if (!b.m_awake)
			{
				b.m_awake = true;
				Call(b, "Awake");
			}
			if (b.m_enabled && !b.m_onEnabled && !b.m_destroyed && b.m_gameObject.activeInHierarchy)
			{
				b.m_onEnabled = true;
				Call(b, "OnEnable");
			}
		}

		// Awake/OnEnable for a tree that just became active, parents first.
		internal static void Activate(GameObject go)
		{
			if (go.m_destroyed || !go.m_active)
			{
				return;
			}
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour b && !b.m_destroyed && go.activeInHierarchy)
				{
					Wake(b);
				}
			}
			foreach (Transform t in go.m_transform.m_children.ToArray())
			{
				Activate(t.m_gameObject);
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour b)
				{
					Disable(b);
					StopCoroutines(b);
				}
			}
			foreach (Transform t in go.m_transform.m_children.ToArray())
			{
				if (t.m_gameObject.m_active)
				{
					Deactivate(t.m_gameObject);
				}
			}
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (!go.m_scene || s_building > 0)
			{
				return;
			}
			bool now = go.activeInHierarchy;
			if (now && !was)
			{
				Activate(go);
			}
			else if (was && !now)
			{
				Deactivate(go);
			}
		}

		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.m_gameObject.m_scene || s_building > 0 || !b.m_gameObject.activeInHierarchy)
			{
				return;
			}
			if (b.m_enabled)
			{
				Wake(b);
			}
			else
			{
				Disable(b);
			}
		}

		static void Disable(MonoBehaviour b)
		{
			if (b.m_onEnabled)
			{
				b.m_onEnabled = false;
				Call(b, "OnDisable");
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (Object.Alive(obj))
			{
				s_destroys.Add(new KeyValuePair<Object, float>(obj, s_time + t));
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj) || obj.m_dying)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			List<Object> tree = new List<Object>();
			if (go != null)
			{
				Collect(go, tree);
				if (go.activeInHierarchy && go.m_scene)
				{
					Deactivate(go);
				}
			}
			else
			{
				tree.Add(obj);
				if (c is MonoBehaviour b)
				{
					Disable(b);
				}
			}
			// OnDestroy for every awoken behaviour, then the whole tree is dead
			foreach (Object o in tree)
			{
				if (o is MonoBehaviour b)
				{
					StopCoroutines(b);
					if (b.m_awake)
					{
						Call(b, "OnDestroy");
					}
				}
			}
			foreach (Object o in tree)
			{
				o.m_destroyed = true;
			}
			// (object): go is dead by now, and a dead object == null
			if ((object)go != null)
			{
				go.m_transform.m_parent?.m_children.Remove(go.m_transform);
			}
			else
			{
				c?.m_gameObject?.m_components.Remove(c);
			}
		}
		static void Collect(GameObject go, List<Object> tree)
		{
			go.m_dying = true;
			tree.Add(go);
			foreach (Component c in go.m_components)
			{
				c.m_dying = true;
				tree.Add(c);
			}
			foreach (Transform t in go.m_transform.m_children)
			{
				Collect(t.m_gameObject, tree);
			}
		}

		internal static List<Object> FindAll(Type type, bool first)
		{
			List<Object> l = new List<Object>();
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					l.Add(go);
				}
				foreach (Component c in go.m_components)
				{
					if (type.IsInstanceOfType(c) && !c.m_destroyed)
					{
						l.Add(c);
					}
				}
				if (first && l.Count > 0)
				{
					break;
				}
			}
			return l;
		}

		// The scene's root objects, in the order they were made.
		public static GameObject[] Roots() { return s_objects.FindAll(g => !g.m_destroyed && g.m_transform.m_parent == null).ToArray(); }

		// Coroutines -------------------------------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e)
		{
			if (e == null)
			{
				return null;
			}
			if (!b.m_gameObject.m_scene || !b.m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = b };
			c.m_stack.Push(e);
			s_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Coroutine c in s_coroutines)
			{
				if (c.m_owner == (object)b)
				{
					c.m_done = true;
				}
			}
		}

		static void Advance(Coroutine c)
		{
			while (c.m_stack.Count > 0 && !c.m_done)
			{
				IEnumerator top = c.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					c.m_done = true;
					return;
				}
				if (c.m_done)
				{
					return;
				}
				if (!more)
				{
					c.m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner)
				{
					c.m_stack.Push(inner);
					continue;
				}
				if (y is Coroutine other && other.m_done)
				{
					continue;
				}
				c.m_wait = y;
				c.m_waitFrame = s_frame;
				return;
			}
			c.m_done = true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done)
				{
					continue;
				}
				if (!Object.Alive(c.m_owner) || !c.m_owner.m_gameObject.activeInHierarchy)
				{
					c.m_done = true;
					continue;
				}
				object w = c.m_wait;
				bool due = w is Coroutine o ? o.m_done : w is AsyncOperation a ? a.isDone : s_frame > c.m_waitFrame;
				if (due)
				{
					Advance(c);
				}
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}
	}
}
