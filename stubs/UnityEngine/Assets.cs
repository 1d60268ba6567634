// Stands in for Unity's assets: Resources (text files read from src/**/Resources, prefabs as placeholders, blank art), TextAsset,
// textures, materials, shaders, sounds, and PlayerPrefs kept in GAME_DATA_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, TextAsset> s_texts = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);
		static SortedDictionary<string, string> s_resources;
		static readonly string[] s_textKinds = { ".xml", ".txt", ".csv", ".bytes", ".json" };
		// Art files (prefabs, sounds) kept under a Resources folder, by path without extension: blank placeholders of their name.
		static SortedDictionary<string, Type> s_art;
		static readonly Dictionary<string, Type> s_artKinds = new Dictionary<string, Type> { { ".prefab", typeof(GameObject) }, { ".wav", typeof(AudioClip) }, { ".ogg", typeof(AudioClip) } };

		// Every text file under a folder named Resources in SourceRoot, by its path there without extension.
		static SortedDictionary<string, string> ResourceFiles()
		{
			if (s_resources == null)
			{
				s_resources = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				s_art = new SortedDictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
				if (Directory.Exists(SourceRoot))
				{
					List<string> dirs = new List<string>(Directory.GetDirectories(SourceRoot, "Resources", SearchOption.AllDirectories));
					dirs.Sort(StringComparer.Ordinal);
					foreach (string dir in dirs)
					{
						foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
						{
							string key = Path.GetRelativePath(dir, file).Replace('\\', '/');
							if (Array.IndexOf(s_textKinds, Path.GetExtension(file).ToLowerInvariant()) >= 0 && !s_resources.ContainsKey(key = key.Substring(0, key.Length - Path.GetExtension(file).Length)))
							{
								s_resources[key] = file;
							}
							else if (s_artKinds.TryGetValue(Path.GetExtension(file).ToLowerInvariant(), out Type art))
							{
								s_art[key.Substring(0, key.Length - Path.GetExtension(file).Length)] = art;
							}
						}
					}
				}
			}
			return s_resources;
		}

		static string Clean(string path) { return path.Replace('\\', '/').Trim().Trim('/'); }

		internal static TextAsset LoadText(string path)
		{
			path = Clean(path);
			if (!s_texts.TryGetValue(path, out TextAsset t) && ResourceFiles().TryGetValue(path, out string file))
			{
				s_texts[path] = t = new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
			}
			return t;
		}

		internal static Object LoadResource(string path, Type type)
		{
			path = Clean(path);
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object))
			{
				TextAsset t = LoadText(path);
				if (t != null)
				{
					return t;
				}
				string top = path.Split('/')[0].ToLowerInvariant();
				type = top == "materials" ? typeof(Material) : top == "textures" ? typeof(Texture2D) : top == "sound" || top == "sounds" ? typeof(AudioClip) : typeof(GameObject);
			}
			if (type == typeof(TextAsset))
			{
				return LoadText(path);
			}
			bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			string key = (prefab ? "prefab" : type.FullName) + "|" + path.ToLowerInvariant();
			if (!s_assets.TryGetValue(key, out Object o) || !o)
			{
				s_assets[key] = o = prefab ? MakeTree(last, FindType(s_prefabScripts.TryGetValue(last, out string script) ? script : last), true) : Blank(type, last);
			}
			if (type != typeof(GameObject) && o is GameObject g)
			{
				return g.GetComponent(type) ?? g.AddComponent(type);
			}
			return o;
		}

		internal static List<Object> LoadFolder(string path, Type type)
		{
			List<Object> l = new List<Object>();
			string prefix = Clean(path) + "/";
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string key in ResourceFiles().Keys)
				{
					if (key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || prefix == "/")
					{
						l.Add(LoadText(key));
					}
				}
			}
			ResourceFiles();
			foreach (KeyValuePair<string, Type> art in s_art)
			{
				if ((art.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) || prefix == "/") && type.IsAssignableFrom(art.Value))
				{
					l.Add(LoadResource(art.Key, art.Value));
				}
			}
			return l;
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadResource(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadResource(path, typeof(T)); }
		public static Object[] LoadAll(string path) { return Engine.LoadFolder(path, typeof(Object)).ToArray(); }
		public static Object[] LoadAll(string path, Type systemTypeInstance) { return Engine.LoadFolder(path, systemTypeInstance).ToArray(); }
		public static T[] LoadAll<T>(string path) where T : Object { return Engine.LoadFolder(path, typeof(T)).ConvertAll(o => (T)o).ToArray(); }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;
		string m_text;
		public TextAsset() : this(new byte[0], "") { }
		internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; m_name = name; }
		public string text
		{
			get
			{
				if (m_text == null)
				{
					using (StreamReader r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true))
					{
						m_text = r.ReadToEnd();
					}
				}
				return m_text;
			}
		}
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
	}

	public class Texture2D : Texture
	{
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; m_values = new Dictionary<string, object>(source.m_values); name = source.name; }
		internal Material() { }
		internal override Object Copy() { return new Material(this); }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		T Get<T>(string name, T none) { return m_values.TryGetValue(name, out object v) && v is T t ? t : none; }
		public void SetColor(string name, Color value) { m_values[name] = value; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetFloat(string name, float value) { m_values[name] = value; }
		public void SetTexture(string name, Texture value) { m_values[name] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { m_values[name + "_ST"] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_ST", Vector2.zero); }
	}

	public class AudioClip : Object
	{
	}

	// PlayerPrefs in one file of GAME_DATA_DIR, written on each change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> s_values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			s_values.Clear();
			if (!File.Exists(FilePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length == 3)
				{
					s_values[Unescape(p[1])] = Unescape(p[2]);
				}
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				b.Append(c);
			}
			return b.ToString();
		}
		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, string> p in s_values)
			{
				b.Append("s\t").Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, b.ToString());
			File.Move(tmp, FilePath, true);
		}
		public static void SetString(string key, string value) { s_values[key] = value ?? ""; Save(); }
		public static string GetString(string key, string defaultValue = "") { return s_values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (s_values.Remove(key)) Save(); }
		public static void DeleteAll() { s_values.Clear(); Save(); }
	}
}
