// Stands in for Unity's device side: Time (1/30 s a frame), Input (the pointer and keys the host set for the frame), Screen (1280x720),
// Application, Debug (standard error), AndroidJavaObject.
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
		public static float timeScale { get { return Engine.s_timeScale; } set { Engine.s_timeScale = Math.Max(0f, value); } }
	}

	public enum KeyCode
	{
		Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, PageUp = 280, PageDown = 281, LeftShift = 304,
	}

	public static class Input
	{
		internal static Vector3 s_mouse;
		internal static bool s_downPending, s_upPending, s_held, s_down, s_up;
		// keys the host pressed or released for the next frame, and those down or up on this frame
		internal static readonly List<KeyCode> s_keyDownPending = new List<KeyCode>(), s_keyUpPending = new List<KeyCode>(),
			s_keyDown = new List<KeyCode>(), s_keyUp = new List<KeyCode>();

		internal static void Clear()
		{
			s_mouse = Vector3.zero;
			s_downPending = s_upPending = s_held = s_down = s_up = false;
			s_keyDownPending.Clear();
			s_keyUpPending.Clear();
			EndFrame();
		}
		internal static void BeginFrame()
		{
			s_keyDown.AddRange(s_keyDownPending);
			s_keyUp.AddRange(s_keyUpPending);
			s_keyDownPending.Clear();
			s_keyUpPending.Clear();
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
		}
		internal static void EndFrame()
		{
			s_down = s_up = false;
			s_keyDown.Clear();
			s_keyUp.Clear();
		}

		public static Vector3 mousePosition { get { return s_mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		// no axis moves
		public static bool GetKeyDown(KeyCode key) { return s_keyDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return s_keyUp.Contains(key); }
		public static float GetAxis(string axisName) { return 0f; }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Engine.LoadedScene; } }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestScene(name); }
		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }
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

	public static class Debug
	{
		static void Write(string kind, object message) { Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString())); }
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void Break() { }
	}

	public class AndroidJavaObject
	{
	}
}

// The namespaces some game files name in a `using` and take nothing from: one type of each holds the namespace.
namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
	}
}
