// The start: makes the first scene (LoginScene, or the scene named on the command line) and runs frames, then reads the player's
// commands, one a line, from standard input, running frames after each until nothing moves (or 300 frames).
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Run(Console.In, Console.Out, args.Length > 0 ? args[0] : null);
		return 0;
	}

	// Starts the game, then runs each command line of input (printing its answer, if any) until input ends or the game quits.
	public static void Run(TextReader input, TextWriter output, string scene = null)
	{
		Start(scene);
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			string answer = Execute(line);
			if (answer.Length > 0)
			{
				output.WriteLine(answer);
			}
			output.Flush();
		}
	}

	// LoginScene (the game's start) if the game has it; with a scene name, that scene, once LoginScene's managers stand.
	public static void Start(string scene)
	{
		Engine.Boot();
		bool login = Type.GetType("LoginScene, Game") != null;
		if (login)
		{
			Engine.LoadSceneNow("LoginScene");
		}
		if (!string.IsNullOrEmpty(scene))
		{
			if (login)
			{
				// its Start would start the game itself
				GameObject root = GameObject.Find("LoginScene");
				Behaviour start = root != null ? root.GetComponent("LoginScene") as Behaviour : null;
				if (start != null)
				{
					start.enabled = false;
				}
				Application.LoadLevel(scene);
			}
			else
			{
				Engine.LoadSceneNow(scene);
			}
		}
		Engine.Settle();
	}

	// One command; gives what to print ("" for nothing).
	public static string Execute(string command)
	{
		string[] w = Split(command.Trim(), 3);
		if (w.Length == 0)
		{
			return "";
		}
		switch (w[0])
		{
			case "quit":
				Engine.QuitRequested = true;
				return "";
			case "frames":
				int n;
				if (w.Length < 2 || !int.TryParse(w[1], out n))
				{
					return "usage: frames N";
				}
				for (int i = 0; i < n && !Engine.QuitRequested; i++)
				{
					Engine.Frame();
				}
				return "";
			case "load":
				if (w.Length < 2)
				{
					return "usage: load SCENE";
				}
				Application.LoadLevel(w[1]);
				Engine.Settle();
				return "";
			case "screen":
				return Screen(w.Length > 1 ? Split(command.Trim(), 2)[1] : null);
			case "key":
				return Key(w);
			case "tap":
			case "type":
				break;
			default:
				return Message(w);
		}
		if (w.Length < 2 || w[0] == "type" && w.Length < 3)
		{
			return w[0] == "tap" ? "usage: tap OBJECT-PATH" : "usage: type OBJECT-PATH TEXT";
		}
		GameObject go = GameObject.Find(w[1]);
		if (go == null)
		{
			return "not found: " + w[1];
		}
		if (w[0] == "tap")
		{
			Camera cam = Camera.main;
			if (cam == null)
			{
				return "no main camera";
			}
			Engine.PointerPosition = cam.WorldToScreenPoint(go.transform.position);
			Engine.PointerDown();
			Engine.Frame();
			Engine.PointerUp();
		}
		else
		{
			// a text field, or the value of a popup list, slider (0 to 1) or toggle (true/false)
			Component input = go.GetComponent("UIInput") ?? go.GetComponent("UIPopupList") ?? go.GetComponent("UISlider") ?? go.GetComponent("UIToggle");
			if (input == null)
			{
				return "no UIInput, UIPopupList, UISlider or UIToggle on " + w[1];
			}
			PropertyInfo p = input.GetType().GetProperty("value");
			object value;
			try
			{
				value = Convert.ChangeType(w[2], p.PropertyType, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return "not a " + p.PropertyType.Name + ": " + w[2];
			}
			p.SetValue(input, value);
		}
		Engine.Settle();
		return "";
	}

	// key KEYNAME: down for one frame, up on the next; key KEYNAME down|up: held down until sent up.
	static string Key(string[] w)
	{
		KeyCode key;
		string how = w.Length > 2 ? w[2] : null;
		if (w.Length < 2 || !Enum.TryParse(w[1], out key) || how != null && how != "down" && how != "up")
		{
			return "usage: key KEYNAME [down|up]";
		}
		if (how != "up")
		{
			Engine.KeyDown(key);
		}
		if (how == null)
		{
			Engine.Frame();
		}
		if (how != "down")
		{
			Engine.KeyUp(key);
		}
		Engine.Settle();
		return "";
	}

	// OBJECT-PATH MESSAGE [ARGUMENT]: SendMessage to the active object, the argument as an int, else a float, else a string.
	static string Message(string[] w)
	{
		if (w.Length < 2)
		{
			return "unknown command: " + w[0];
		}
		GameObject go = GameObject.Find(w[0]);
		if (go == null)
		{
			return "not found: " + w[0];
		}
		object arg = null;
		if (w.Length > 2)
		{
			int i;
			float f;
			arg = int.TryParse(w[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i
				: float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : (object)w[2];
		}
		bool received = Engine.Message(go, w[1], arg);
		Engine.Settle();
		return received ? "" : "no receiver: " + w[0] + " " + w[1];
	}

	// The active objects as a tree, two spaces a level, each with the screen text of its components.
	static string Screen(string path)
	{
		StringBuilder b = new StringBuilder();
		if (path != null)
		{
			GameObject go = GameObject.Find(path);
			if (go == null)
			{
				return "not found: " + path;
			}
			Tree(b, go.transform, 0);
		}
		else
		{
			foreach (GameObject root in Engine.Roots())
			{
				if (root.activeSelf && (root.hideFlags & HideFlags.HideInHierarchy) == 0)
				{
					Tree(b, root.transform, 0);
				}
			}
		}
		return b.ToString().TrimEnd('\n');
	}

	static void Tree(StringBuilder b, Transform t, int depth)
	{
		b.Append(' ', depth * 2).Append(t.name);
		foreach (Component c in t.GetComponents<Component>())
		{
			string text;
			try
			{
				text = c.ScreenText();
			}
			catch (Exception e)
			{
				text = "error: " + e.GetType().Name;
			}
			if (text != null)
			{
				Behaviour be = c as Behaviour;
				b.Append(be != null && !be.enabled ? " [off: " : " [").Append(text.Replace("\r", "").Replace("\n", "\\n")).Append(']');
			}
		}
		b.Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			Transform c = t.GetChild(i);
			if (c.gameObject.activeSelf)
			{
				Tree(b, c, depth + 1);
			}
		}
	}

	// Words; the last one takes the rest of the line; "double quotes" keep spaces in a word.
	static string[] Split(string line, int max)
	{
		System.Collections.Generic.List<string> l = new System.Collections.Generic.List<string>();
		int i = 0;
		while (i < line.Length)
		{
			while (i < line.Length && char.IsWhiteSpace(line[i]))
			{
				i++;
			}
			if (i == line.Length)
			{
				break;
			}
			if (l.Count == max - 1)
			{
				string rest = line.Substring(i).TrimEnd();
				l.Add(rest.Length > 1 && rest[0] == '"' && rest[rest.Length - 1] == '"' ? rest.Substring(1, rest.Length - 2) : rest);
				break;
			}
			int end;
			if (line[i] == '"' && (end = line.IndexOf('"', i + 1)) > 0)
			{
				l.Add(line.Substring(i + 1, end - i - 1));
				i = end + 1;
				continue;
			}
			end = i;
			while (end < line.Length && !char.IsWhiteSpace(line[end]))
			{
				end++;
			}
			l.Add(line.Substring(i, end - i));
			i = end;
		}
		return l.ToArray();
	}
}
