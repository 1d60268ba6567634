// Stands in for Unity's device side: Time (1/30 s a frame), Input (what the host set for the frame), Screen (1280x720), Application,
// Debug (standard error), SystemInfo, Social (a local player), AndroidJavaObject.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		// inside FixedUpdate, fixedDeltaTime
		public static float deltaTime { get { return Engine.s_inFixed ? fixedDeltaTime : Engine.FrameTime * Engine.s_timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return Engine.s_time; } }
		public static float unscaledTime { get { return Engine.s_unscaledTime; } }
		public static float realtimeSinceStartup { get { return Engine.s_unscaledTime; } }
		public static int frameCount { get { return Engine.s_frame; } }
		public static float timeScale { get { return Engine.s_timeScale; } set { Engine.s_timeScale = Math.Max(0f, value); } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, PageUp = 280, PageDown = 281,
		RightShift = 303, LeftShift = 304,
	}

	public static class Input
	{
		internal static Vector3 s_mouse;
		internal static bool s_downPending, s_upPending, s_held, s_down, s_up;
		internal static readonly HashSet<KeyCode> s_keysPending = new HashSet<KeyCode>(), s_keysHeld = new HashSet<KeyCode>(),
			s_keysDown = new HashSet<KeyCode>(), s_keysUp = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		internal static void Clear()
		{
			s_mouse = Vector3.zero;
			s_downPending = s_upPending = s_held = s_down = s_up = false;
			s_keysPending.Clear();
			s_keysHeld.Clear();
			s_keysDown.Clear();
			s_keysUp.Clear();
			s_axes.Clear();
		}
		internal static void BeginFrame()
		{
			if (s_downPending)
			{
				s_downPending = false;
				s_held = s_down = true;
			}
			else if (s_upPending)
			{
				s_upPending = false;
				s_held = false;
				s_up = true;
			}
			// a key pressed last frame comes up now
			s_keysUp.UnionWith(s_keysHeld);
			s_keysHeld.Clear();
			s_keysDown.UnionWith(s_keysPending);
			s_keysHeld.UnionWith(s_keysPending);
			s_keysPending.Clear();
		}
		internal static void EndFrame()
		{
			s_down = s_up = false;
			s_keysDown.Clear();
			s_keysUp.Clear();
		}

		public static Vector3 mousePosition { get { return s_mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static bool GetKey(KeyCode key) { return s_keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keysUp.Contains(key); }
		public static float GetAxis(string axisName) { return s_axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static int touchCount { get { return 0; } }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		// The project's Assets folder, where the editor tools save: GAME_ASSETS_DIR, or <SourceRoot>/Assets
		public static string dataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_ASSETS_DIR");
				return Path.GetFullPath(string.IsNullOrEmpty(dir) ? Path.Combine(Engine.SourceRoot, "Assets") : dir);
			}
		}
		// GAME_DATA_DIR, or ~/.first-tactics
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".first-tactics") : Path.GetFullPath(dir);
			}
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "local-device"; } }
		public static string deviceModel { get { return "Stand-in"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Debug
	{
		static void Write(string kind, object message) { Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("", exception); }
		public static void Break() { }
	}

	public static class Social
	{
		public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();

		sealed class LocalUser : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get; private set; }
			public string userName { get { return "LocalPlayer"; } }
			public string id { get { return "local"; } }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback?.Invoke(true);
			}
		}
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public void Dispose() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.UI
{
	// a uGUI text (the game draws with NGUI; this is what `using UnityEngine.UI` finds)
	public class Text : Behaviour
	{
		public string text = "";
		public override string ScreenText() { return text; }
	}
}
